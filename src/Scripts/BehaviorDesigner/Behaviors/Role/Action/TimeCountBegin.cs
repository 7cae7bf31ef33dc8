/*
 * Starts a countdown. While the shared "m_TimeCount" is 0 or below, it sets it to an absolute
 * deadline (Time.time plus m_TotalCountTime) and succeeds; otherwise it stays Running.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;
using UnityEngine.AI;

namespace BehaviorDesigner.Runtime.Tasks.Player 
{
    [TaskCategory("Role")]
    public class TimeCountBegin : Action {
        protected TaskStatus m_State;

        [SerializeField]
        SharedFloat m_TotalCountTime;

        public override void OnAwake() {
        }

        public override TaskStatus OnUpdate() {
            SharedFloat m_TimeCount = Owner.GetVariable("m_TimeCount") as SharedFloat;
            if (m_TimeCount.Value <= 0) {
                // With m_TotalCountTime 3 at Time.time 10, the stored deadline is 13.
                // IsTimeCountEnd resets it to 0 once that time is reached.
                Owner.SetVariableValue("m_TimeCount", m_TotalCountTime.Value + Time.time);
                 m_State = TaskStatus.Success;
            } else {
                m_State = TaskStatus.Running;
            }

            return m_State;
        }
    }
}
