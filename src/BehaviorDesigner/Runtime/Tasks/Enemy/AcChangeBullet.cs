/*
 * Behavior-tree action that plays the weapon's reload sound on the enemy's AudioSource. It
 * cross-fades over 0.5 seconds to the stand or crouch reload animation, chosen by the tree
 * variable "m_stand". It always reports Success.
 */
using System;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy")]
    public class AcChangeBullet : Action
    {
        Animator m_animator;
        EnemyModel m_enemyModel;
        SharedInt m_stand;
        public override void OnAwake()
        {
            m_enemyModel = GetComponent<EnemyModel>();
            m_animator = m_enemyModel.Animator;
            m_stand = Owner.GetVariable("m_stand") as SharedInt;
        }

        public override TaskStatus OnUpdate()
        {
            AudioMusicManager.Play3DEffectByID(m_enemyModel.WeaponData.sound_reload, m_enemyModel.GetComponent<AudioSource>());
            // An m_stand of 0 selects the standing reload, and every other value selects the
            // crouching one.
            if (m_stand.Value == 0)
            {
                m_animator.CrossFade("DownMask2.StandReload", 0.5f);
            }
            else
            {
                m_animator.CrossFade("DownMask2.CrouchReload", 0.5f);
            }
            return TaskStatus.Success;
        }
    }
}
