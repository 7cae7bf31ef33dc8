/*
 * Behavior tree action that copies one numeric skill parameter from the EnemyModel into the shared
 * float m_targetParam, where later tasks can read it. The value is looked up by the skill id and
 * by the inspector string m_param.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy/BossShooter")]
    public class GetSkillParam : Action
    {
        private EnemyModel m_enemyModel;
        [SerializeField]
        private SharedString m_skillId;
        [SerializeField]
        private string m_param;
        [SerializeField]
        private SharedFloat m_targetParam;

        public GetSkillParam()
        {
        }

        public override void OnAwake()
        {
            m_enemyModel = gameObject.GetComponent<EnemyModel>();
        }

        public override TaskStatus OnUpdate()
        {
            // SetValue writes through the shared variable, so every task bound to that variable
            // sees the new number.
            m_targetParam.SetValue(m_enemyModel.GetSkillFloatValue(m_skillId.Value.ToString(), m_param));
            TaskStatus ret = TaskStatus.Success;
            return ret;
        }
    }
}
