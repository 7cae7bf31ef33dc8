/*
 * Moves the Cannon into its scan state only when GetScanTarget returns a target, and then
 * succeeds. With no target it fails and leaves the cannon's state unchanged.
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
    public class AcScan : Action
    {
        private global::Cannon m_Cannon;

        private TaskStatus ret;

        public override void OnAwake()
        {
            m_Cannon = GetComponent<global::Cannon>();
        }

        public override TaskStatus OnUpdate()
        {
            // The Failure lets a selector fall through to its next branch when there is nothing to
            // scan.
            if (m_Cannon.GetScanTarget() != null)
            {
                m_Cannon.ChangeCannonState(GameDefine.CannonState.S_Scan);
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
