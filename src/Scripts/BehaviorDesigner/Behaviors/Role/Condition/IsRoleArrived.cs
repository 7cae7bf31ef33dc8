/*
 * Waits for the role to reach the "m_nextTarget" point set by SetRoleMoveTarget. On arrival it
 * disables the NavMeshAgent, clears m_IsArrived and succeeds.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;
using UnityEngine.AI;

namespace BehaviorDesigner.Runtime.Tasks.Player 
{
    [TaskCategory("Role")]
    public class IsRoleArrived : BaseConditional {

        /// <summary>
        /// Overrides OnUpdate directly, so ChechCondition is not consulted.
        /// </summary>
        public override TaskStatus OnUpdate() {

            SharedVector3 m_target = Owner.GetVariable("m_nextTarget") as SharedVector3;

            if (this.m_RoleBehave.CheckIsArrived(m_target.Value)) {
                m_State = TaskStatus.Success;
                SetNavAgendEnable(false);
                m_RoleBehave.m_IsArrived = false;
            } else {
                m_State = TaskStatus.Running;
            }
            return m_State;
        }

    }
}
