/*
 * Behavior tree action that tears down the enemy's RPG launcher. It runs the launcher's custom
 * destroy routine, then deactivates its GameObject, logging an error if the model has no launcher.
 * It follows the same steps as AcDestoryShrapnel and succeeds either way.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy/BossShooter")]
    public class DestoryRPG : Action
    {
        EnemyModel m_enemyModel;
        Animator m_animator;
        public DestoryRPG()
        {
        }

        public override void OnAwake()
        {
            m_enemyModel = gameObject.GetComponent<EnemyModel>();
        }

        public override TaskStatus OnUpdate()
        {
            DestroyRPGOnHand();
            TaskStatus ret = TaskStatus.Success;
            return ret;
        }

        void DestroyRPGOnHand()
        {
            var rpg = m_enemyModel.RpgGun;
            if (rpg != null)
            {
                rpg.RPGDestoryByCustom();
            }
            else
            {
                LogSystem.Logger.LogError("get RPG Component failed!!");
            }
            // The deactivated launcher stays referenced by the model, which lets InitRPG
            // reactivate it later.
            if (rpg != null)
                rpg.gameObject.SetActive(false);
        }
    }
}
