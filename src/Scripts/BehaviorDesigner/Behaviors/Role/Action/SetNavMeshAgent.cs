/*
 * On each tick, sets the enabled state of the NavMeshAgent on the task's object to the inspector
 * value IsEnableAgent, then succeeds. The agent is cached once in OnAwake.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;
using UnityEngine.AI;

namespace BehaviorDesigner.Runtime.Tasks.Player 
{
    [TaskCategory("Role")]
    public class SetNavMeshAgent : Action {

        NavMeshAgent m_NavAgent;

        [SerializeField]
        public bool IsEnableAgent;

        public override void OnAwake() {
            m_NavAgent = this.GetComponent<NavMeshAgent>();
        }

        public override TaskStatus OnUpdate() {
            this.m_NavAgent.enabled = IsEnableAgent;

            return TaskStatus.Success;
        }
    }
}
