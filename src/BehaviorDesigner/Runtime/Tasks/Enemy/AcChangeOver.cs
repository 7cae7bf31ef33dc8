/*
 * Behavior-tree action that refills the tree's "m_currentBulletCount" to the weapon's magazine
 * size, truncated to int, and reports Success.
 */
using System;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy")]
    public class AcChangeOver : Action
    {
        EnemyModel m_enemyModel;
        public override void OnAwake()
        {
            m_enemyModel = GetComponent<EnemyModel>();
        }

        public override TaskStatus OnUpdate()
        {
            Owner.SetVariableValue("m_currentBulletCount", (int)(float)m_enemyModel.WeaponData.Weapon_magazine_size);
            return TaskStatus.Success;
        }
    }
}
