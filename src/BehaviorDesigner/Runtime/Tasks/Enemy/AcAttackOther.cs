/*
 * Behavior-tree action that fires one shot on each update and counts it against the tree's
 * "m_currentBulletCount". It always reports Success.
 */
using System;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy")]
    public class AcAttackOther : Action
    {
        SharedInt m_currentBulletCount;
        EnemyModel m_enemyModel;

        public override void OnAwake()
        {
            m_enemyModel = GetComponent<EnemyModel>();
            m_currentBulletCount = Owner.GetVariable("m_currentBulletCount") as SharedInt;
        }

        public override TaskStatus OnUpdate()
        {
            DoAttack();
            return TaskStatus.Success;
        }

        void DoAttack()
        {
            // Shots already fired equals magazine size minus bullets left; a 30-round magazine
            // with 28 left passes 2 to ShowEffect.
            int e = (int)(float)m_enemyModel.WeaponData.Weapon_magazine_size - m_currentBulletCount.Value;
            m_enemyModel.Shooter.ShowEffect(e);
            m_enemyModel.Attack();
            // The tree variable is written with the count before the decrement, and the cached
            // shared variable is lowered by one afterwards.
            base.Owner.SetVariableValue("m_currentBulletCount", m_currentBulletCount.Value);
            m_currentBulletCount.Value = m_currentBulletCount.Value - 1;
        }
    }
}
