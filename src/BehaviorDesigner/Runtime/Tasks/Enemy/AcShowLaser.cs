/*
 * Behavior tree action that turns the shooter's laser and fire effect on or off from two inspector
 * flags. It passes 1 for on and -1 for off to the EnemyModel's Shooter, then succeeds.
 */
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy/BossShooter")]
    public class AcShowLaser : Action
    {
        EnemyModel m_enemyModel;
        /// <summary>
        /// 是否显示LASER
        /// </summary>
        [SerializeField]
        bool m_IsShowLaser;
        /// <summary>
        /// 是否显示特效
        /// </summary>
        [SerializeField]
        bool m_IsShowEffect;

        public AcShowLaser()
        {
        }

        public override void OnAwake()
        {
            m_enemyModel = gameObject.GetComponent<EnemyModel>();
        }

        public override TaskStatus OnUpdate()
        {
            // Both calls run every time, so a false flag actively switches its part off instead of
            // leaving it as it was.
            if (m_IsShowLaser)
            {
                m_enemyModel.Shooter.ShowLaser(1);
            }
            else
            {
                m_enemyModel.Shooter.ShowLaser(-1);
            }

            if (m_IsShowEffect)
            {
                m_enemyModel.Shooter.ShowFireEffect(1);
            }
            else
            {
                m_enemyModel.Shooter.ShowFireEffect(-1);
            }

            TaskStatus ret = TaskStatus.Success;
            return ret;
        }
    }
}
