/*
 * Behavior tree task that succeeds only when the skill_type value the EnemyModel reports for
 * m_skillStr equals m_skillType, and fails otherwise, so the tree can branch on skill type.
 */
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy/BossShooter")]
    public class CheckSkillID : Action
    {
        private EnemyModel m_enemyModel;
        private float m_CheckskillType;
        [SerializeField]
        public SharedFloat m_skillType;
        [SerializeField]
        public SharedString m_skillStr;

        public CheckSkillID()
        {
        }

        public override void OnAwake()
        {
            m_enemyModel = gameObject.GetComponent<EnemyModel>();
        }

        public override TaskStatus OnUpdate()
        {
            m_CheckskillType = m_enemyModel.GetSkillFloatValue(m_skillStr.ToString(), "skill_type");
            // This is exact float equality: 2.0 matches 2.0 but not 2.0001.
            if (m_skillType.Value.Equals(m_CheckskillType))
                return TaskStatus.Success;
            return TaskStatus.Failure;
        }
    }
}
