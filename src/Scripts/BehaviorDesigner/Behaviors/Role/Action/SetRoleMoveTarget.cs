/*
 * Advances the shared "WayIndex" by one and writes the PathManager point at the new index into
 * "m_nextTarget", which IsRoleArrived then waits on.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;
using UnityEngine.AI;

namespace BehaviorDesigner.Runtime.Tasks.Player 
{
    [TaskCategory("Role")]
    public class SetRoleMoveTarget : RoleBaseAction {
        public override TaskStatus PlayAction() {

            SetNextMoveTarget();

            return TaskStatus.Success;
        }

        void SetNextMoveTarget() {

            SharedInt m_wayIndex = Owner.GetVariable("WayIndex") as SharedInt;

            // With WayIndex 2, this fetches point 3 and stores 3 back.
            Vector3 m_gotoPos = m_Pathmanager.GetMovePoint(m_wayIndex.Value + 1);

            Owner.SetVariableValue("WayIndex", m_wayIndex.Value + 1);

            Owner.SetVariableValue("m_nextTarget", m_gotoPos);

        }
    }
}
