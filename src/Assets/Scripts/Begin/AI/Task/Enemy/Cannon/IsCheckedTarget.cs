/*
 * Condition that succeeds when this object has a Cannon component and fails otherwise. The
 * component is looked up once at wake-up.
 */
using BehaviorDesigner.Runtime;
using UnityEngine;
using Time = UnityEngine.Time;
using Tasks = BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime.Tasks.Enemy;
using LogSystem;
using UnityEngine.AI;
using TaskStatus = BehaviorDesigner.Runtime.Tasks.TaskStatus;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy")]
    public class IsCheckedTarget : Conditional
    {
        private global::Cannon m_Cannon;

        public override void OnAwake()
        {
            m_Cannon = this.GetComponent<global::Cannon>();
        }

        public override TaskStatus OnUpdate()
        {
            TaskStatus ret;
            // Unity's object bool test also treats a destroyed Cannon as missing, so destroying
            // the component after wake-up turns this into Failure.
            if (m_Cannon)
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
