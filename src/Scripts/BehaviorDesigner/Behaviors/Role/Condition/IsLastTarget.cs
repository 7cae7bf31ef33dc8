/*
 * Succeeds when the role has arrived at the PathManager's last point and clears the role's
 * m_IsShoot flag; until then it reports Running.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;
using UnityEngine.AI;

namespace BehaviorDesigner.Runtime.Tasks.Player 
{
    [TaskCategory("Role")]
    public class IsLastTarget : BaseConditional {
        public override TaskStatus ChechCondition() {

            if (this.m_RoleBehave.CheckIsArrived(this.m_Pathmanager.GetlastPoint())) {
                m_State = TaskStatus.Success;
                m_RoleBehave.m_IsShoot = false;
            } else {
                m_State = TaskStatus.Running;
            }
            return m_State;
        }
    }
}
