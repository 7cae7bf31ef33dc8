/*
 * Makes sure the fixed skill m_skillId has a cooldown expiry in the shared m_skillCdTime table,
 * set to Time.time plus the skill's value under m_param, and returns Success in every case.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;



namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy")]

    internal class SetSkillCdBegain : Conditional
    {
        [SerializeField]
        string m_skillId;
        [SerializeField]
        string m_param;

        EnemyModel m_enemyModel;
        public override void OnAwake()
        {
            m_enemyModel = GetComponent<EnemyModel>();
        }
        public override TaskStatus OnUpdate()
        {

            SharedFloatDic dicskillCd = Owner.GetVariable("m_skillCdTime") as SharedFloatDic;
            float skillcd;

            bool haskey = dicskillCd.Value.TryGetValue(m_skillId, out skillcd);

            float skillsheettime = m_enemyModel.GetSkillFloatValue(m_skillId, m_param);



            // A missing key is added, and a stored value of zero or below is overwritten. A
            // positive stored value is kept even if Time.time has already passed it. Example: an
            // entry of 0 at Time.time 10 with a value of 4 becomes 14, while an entry of 14 stays
            // 14.
            if (!haskey)
            {
                dicskillCd.Value.Add(m_skillId, Time.time + skillsheettime);
            }
            else if (haskey && skillcd <= 0)
            {
                dicskillCd.Value[m_skillId] = Time.time + skillsheettime;
            }
            return TaskStatus.Success;
        }
    }

}
