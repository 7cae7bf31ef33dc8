/*
 * Checks the shared "m_TimeCount" value itself rather than comparing it with Time.time. At 0 or
 * below it succeeds and sets the value to 2.0, so later checks keep Running until the value drops
 * to 0 or below again.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;
using UnityEngine.AI;

namespace BehaviorDesigner.Runtime.Tasks.Player {
    [TaskCategory("Role")]
    public class IsTimeOver : BaseConditional {
        public override TaskStatus ChechCondition() {

            SharedFloat m_TimeCount = Owner.GetVariable("m_TimeCount") as SharedFloat;

            if (m_TimeCount.Value <= 0) {
                m_State = TaskStatus.Success;
                Owner.SetVariableValue("m_TimeCount", 2.0f);
            } else {
                m_State = TaskStatus.Running;
            }

            return m_State;
        }
    }
}
