/*
 * Starts a cooldown stored in m_cdTime as an absolute time. When the value is zero or below, it
 * writes Time.time plus the cannon's shot_gap value and succeeds; while a cooldown is still set,
 * it fails.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime.Tasks.Enemy;
using UnityEngine;
using Time = UnityEngine.Time;
using TaskStatus = BehaviorDesigner.Runtime.Tasks.TaskStatus;
using Tasks = BehaviorDesigner.Runtime.Tasks;
using LogSystem;
using UnityEngine.AI;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy/Cannon")]
    public class SetCannonCdTimeBegin : Action
    {
        private global::Cannon m_cannon = null;

        public override void OnAwake()
        {
            m_cannon = GetComponent<global::Cannon>();
        }

        public override TaskStatus OnUpdate()
        {
            TaskStatus ret;
            SharedFloat m_cdTimer = Owner.GetVariable("m_cdTime") as SharedFloat;
            if (m_cdTimer.Value <= 0)
            {
                // Example: a shot_gap of 3 at Time.time 20 stores 23. The value is read from the
                // cannon each time, so a change applies to the next cooldown.
                float k = m_cannon.getValueByName("shot_gap");
                Owner.SetVariableValue("m_cdTime", Time.time + k);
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
