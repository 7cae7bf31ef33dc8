/*
 * Behavior tree action that halts navigation by disabling the NavMeshAgent. AcMove and the walking
 * branch of MoveToPointByType re-enable the agent before setting a new destination.
 */
using UnityEngine;
using UnityEngine.AI;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy")]
    public class AcStop : Action
    {
        NavMeshAgent m_agent;
        public AcStop()
        {

        }

        public override void OnAwake()
        {
            m_agent = gameObject.GetComponent<NavMeshAgent>();
        }

        public override TaskStatus OnUpdate()
        {
            m_agent.enabled = false;
            TaskStatus ret = TaskStatus.Success;
            return ret;
        }
    }
}
