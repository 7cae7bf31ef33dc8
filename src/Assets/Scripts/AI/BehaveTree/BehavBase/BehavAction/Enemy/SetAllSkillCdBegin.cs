/*
 * Starts cooldowns for every skill in m_lskillIds. m_skillCdTime is cleared, then each id is
 * mapped to now plus its own table value named by m_param. When the list is empty it fails and
 * leaves the dictionary untouched.
 */
namespace BehaviorDesigner.Runtime.Tasks
{
    using UnityEngine;
    using BehaviorDesigner.Runtime;
    using BehaviorDesigner.Runtime.Tasks;

    [TaskCategory("Enemy")]
    class SetAllSkillCdBegin : Action
    {
        [SerializeField]
        string m_param;

        EnemyModel m_enemyModel;
        SharedListStr m_skillIds;
        public override void OnStart()
        {
            m_enemyModel = GetComponent<EnemyModel>();
            m_skillIds = Owner.GetVariable("m_lskillIds") as SharedListStr;
        }

        public override TaskStatus OnUpdate()
        {
            if (m_skillIds.Value.Count > 0)
            {
                SharedFloatDic m_skillCdTime = Owner.GetVariable("m_skillCdTime") as SharedFloatDic;
                // Clearing first keeps Add from throwing on a key left from an earlier run; a
                // duplicate id in the list would still throw.
                m_skillCdTime.Value.Clear();
                for (int i = 0; i < m_skillIds.Value.Count; i++)
                {
                    string id = m_skillIds.Value[i];
                    float time = m_enemyModel.GetSkillFloatValue(id, m_param);
                    // e.g. a cooldown of 8 at Time.time 20 stores 28.
                    m_skillCdTime.Value.Add(id, Time.time + time);
                }
                return TaskStatus.Success;
            }
            else
            {
                return TaskStatus.Failure;
            }
        }
    }
}
