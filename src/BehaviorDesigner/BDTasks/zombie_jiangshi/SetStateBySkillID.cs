/*
 * Switches the AI state to the current skill's type. The skill_type value of the skill in
 * m_curSkillId is read as a float, truncated to int and written to m_aiState.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy/zombie")]
    public class SetStateBySkillID: Action
    {
        EnemyModel m_enemyModel;
        SharedString m_curSkillId;
        public override void OnAwake()
        {
            m_enemyModel = GetComponent<EnemyModel>();
           
        }
        public override void OnStart()
        {
            // The id is fetched on each start and its Value is read in OnUpdate. Example: a
            // skill_type of 2.0 sets m_aiState to 2.
            m_curSkillId = Owner.GetVariable("m_curSkillId") as SharedString;
        }

        public override TaskStatus OnUpdate()
        {
            int skillType = (int)(m_enemyModel.GetSkillFloatValue(m_curSkillId.Value, "skill_type"));
            
            Owner.SetVariableValue("m_aiState", skillType);

            return TaskStatus.Success;
        }
    }
}
