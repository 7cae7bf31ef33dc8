/*
 * Succeeds once the role reports it is dead, then disables the NavMeshAgent and clears the role's
 * m_IsDead flag; otherwise it reports Running.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;
using UnityEngine.AI;

namespace BehaviorDesigner.Runtime.Tasks.Player 
{
    [TaskCategory("Role")]
    public class IsRoleDead : BaseConditional {
        public override TaskStatus ChechCondition() {

            if (this.m_RoleBehave.GetIsDead()) {
                m_State = TaskStatus.Success;
                SetNavAgendEnable(false);
                m_RoleBehave.m_IsDead = false;
            } else {
                m_State = TaskStatus.Running;
            }

            return m_State;
        }
    }
}
