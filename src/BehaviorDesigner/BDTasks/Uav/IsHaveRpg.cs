/*
 * Succeeds only when GetItemValue returns exactly 402, the id for which AcUseItem succeeds without
 * any further action; every other id fails.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy/Uav")]
    internal class IsHaveRpg : Conditional
    {
        [SerializeField]
        string m_skillId;
        [SerializeField]
        string m_param;

        EnemyModel m_enemyModel;
        
        public override void OnAwake()
        {
            m_enemyModel = GetComponent<EnemyModel>();
        }
        
        public override TaskStatus OnUpdate()
        {
            TaskStatus taskStatus = TaskStatus.Failure;
            if (m_enemyModel.GetItemValue() == 402)
            {
                taskStatus = TaskStatus.Success;
            }

            return taskStatus;
        }
    }

}
