/*
 * Condition that fails for SECURITY enemies and succeeds for every other enemy type. It reads the
 * type from the EnemyModel cached in OnAwake.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy")]
    public class IsAiAlwaysAim : Conditional
    {
        private EnemyModel m_enemyModel;
        public override void OnAwake()
        {
            // The model is cached once, and OnUpdate expects it to be present on the same
            // GameObject.
            m_enemyModel = GetComponent<EnemyModel>();
        }

        public override TaskStatus OnUpdate()
        {
            TaskStatus ret;
            if (m_enemyModel.enemy_type == GameDefine.EnemyType.SECURITY)
            {
                ret = TaskStatus.Failure;
            }
            else
            {
                ret = TaskStatus.Success;
            }
            return ret;
        }
    }
}
