/*
 * Condition that succeeds once Time.time exceeds the deadline in m_aniTime and then resets it to
 * 0. After that it passes again on later ticks until a new deadline is stored.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy")]
    public class IsAniTimeOver : Conditional
    {
        public override TaskStatus OnUpdate()
        {
            TaskStatus ret;
            SharedFloat aniTime = this.Owner.GetVariable("m_aniTime") as SharedFloat;
            if (Time.time > aniTime.Value)
            {
                this.Owner.SetVariableValue("m_aniTime", 0f);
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
