/*
 * Behavior tree action that tears down the enemy's shrapnel gun. It runs the gun's custom destroy
 * routine and then deactivates the gun's GameObject, logging an error when the model has no gun.
 * The task succeeds whether or not a gun was present.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy/BossShooter")]
    public class AcDestoryShrapnel : Action
    {
        EnemyModel m_enemyModel;
        Animator m_animator;
        public AcDestoryShrapnel()
        {
        }

        public override void OnAwake()
        {
            m_enemyModel = gameObject.GetComponent<EnemyModel>();
        }

        public override TaskStatus OnUpdate()
        {
            DestroyOnHand();
            TaskStatus ret = TaskStatus.Success;
            return ret;
        }

        void DestroyOnHand()
        {
            var shrapnel = m_enemyModel.ShrapnelGun;
            if (shrapnel != null)
            {
                shrapnel.ShrapnelDestoryByCustom();
            }
            else
            {
                LogSystem.Logger.LogError("get Shrapnel Component failed!!");
            }
            // Deactivation follows ShrapnelDestoryByCustom, so the gun's own teardown runs while
            // its object is still active.
            if (shrapnel != null)
                shrapnel.gameObject.SetActive(false);
        }
    }
}
