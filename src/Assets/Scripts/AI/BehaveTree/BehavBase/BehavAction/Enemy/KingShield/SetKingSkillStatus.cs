/*
 * Maps the current skill's skill_type to an AI state and writes it to m_aiState: 1 gives
 * m_shieldState, 2 m_axeState and 3 m_jumpState. The three states are set in the inspector, so
 * each tree chooses its own numbering. Any other type fails and leaves m_aiState unchanged.
 */
namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    using BehaviorDesigner.Runtime;
    using BehaviorDesigner.Runtime.Tasks;
    using UnityEngine;

    [TaskCategory("Enemy/KingShield")]
    class SetKingSkillStatus : Action
    {
        [SerializeField]
        int m_axeState;
        [SerializeField]
        int m_shieldState;
        [SerializeField]
        int m_jumpState;

        SharedString m_curSkillId;
        EnemyModel m_enemyModel;

        public override void OnStart()
        {
            m_curSkillId = Owner.GetVariable("m_curSkillId") as SharedString;
            m_enemyModel = GetComponent<EnemyModel>();
        }

        public override TaskStatus OnUpdate()
        {
            // Compared as a float with whole numbers, so the table value must be exactly 1, 2 or 3
            // to match.
            float m_skillType = m_enemyModel.GetSkillFloatValue(m_curSkillId.Value, "skill_type");
            if (m_skillType == 1)
            {
                Owner.SetVariableValue("m_aiState", m_shieldState);
            }
            else if (m_skillType == 2)
            {
                Owner.SetVariableValue("m_aiState", m_axeState);
            }
            else if (m_skillType == 3)
            {
                Owner.SetVariableValue("m_aiState", m_jumpState);
            }
            else
            {
                return TaskStatus.Failure;
            }
            return TaskStatus.Success;
        }
    }
}
