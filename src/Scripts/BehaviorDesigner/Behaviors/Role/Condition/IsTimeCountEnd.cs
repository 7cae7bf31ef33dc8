/*
 * Ends the countdown begun by TimeCountBegin. Once Time.time reaches the deadline held in
 * "m_TimeCount", it resets the value to 0 and succeeds, which lets TimeCountBegin set a new
 * deadline. OnAwake seeds the shared value from m_TotalCountTime.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;
using UnityEngine.AI;

namespace BehaviorDesigner.Runtime.Tasks.Player 
{
    [TaskCategory("Role")]
    public class IsTimeCountEnd : Conditional {
        protected TaskStatus m_State;


        float m_TotalCountTime;

        public override void OnAwake() {
            Owner.SetVariableValue("m_TimeCount", m_TotalCountTime);
        }

        public override TaskStatus OnUpdate() {
            SharedFloat m_TimeCount = Owner.GetVariable("m_TimeCount") as SharedFloat;
            if (Time.time >= m_TimeCount.Value) {
                Owner.SetVariableValue("m_TimeCount", 0f);
                m_State = TaskStatus.Success;
            } else {
                m_State = TaskStatus.Running;
            }

            return m_State;
        }
    }
}
