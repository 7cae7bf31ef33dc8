/*
 * Collects the enemy's configured skill ids, read from AI entries skill_1 up to skill_ followed by
 * m_skillNum, into the tree variable m_lskillIds.
 */
using System;
using System.Collections.Generic;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;



namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy")]
    internal class SetSkillId : Action
    {
        [SerializeField]
        int m_skillNum;
        EnemyModel m_enemyModel;

        public override void OnStart()
        {
            m_enemyModel = GetComponent<EnemyModel>();
        }

        public override TaskStatus OnUpdate()
        {
            List<string> lskillId = new List<string>();
            // Example: with m_skillNum 3 and values "1001", "-1" and "1003", the list is
            // ["1001","1003"]. An m_skillNum of 0 stores an empty list.
            for (int i = 1; i <= m_skillNum; i++)
            {
                string strvalue = "skill_" + i.ToString();
                string strskillid = m_enemyModel.GetAiStrValue(strvalue);
                // Each value must parse as a number, or float.Parse throws. Only positive values
                // are kept, stored as the strings that were read.
                if (float.Parse(strskillid) > 0)
                {
                    lskillId.Add(strskillid);
                }
            }
            Owner.SetVariableValue("m_lskillIds", lskillId);


            return TaskStatus.Success;
        }
    }

}
