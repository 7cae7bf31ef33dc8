/*
 * Refills the tree's m_currentBulletCount with the enemy weapon's magazine size.
 */
using System;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;



namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy")]

    internal class SetWeaponProperty : Action
    {
        EnemyModel m_enemyModel;
        public override void OnAwake()
        {
            m_enemyModel = GetComponent<EnemyModel>();
        }
        public override TaskStatus OnUpdate()
        {
            // The magazine size is cast to int, so any fractional part is dropped; FlyPointInit
            // does the same reset when it starts.
            Owner.SetVariableValue("m_currentBulletCount", (int)m_enemyModel.WeaponData.Weapon_magazine_size);



            return TaskStatus.Success;
        }
    }

}
