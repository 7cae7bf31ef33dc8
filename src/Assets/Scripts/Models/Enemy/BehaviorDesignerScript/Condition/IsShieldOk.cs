/*
 * Condition that fails when too few other enemies are active. The threshold is the current skill's
 * config value under the inspector key m_param.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy")]
    class IsShieldOk : Conditional
    {
        [SerializeField]
        private string m_param;
        private EnemyModel m_enemyModel;
        public override void OnAwake()
        {
            m_enemyModel = GetComponent<EnemyModel>();
        }

        public override TaskStatus OnUpdate()
        {
            TaskStatus ret = TaskStatus.Success;
            SharedString skillId = Owner.GetVariable("m_curSkillId") as SharedString;
            // The count excludes this enemy. With 4 active enemies there are 3 others, so a
            // threshold of 3 fails and a threshold of 2 succeeds.
            int count = EnemyBornManager.Instance.GetAvtiveEnemyCount() - 1;
            if (count <= m_enemyModel.GetSkillFloatValue(skillId.Value,m_param))
            {
                ret = TaskStatus.Failure;
            }
            
            return ret;
        }
    }
}
