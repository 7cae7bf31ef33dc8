/*
 * Condition that succeeds whenever the tree's m_currentBulletCount is below the weapon's magazine
 * size, that is, whenever the magazine is not full. For example, 7 bullets in a 10-round magazine
 * succeeds, while 10 fails.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy")]
    public class IsAiNeedChange : Conditional
    {
        private EnemyModel m_enemyModel;
        public override void OnAwake()
        {
            m_enemyModel = GetComponent<EnemyModel>();
        }
        public override TaskStatus OnUpdate()
        {
            TaskStatus ret;
            SharedInt bullet = this.Owner.GetVariable("m_currentBulletCount") as SharedInt;
            if (bullet.Value < m_enemyModel.WeaponData.Weapon_magazine_size)
            {
                ret = TaskStatus.Success;
            }
            else
            {
                ret = TaskStatus.Failure;
            }
            return ret;
        }
    }
}
