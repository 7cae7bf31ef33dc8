/*
 * Opens a timed window for the current skill. When the tree's m_sheetTime is zero or below, it is
 * set to Time.time plus the skill's value under m_param and the task succeeds. While a window is
 * still stored (a value above zero), the task fails and leaves it unchanged.
 */
using System;

using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;



namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy")]

    internal class SetSheetTimeBegain : Action
    {
        [SerializeField]
        string m_param;

        EnemyModel m_enemyModel;
        public override void OnAwake()
        {
            m_enemyModel = GetComponent<EnemyModel>();
        }
        public override TaskStatus OnUpdate()
        {

            SharedFloat sheettime = Owner.GetVariable("m_sheetTime") as SharedFloat;
            string curskillId = (Owner.GetVariable("m_curSkillId") as SharedString).Value;

            float skillsheettime = m_enemyModel.GetSkillFloatValue(curskillId, m_param);

            // Example: m_sheetTime 0, Time.time 30 and a value of 2 store 32. A second run then
            // fails until m_sheetTime is set back to zero or below.
            if (sheettime.Value <= 0)
            {
                Owner.SetVariableValue("m_sheetTime", Time.time + skillsheettime);
                return TaskStatus.Success;
            }
            else
            {
                return TaskStatus.Failure;
            }

        }
    }

}
