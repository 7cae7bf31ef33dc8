/*
 * Condition that succeeds when the NavMeshAgent is enabled, has a complete path with nothing
 * pending, and is within 0.5 units of its destination. Unlike IsAiArrived, it sends no events.
 */
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;
using UnityEngine.AI;


namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy")]
    class IsArriveDestination : Conditional
    {
        private NavMeshAgent m_agent;
        public override void OnStart()
        {
            m_agent = GetComponent<NavMeshAgent>();
        }
        public override TaskStatus OnUpdate()
        {
            if (m_agent.enabled && m_agent.pathStatus == NavMeshPathStatus.PathComplete && m_agent.remainingDistance <= 0.5f && !m_agent.pathPending)
            {
                return TaskStatus.Success;
            }
            else
            {
                return TaskStatus.Failure;
            }
        }
    }
}
