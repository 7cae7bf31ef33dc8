/*
 * Condition that succeeds once Time.time exceeds the deadline stored in m_aiTime, and resets it to
 * 0 on success. After the reset, any positive Time.time passes again until a new deadline is
 * written, a zero state that IsAiTimeZero detects.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy")]
    public class IsAiTimeOver : Conditional
    {
        public override TaskStatus OnUpdate()
        {
            TaskStatus ret;
            SharedFloat aiTime = this.Owner.GetVariable("m_aiTime") as SharedFloat;
            if (Time.time > aiTime.Value)
            {
                this.Owner.SetVariableValue("m_aiTime", 0f);
                ret = TaskStatus.Success;
            }
            else
            {
                ret = TaskStatus.Failure;
            }
            return ret;
        }
    }
}
