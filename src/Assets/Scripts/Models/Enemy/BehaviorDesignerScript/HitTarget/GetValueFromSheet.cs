/*
 * Action that copies one config number into a shared float. OnAwake picks a reader by m_sheetName.
 * The EnemyAI reader looks up m_param1 in the enemy's AI table. The Skill reader first reads a
 * skill ID from the AI table under m_param1, then reads that skill's value named m_param2.
 * OnUpdate stores the reader's result in m_sharedValue and always succeeds.
 */
using System;
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime;
namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    /// <summary>
    /// Base reader that holds the two keys and the enemy model; its own GetValue returns 0.
    /// </summary>
    class GetSheetValueBase
    {
        protected string m_param1;
        protected string m_param2;
        protected EnemyModel m_enemyModel;
        public GetSheetValueBase(string param1, string param2, EnemyModel enemy)
        {
            m_param1 = param1;
            m_param2 = param2;
            m_enemyModel = enemy;
        }
        public virtual float GetValue() { return 0; }
    }

    /// <summary>
    /// Uses only m_param1, as a key into the enemy's AI table.
    /// </summary>
    class GetValueFromEnemyAi : GetSheetValueBase
    {
        public GetValueFromEnemyAi(string param1,string param2,EnemyModel enemy)
            : base(param1,param2,enemy)
        { 
            
        }
        public override float GetValue()
        {
            float readValue = m_enemyModel.GetAiFloatValue(m_param1);
            return readValue;
        }
    }

    /// <summary>
    /// Two-step lookup: the AI table supplies the skill ID, and the skill table supplies the value.
    /// </summary>
    class GetValueFromSkill : GetSheetValueBase
    {
        public GetValueFromSkill(string param1, string param2, EnemyModel enemy)
            : base(param1, param2, enemy)
        {
        }
        public override float GetValue()
        {
            string skillId = m_enemyModel.GetAiStrValue(m_param1);
            float readValue = m_enemyModel.GetSkillFloatValue(skillId, m_param2);
            return readValue;
        }
    }

    [TaskCategory("Enemy")]
    class GetValueFromSheet : Action
    {
        [SerializeField]
        SheetName m_sheetName;
        /// <summary>
        /// 从配置表读取的关键字
        /// </summary>
        [SerializeField]
        private string m_param1;
        [SerializeField]
        private string m_param2;
        private GetSheetValueBase m_sheetValue;
        public SharedFloat m_sharedValue;

        public override void OnAwake()
        {
            EnemyModel model = GetComponent<EnemyModel>();
            // For any other SheetName no reader is created, and m_sheetValue stays null.
            if (m_sheetName == SheetName.EnemyAI)
            {
                m_sheetValue = new GetValueFromEnemyAi(m_param1,m_param2,model);
            }
            else if (m_sheetName == SheetName.Skill)
            {
                m_sheetValue = new GetValueFromSkill(m_param1,m_param2,model);
            }
        }
        public override TaskStatus OnUpdate()
        {
            m_sharedValue.Value = m_sheetValue.GetValue();
            return TaskStatus.Success;
        }

    }
}
