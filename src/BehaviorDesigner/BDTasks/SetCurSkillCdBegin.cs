/*
 * Starts the cooldown of the skill named by the tree's m_curSkillId. The skill's value under
 * m_param is added to Time.time and stored as that skill's expiry in the shared m_skillCdTime
 * dictionary, the same table that SetCurSkillId scans for expired entries.
 */
using System;

using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;



namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy")]

    internal class SetCurSkillCdBegin : Action
    {
        [SerializeField]
        string m_param;

        SharedFloatDic m_dicskillCd;
        SharedString m_curSkillId;
		EnemyModel m_enemyModel;
        public override void OnStart()
        {
			m_enemyModel = GetComponent<EnemyModel>();
			m_dicskillCd = Owner.GetVariable("m_skillCdTime") as SharedFloatDic;
            m_curSkillId = Owner.GetVariable("m_curSkillId") as SharedString;
		}

        public override TaskStatus OnUpdate()
        {
            // Only skills already in the dictionary get a cooldown; an unknown id is not added and
            // the task fails. Example: Time.time 12.0 and a value of 5 store 17.0.
            if (m_dicskillCd.Value.ContainsKey(m_curSkillId.Value))
            {
                float skillcd = m_enemyModel.GetSkillFloatValue(m_curSkillId.Value, m_param);

                m_dicskillCd.Value[m_curSkillId.Value] = Time.time + skillcd;
                return TaskStatus.Success;
            }
            return TaskStatus.Failure;
        }
    }

}
