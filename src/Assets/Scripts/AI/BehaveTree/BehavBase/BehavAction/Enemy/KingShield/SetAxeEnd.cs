/*
 * Succeeds once Time.time passes the deadline in m_axeTime, clearing it and m_target to zero so
 * SetAxeTimeBegin can arm the next one; before that it fails. A deadline of zero already counts as
 * passed.
 */
namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    using BehaviorDesigner.Runtime;
    using BehaviorDesigner.Runtime.Tasks;
    using UnityEngine;

    [TaskCategory("Enemy/KingShield")]
    class SetAxeEnd : Action
    {
        public override TaskStatus OnUpdate()
        {
            SharedFloat m_axeTime = Owner.GetVariable("m_axeTime") as SharedFloat;
            if (Time.time > m_axeTime.Value)
            {
                Owner.SetVariableValue("m_axeTime", 0f);
                Owner.SetVariableValue("m_target",Vector3.zero);
                return TaskStatus.Success;
            }
            return TaskStatus.Failure;
        }
    }
}
