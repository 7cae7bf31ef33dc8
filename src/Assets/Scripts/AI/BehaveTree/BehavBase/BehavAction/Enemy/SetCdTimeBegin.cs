/*
 * Arms the cooldown timer m_cdTime and succeeds, but only while it is at or below zero; otherwise
 * it fails. The gap is random between the enemy's lower and upper limits, then clamped to between
 * 1 and 30 seconds.
 */
namespace BehaviorDesigner.Runtime.Tasks
{
    using UnityEngine;
    using BehaviorDesigner.Runtime;
    using BehaviorDesigner.Runtime.Tasks;

    [TaskCategory("Enemy")]
    public class SetCdTimeBegin : Action
    {
        EnemyModel m_enemyModel;

        public override void OnAwake()
        {
            m_enemyModel = GetComponent<EnemyModel>();
        }

        public override TaskStatus OnUpdate()
        {
            TaskStatus result;
            SharedFloat m_cdTime = Owner.GetVariable("m_cdTime") as SharedFloat;
            if (m_cdTime.Value <= 0f)
            {
                float time = Mathf.Max(Random.Range(m_enemyModel.gap_lowerlimit, m_enemyModel.gap_upperlimit), 1f);
                // e.g. a roll of 0.4 becomes 1 and a roll of 45 becomes 30, so the cooldown always
                // lasts 1 to 30 seconds.
                time = Mathf.Min(time, 30f);
                Owner.SetVariableValue("m_cdTime", Time.time + time);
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
