/*
 * Condition that succeeds once Time.time exceeds the deadline in m_sheetTime and then sets it to
 * 0. While the deadline still lies ahead, it fails.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy")]
    class IsSheetTimeOver:Conditional
    {
        public override TaskStatus OnUpdate()
        {
            SharedFloat aiTime = Owner.GetVariable("m_sheetTime") as SharedFloat;
            if (Time.time > aiTime.Value)
            {
                Owner.SetVariableValue("m_sheetTime", 0f);
                return TaskStatus.Success;
            }
            else
            {
                return TaskStatus.Failure;
            }
        }
    }
}
