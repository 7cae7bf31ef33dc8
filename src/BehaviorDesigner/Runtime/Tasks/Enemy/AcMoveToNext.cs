/*
 * Behavior tree action that picks the enemy's next destination point. GetOtherTarget takes the
 * tail of this tree's m_allTarget list, starting a few entries past the current target, and
 * removes every point already claimed in the global m_allNextTarget list. GetNextTarget picks one
 * of the remaining points at random, or any point of m_allTarget when none remain. It then
 * releases the old target from the global list, claims the new one, and writes it to m_nextTarget
 * and EnemyModel.NextTarget. Enemies that share the global list therefore tend to head for
 * different points.
 */
using UnityEngine;
using System.Collections.Generic;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy")]
    public class AcMoveToNext : Action
    {
        SharedVec3List m_allTarget;
        SharedVec3List m_allNextTarget;
        SharedVector3 m_nextTarget;
        EnemyModel m_enemyModel;
        public AcMoveToNext()
        {
        }

        public override void OnAwake()
        {
            m_enemyModel = gameObject.GetComponent<EnemyModel>();
            // The claimed-points list comes from global variables, so every tree reading it shares
            // it. m_allTarget and m_nextTarget belong to this tree alone.
            m_allNextTarget = GlobalVariables.Instance.GetVariable("m_allNextTarget") as SharedVec3List;
            m_allTarget = Owner.GetVariable("m_allTarget") as SharedVec3List;
            m_nextTarget = Owner.GetVariable("m_nextTarget") as SharedVector3;
        }

        public override TaskStatus OnUpdate()
        {
            GetNextTarget();
            TaskStatus ret = TaskStatus.Success;
            return ret;
        }

        void GetNextTarget()
        {
            List<Vector3> leftPoint = GetOtherTarget();
            Vector3 newPos;
            if (leftPoint.Count > 0)
            {
                newPos = leftPoint.RandomObject();
            }
            else
            {
                // The fallback ignores claims, so it can return a point another enemy holds or the
                // current target itself.
                newPos = m_allTarget.Value.RandomObject();
            }
            // Remove drops one matching entry, so the previous target is released before the new
            // point is claimed.
            m_allNextTarget.Value.Remove(m_nextTarget.Value);
            m_allNextTarget.Value.Add(newPos);
            Owner.SetVariableValue("m_nextTarget", newPos);
            m_enemyModel.NextTarget = newPos;
        }

        List<Vector3> GetOtherTarget()
        {
            List<Vector3> leftPoint = new List<Vector3>();
            int curIndex = m_allTarget.Value.IndexOf(m_nextTarget.Value);
            // Example: with 10 points and the current target at index 2, offset is min(5, 5) = 5,
            // so indices 5 to 9 stay. At index 6 it is min(9, 5) = 5 again, so the window never
            // starts later than the last five points. A target not in the list gives IndexOf -1,
            // which yields min(2, 5) = 2.
            int offset = Mathf.Min(curIndex + 3, m_allTarget.Value.Count - 5);
            // With fewer than five points, Count - 5 is negative and this clamp makes the whole
            // list eligible.
            offset = Mathf.Max(0, offset);
            //随机点 不能包含起始点
            for (int i = offset; i < m_allTarget.Value.Count; i++)
            {
                leftPoint.Add(m_allTarget.Value[i]);
            }
            //去掉正在被走的点
            for (int i = 0; i < m_allNextTarget.Value.Count; i++)
            {
                // Matching uses Vector3 equality, and each claimed entry removes one occurrence.
                leftPoint.Remove(m_allNextTarget.Value[i]);
            }
            return leftPoint;
        }
    }
}
