/*
 * Behavior tree action that reactivates the enemy's RPG launcher and binds it to the right hand
 * with explosion damage and the enemy's item data. Unlike AcCreateShrapnelGun, it asks the model
 * to create nothing, so the launcher must already exist; otherwise only an error is logged.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy/BossShooter")]
    public class InitRPG : Action
    {
        EnemyModel m_enemyModel;
        public InitRPG()
        {
        }

        [SerializeField]
        public override void OnAwake()
        {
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
            if (m_enemyModel.RpgGun != null)
            {
                // Activation comes before initRPG and reverses the SetActive(false) that
                // DestoryRPG applies.
                m_enemyModel.RpgGun.gameObject.SetActive(true);
                m_enemyModel.RpgGun.initRPG(m_enemyModel.Rhand.gameObject
                                  , DamageInfo.DamageType.EnemyExplosion, m_enemyModel.ItemData);
            }
            else
            {
                LogSystem.Logger.LogError("get RPG Component failed!!");
            }
        }
    }
}
