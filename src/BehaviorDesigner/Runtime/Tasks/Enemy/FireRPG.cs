/*
 * Behavior tree action that fires the RPG at m_rpg_target, like AcRocketFire, but logs an error
 * when the model has no RPG. It succeeds in every case.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy/BossShooter")]
    public class FireRPG : Action
    {
        public FireRPG()
        {
        }

        private EnemyModel m_enemyModel;

        public override void OnAwake()
        {
            m_enemyModel = gameObject.GetComponent<EnemyModel>();
        }

        public override TaskStatus OnUpdate()
        {
            FireRPGOnHand();
            TaskStatus ret = TaskStatus.Success;
            return ret;
        }

        void FireRPGOnHand()
        {
            if (m_enemyModel.RpgGun != null)
            {
                // The target is read at fire time, so an earlier task must have written
                // m_rpg_target.
                SharedVector3 m_rpg_target = Owner.GetVariable("m_rpg_target") as SharedVector3;
                m_enemyModel.RpgGun.FireRPG(m_rpg_target.Value);
            }
            else
            {
                LogSystem.Logger.LogError("get RPG Component failed!!");
            }
        }
    }
}
