/*
 * Condition that succeeds once Time.time passes the deadline in m_flyTim and then resets it to 0.
 * Before that deadline it fails.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime;


namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy/KingShield")]
    class IsFlyTimeEnd : Conditional
    {
        public override TaskStatus OnUpdate()
        {
            SharedFloat aiTime = Owner.GetVariable("m_flyTim") as SharedFloat;
            if (Time.time > aiTime.Value)
            {
                Owner.SetVariableValue("m_flyTim", 0f);
                return TaskStatus.Success;
            }
            else
            {
                return TaskStatus.Failure;
            }
        }
    }
}
