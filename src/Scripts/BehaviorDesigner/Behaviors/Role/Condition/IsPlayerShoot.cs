/*
 * Reports Running until PlayerDataManager's global m_IsPlayerShoot flag is set, then reports
 * Success.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;
using UnityEngine.AI;

namespace BehaviorDesigner.Runtime.Tasks.Player 
{
    [TaskCategory("Role")]
    public class IsPlayerShoot : Action {

        private TaskStatus m_State;


        public override TaskStatus OnUpdate() {

            if (PlayerDataManager.GetInstance().m_IsPlayerShoot) {
                m_State = TaskStatus.Success;
            } else {
                m_State = TaskStatus.Running;
            }
            return m_State;
        }
    }
}
