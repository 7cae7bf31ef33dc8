/*
 * Advances the enemy one step along the shared m_allTarget route and always succeeds. It publishes
 * the new point both to the tree's m_nextTarget and to the EnemyModel's NextTarget.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime.Tasks.Enemy;
using UnityEngine;
using TaskStatus = BehaviorDesigner.Runtime.Tasks.TaskStatus;
using Tasks = BehaviorDesigner.Runtime.Tasks;
using LogSystem;
using UnityEngine.AI;


namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy/Bust")]
    public class SetNextPoint : Action
    {
        private SharedVec3List m_allTarget;
        private SharedVector3 m_nextTarget;
        private global::EnemyModel m_enemyModel;

        public override void OnAwake()
        {
            m_allTarget = Owner.GetVariable("m_allTarget") as SharedVec3List;
            m_nextTarget = Owner.GetVariable("m_nextTarget") as SharedVector3;
            m_enemyModel = GetComponent<global::EnemyModel>();
        }

        public override TaskStatus OnUpdate()
        {
            GetNextPoint();
            return TaskStatus.Success;
        }

        private void GetNextPoint()
        {
            // The current target is found by value in the list, so a position that appears twice
            // resolves to its first occurrence.
            int targetIndex = m_allTarget.Value.IndexOf(m_nextTarget.Value);
            // A target that is not in the list starts the route at index 0.
            if (targetIndex == -1)
            {
                targetIndex = 0;
            }
            else
            {
                // At the last index the target stays where it is. Example: with three points,
                // index 1 moves to 2, and index 2 stays 2.
                targetIndex = targetIndex >= m_allTarget.Value.Count - 1 ? targetIndex : targetIndex + 1;
            }
            m_nextTarget.Value = m_allTarget.Value[targetIndex];
            Owner.SetVariableValue("m_nextTarget", m_nextTarget.Value);
            m_enemyModel.NextTarget = m_nextTarget.Value;
        }
    }
}
