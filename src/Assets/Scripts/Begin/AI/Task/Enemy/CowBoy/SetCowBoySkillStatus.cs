/*
 * Maps the skill_type of the current skill in m_curSkillId to an m_aiState value set in the
 * inspector. A type of 7 chooses the shoot state, 8 the burn state and 9 the RPG state.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime.Tasks.Enemy;
using UnityEngine;
using TaskStatus = BehaviorDesigner.Runtime.Tasks.TaskStatus;
using Tasks = BehaviorDesigner.Runtime.Tasks;
using LogSystem;
using UnityEngine.AI;


namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy/CowBoy")]
    internal class SetCowBoySkillStatus : Action
    {
        [SerializeField]
        private int m_burnState;

        [SerializeField]
        private int m_rpgState;

        [SerializeField]
        private int m_shootState;

        private SharedString m_curSkillId;
        private global::EnemyModel m_enemyModel;
        /// <summary>
        /// The lookups happen in OnStart, so the skill variable and the model are fetched again
        /// each time the task starts.
        /// </summary>
        public override void OnStart()
        {
            m_curSkillId = Owner.GetVariable("m_curSkillId") as SharedString;
            m_enemyModel = GetComponent<global::EnemyModel>();
        }

        public override TaskStatus OnUpdate()
        {
            float type = m_enemyModel.GetSkillFloatValue(m_curSkillId.Value, "skill_type");
            if (type == 7)
            {
                Owner.SetVariableValue("m_aiState", m_shootState);
            }
            else if (type == 8)
            {
                Owner.SetVariableValue("m_aiState", m_burnState);
            }
            else if (type == 9)
            {
                Owner.SetVariableValue("m_aiState", m_rpgState);
            }
            else
            {
                // Any other type, such as 6, fails and leaves m_aiState unchanged.
                return TaskStatus.Failure;
            }
            return TaskStatus.Success;
        }
    }
}
