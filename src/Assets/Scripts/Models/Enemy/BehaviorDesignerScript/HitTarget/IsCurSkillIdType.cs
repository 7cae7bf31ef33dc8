/*
 * Condition that succeeds when the skill_type configured for the tree's current skill in
 * m_curSkillId equals the inspector-set m_skillType, compared as floats. The shared variable and
 * the model are fetched again each time the task starts.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy")]
    class IsCurSkillIdType :Conditional
    {
        [SerializeField]
        private float m_skillType;
        private SharedString m_curSkillId;
        private EnemyModel m_enemyModel;
        public override void OnStart()
        {
            m_curSkillId = Owner.GetVariable("m_curSkillId") as SharedString;
            m_enemyModel = GetComponent<EnemyModel>();
        }
        public override TaskStatus OnUpdate()
        {
            float type =  m_enemyModel.GetSkillFloatValue(m_curSkillId.Value, "skill_type");
            if (type == m_skillType)
                return TaskStatus.Success;
            else
                return TaskStatus.Failure;
        }
    }
}
