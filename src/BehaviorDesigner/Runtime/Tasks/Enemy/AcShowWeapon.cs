/*
 * Behavior tree action whose OnUpdate reports Success without acting on the enemy.
 */
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy/BossShooter")]
    public class AcShowWeapon : Action
    {
        /// <summary>
        /// 是否显示TRUE OR FALSE
        /// </summary>
        [SerializeField]
        public bool m_IsShowGun;

        public AcShowWeapon()
        {
        }

        public override TaskStatus OnUpdate()
        {
            TaskStatus ret = TaskStatus.Success;
            return ret;
        }
    }
}
