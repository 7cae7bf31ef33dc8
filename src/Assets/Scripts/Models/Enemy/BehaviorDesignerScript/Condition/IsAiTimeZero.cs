/*
 * Condition that succeeds when m_aiTime is exactly 0, the value the time-over check writes after a
 * deadline passes, and fails while a deadline is set.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy")]
    public class IsAiTimeZero : Conditional
    {
        public override TaskStatus OnUpdate()
        {
            TaskStatus ret;
            SharedFloat aiTime = this.Owner.GetVariable("m_aiTime") as SharedFloat;
            if (aiTime.Value == 0)
            {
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
