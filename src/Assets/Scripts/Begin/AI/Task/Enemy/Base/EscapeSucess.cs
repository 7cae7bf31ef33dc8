/*
 * Tells the EnemyModel on the same object that its escape succeeded, and reports Success on the
 * same update so the tree can move on at once.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime.Tasks.Enemy;
using UnityEngine;
using Time = UnityEngine.Time;
using TaskStatus = BehaviorDesigner.Runtime.Tasks.TaskStatus;
using Tasks = BehaviorDesigner.Runtime.Tasks;
using LogSystem;
using UnityEngine.AI;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy/escape")]
    public class EscapeSucess : Action
    {
        private global::EnemyModel m_enemyModel;

        public override void OnAwake()
        {
            m_enemyModel = GetComponent<global::EnemyModel>();
        }

        public override TaskStatus OnUpdate()
        {
            // The model reference is cached in OnAwake, so the EnemyModel must already be on this
            // object when the tree wakes.
            m_enemyModel.EscapeSucess();
            return TaskStatus.Success;
        }
    }
}
