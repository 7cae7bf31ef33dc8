/*
 * Behavior tree action that overrides the NavMeshAgent speed with the inspector value AgentSpeed
 * and succeeds at once.
 */
using UnityEngine;
using UnityEngine.AI;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    /// <summary>
    /// 设置速度
    /// </summary>
    [TaskCategory("Enemy")]
    public class AcMoveSpeed : Action
    {
        NavMeshAgent m_agent;
        [SerializeField]
        float AgentSpeed;

        public AcMoveSpeed()
        {
        }

        public override void OnAwake()
        {
            m_agent = gameObject.GetComponent<NavMeshAgent>();
        }

        public override TaskStatus OnUpdate()
        {
            // Zero means no override: an AgentSpeed of 0 leaves the agent's speed unchanged, and
            // an already equal speed skips the write.
            if (AgentSpeed != 0 && m_agent.speed != AgentSpeed)
            {
                m_agent.speed = AgentSpeed;
            }
            TaskStatus ret = TaskStatus.Success;
            return ret;
        }
    }
}
