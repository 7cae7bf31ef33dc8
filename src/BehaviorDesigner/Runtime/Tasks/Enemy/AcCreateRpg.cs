/*
 * Behavior-tree action that arms the enemy's RPGGun, choosing the launch bone by enemy type. RPG
 * and AI-lock enemies launch from the right hand. The cowboy giant launches from a bone found by
 * name in its hierarchy. For the giant, the task also resets the gun and projectile positions and
 * sets a fly speed read from the current skill. Any other type is left untouched, and the task
 * always reports Success.
 */
using System;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy")]
    public class AcCreateRpg : Action
    {
        EnemyModel m_enemyModel;
        RPGGun m_RPGGun;
        Transform m_RightHand;      
        Transform m_CowBoyRHand;
        /// <summary>
        /// Key of the skill parameter that the cowboy giant's projectile fly speed is read from.
        /// </summary>
        [SerializeField]
        private string m_param = "param_5";
        [SerializeField]
        private string m_hangName = "rocketfirepoint";//手骨名
        public override void OnAwake()
        {
            m_enemyModel = GetComponent<EnemyModel>();
            m_RightHand = m_enemyModel.Rhand.transform;
            // The bone is searched once on awake; if no child matches m_hangName this stays null,
            // and only the cowboy-giant branch uses it.
            m_CowBoyRHand = GetHangPoint(m_enemyModel.transform);
        }

        public override TaskStatus OnUpdate()
        {
            TaskStatus state = TaskStatus.Success;
            if (m_enemyModel.enemy_type == (int)EnemyModel.E_ENEMY_TYPE.RPG_PERSON)
            {
                m_RPGGun = m_enemyModel.RpgGun;
                m_RPGGun.initRPG(m_RightHand.gameObject, DamageInfo.DamageType.EnemyExplosion, m_enemyModel.ItemData);
            }
            else if (m_enemyModel.enemy_type == (int)EnemyModel.E_ENEMY_TYPE.AI_LOCK_PERSON)
            {
                m_RPGGun = m_enemyModel.RpgGun;
                m_RPGGun.initRPG(m_RightHand.gameObject, DamageInfo.DamageType.EnemyExplosion, m_enemyModel.ItemData);
            }
            else if (m_enemyModel.enemy_type == (int)EnemyModel.E_ENEMY_TYPE.COWBOY_GIANT)
            {
                // The skill id comes from the tree variable "m_curSkillId", so it must be set
                // before this task runs for the giant.
                SharedString skillid = Owner.GetVariable("m_curSkillId") as SharedString;
                float bullet_speed = m_enemyModel.GetSkillFloatValue(skillid.Value, m_param);
                m_RPGGun = m_enemyModel.RpgGun;
                m_RPGGun.initRPG(m_CowBoyRHand.gameObject, DamageInfo.DamageType.EnemyExplosion, m_enemyModel.ItemData);
                // The gun and projectile positions are reset after initRPG has bound the gun to
                // the bone, and only then is the skill's fly speed applied.
                m_RPGGun.ResetRPGGunPos();
                m_RPGGun.ResetProjectPos();
                m_RPGGun.SetflySpeed(bullet_speed);
            }
            return state;
        }

        /// <summary>
        /// Depth-first search in child order; each child is compared to m_hangName before its own
        /// subtree is searched, so the first match in that order wins, and null is returned if none
        /// matches.
        /// </summary>
        Transform GetHangPoint(Transform root)
        {
            int childCount = root.childCount;
            for (int i = 0; i < childCount; ++i)
            {
                Transform child = root.GetChild(i);
                if (String.Equals(m_hangName, child.name))
                {
                    return child;
                }
                Transform findInChild = GetHangPoint(child);
                if (findInChild != null)
                {
                    return findInChild;
                }
            }
            return null;
        }
    }
}
