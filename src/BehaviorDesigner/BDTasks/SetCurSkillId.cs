/*
 * Picks the next usable skill by scanning the shared m_skillCdTime expiry table. The first key
 * whose expiry has passed is written into m_curSkillId, and SetCurSkillCdBegin later pushes that
 * expiry forward again.
 */
using System;
using System.Collections.Generic;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;


namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy")]
    internal class SetCurSkillId : Action
    {
        SharedFloatDic m_dicskillCd;
        public override void OnStart()
        {
            m_dicskillCd = Owner.GetVariable("m_skillCdTime") as SharedFloatDic;
        }

        public override TaskStatus OnUpdate()
        {

            List<string> keys = new List<string>(m_dicskillCd.Value.Keys);
            // Keys are tried in the dictionary's enumeration order, and the test is strict: an
            // expiry of 17.0 is not ready at Time.time 17.0. The task fails when the table is
            // empty or no entry has expired.
            for (int i = 0; i < keys.Count; i++)
            {
                string key = keys[i];
                if (Time.time > m_dicskillCd.Value[key])
                {
                    Owner.SetVariableValue("m_curSkillId", key);
                    return TaskStatus.Success;
                }
            }
            return TaskStatus.Failure;
        }
    }

}
