/*
 * Behavior-tree action that sends a kidnapper to stand behind its hostage. It finds the hostage by
 * this enemy's kidnap ID and writes the approach point into both m_nextTarget and m_lastTarget. It
 * fails when the ID is not positive or no hostage is found.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Kidnap")]
    public class KidnapPeople : Action
    {
        int m_kidnapID;
        public EnemyModel m_peopleTrans;
        private EnemyModel m_enemyModel;
        public override void OnStart()
        {
            m_enemyModel = GetComponent<EnemyModel>();
            m_peopleTrans = null;
        }
        public override TaskStatus OnUpdate()
        {
            m_kidnapID = GameModeManager.Instance.GetKidnapId(m_enemyModel.ID);
            if (m_kidnapID > 0)
            {
                m_peopleTrans = EnemyBornManager.Instance.GetPeople(m_kidnapID.ToString());
                if (m_peopleTrans != null)
                {
                    // The point is one unit behind the hostage: its position plus its rotation
                    // applied to Vector3.back. For example, a hostage at (0,0,0) facing +Z gives
                    // (0,0,-1).
                    SharedVector3 back_pos = m_peopleTrans.transform.position + m_peopleTrans.transform.rotation * (Vector3.back * 1f);
                    Owner.SetVariableValue("m_nextTarget", back_pos.Value);
                    Owner.SetVariableValue("m_lastTarget", back_pos.Value);
                    return TaskStatus.Success;
                }
                return TaskStatus.Failure;
            }
            return TaskStatus.Failure;
        }
    }
}
