/*
 * Behavior tree action that prepares the enemy's shrapnel gun. It first asks the EnemyModel to set
 * the gun up, then, if a gun exists, activates it and binds it to the right hand with explosion
 * damage and the enemy's item data. It reports Success on every tick, even when the gun is
 * missing; in that case it only logs an error.
 */
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy/BossShooter")]
    public class AcCreateShrapnelGun : Action
    {
        EnemyModel m_enemyModel;
        public AcCreateShrapnelGun()
        {
        }

        [SerializeField]
        public override void OnAwake()
        {
            // The EnemyModel is cached once here, and every later call assumes the component
            // exists on this GameObject.
            m_enemyModel = gameObject.GetComponent<EnemyModel>();
        }

        public override TaskStatus OnUpdate()
        {
            InitRPGOnHand();
            TaskStatus ret = TaskStatus.Success;
            return ret;
        }

        void InitRPGOnHand()
        {
            m_enemyModel.initShrapnelGun();
            // Checked after initShrapnelGun, so a null gun leads to a logged error rather than a
            // call on null.
            if (m_enemyModel.ShrapnelGun != null)
            {
                m_enemyModel.ShrapnelGun.gameObject.SetActive(true);
                m_enemyModel.ShrapnelGun.InitShrapnelGun(m_enemyModel.Rhand.gameObject
                                  , DamageInfo.DamageType.EnemyExplosion, m_enemyModel.ItemData);
            }
            else
            {
                LogSystem.Logger.LogError("get RPG Component failed!!");
            }
        }
    }
}
