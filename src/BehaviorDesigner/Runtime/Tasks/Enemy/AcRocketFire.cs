/*
 * Behavior tree action that fires the enemy's RPG at the m_rpg_target position when the model has
 * one. With no RPG it does nothing and logs nothing. It succeeds in both cases.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy")]
    public class AcRocketFire : Action
    {
        public AcRocketFire()
        {
        }

        private EnemyModel m_enemyModel;

        public override void OnAwake()
        {
            m_enemyModel = transform.GetComponent<EnemyModel>();
        }

        public override TaskStatus OnUpdate()
        {
            DoAttack();
            TaskStatus ret = TaskStatus.Success;
            return ret;
        }

        void DoAttack()
        {
            if (m_enemyModel.RpgGun != null)
            {
                SharedVector3 m_rpg_target = Owner.GetVariable("m_rpg_target") as SharedVector3;
                // The target is read at fire time, so whatever an earlier task last wrote to
                // m_rpg_target is used.
                m_enemyModel.RpgGun.FireRPG(m_rpg_target.Value);
            }
        }
    }
}
