/*
 * Behavior tree action that does no work: OnAwake is empty and OnUpdate reports Success on its
 * first tick.
 */
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy/BossShooter")]
    public class AcAimTime : Action
    {
        public AcAimTime()
        {
        }

        public override void OnAwake()
        {

        }

        public override TaskStatus OnUpdate()
        {
            TaskStatus ret = TaskStatus.Success;
            return ret;
        }
    }
}
