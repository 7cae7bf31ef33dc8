/*
 * Uses the same m_aniTime gate as SetAniTimeBegin, but the duration is one shot interval derived
 * from the weapon's fire rate.
 */
namespace BehaviorDesigner.Runtime.Tasks
{
    using UnityEngine;
    using BehaviorDesigner.Runtime;
    using BehaviorDesigner.Runtime.Tasks;

    [TaskCategory("Enemy")]
    public class SetAttackTimeBegin : Action
    {
        EnemyModel m_enemyModel;

        public override void OnAwake()
        {
            m_enemyModel = GetComponent<EnemyModel>();
        }

        public override TaskStatus OnUpdate()
        {
            TaskStatus result;
            SharedFloat m_aniTime = Owner.GetVariable("m_aniTime") as SharedFloat;
            if (m_aniTime.Value <= 0f)
            {
                // The interval is the reciprocal of the fire rate; e.g. 4 shots per second gives
                // 0.25 s, and a rate of zero gives an infinite deadline.
                float time = 1f / m_enemyModel.WeaponData.Weapon_fire_rate;
                Owner.SetVariableValue("m_aniTime", Time.time + time);
                result = TaskStatus.Success;
            }
            else
            {
                result = TaskStatus.Failure;
            }
            return result;
        }
    }
}
