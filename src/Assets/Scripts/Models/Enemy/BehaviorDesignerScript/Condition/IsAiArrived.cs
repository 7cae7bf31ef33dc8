/*
 * Condition that succeeds once the NavMeshAgent is enabled, has a complete path with no pending
 * calculation, and has at most 0.5 units left. Each success can also fire events: GUIDE_START with
 * the parsed Arrived value unless Arrived is "-1", and PEOPLE_ARRIVED for BEG enemies.
 */
using System;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;
using UnityEngine.AI;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy")]
    public class IsAiArrived : Conditional
    {
        private NavMeshAgent m_agent;
        private EnemyModel m_enemyModel;

        public override void OnAwake()
        {
            m_agent = GetComponent<NavMeshAgent>();
            m_enemyModel = GetComponent<EnemyModel>();
        }
        public override TaskStatus OnUpdate()
        {
            TaskStatus ret;
            if (m_agent.enabled && m_agent.pathStatus == NavMeshPathStatus.PathComplete && m_agent.remainingDistance <= 0.5f && !m_agent.pathPending)
            {
                // These events go out on every tick the condition succeeds, not only on the first
                // arrival.
                if (!"-1".Equals(m_enemyModel.Arrived))
                {
                    vp_GlobalEvent<int>.Send(EventName.GUIDE_START, int.Parse(m_enemyModel.Arrived));
                }
                if (m_enemyModel.enemy_type == GameDefine.EnemyType.BEG)
                {
                    vp_GlobalEvent.Send(EventName.PEOPLE_ARRIVED);
                }
                ret = TaskStatus.Success;
            }
            else
            {
                ret = TaskStatus.Failure;
            }
            return ret;
        }
    }
}
