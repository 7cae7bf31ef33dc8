/*
 * Condition that compares the tree's shared m_aiRandom float against a threshold read from the
 * enemy's AI table under the inspector key m_aiRandom.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy")]
    public class IsAiRandom : Conditional
    {
        [SerializeField]
        private string m_aiRandom;
        private EnemyModel m_enemyModel;
        public override void OnAwake()
        {
            m_enemyModel = GetComponent<EnemyModel>();
        }

        public override TaskStatus OnUpdate()
        {
            TaskStatus ret;
            SharedFloat eR = this.Owner.GetVariable("m_aiRandom") as SharedFloat;
            float aiR = m_enemyModel.GetAiFloatValue(m_aiRandom);
            // Only a strictly smaller shared value succeeds: 0.3 against a threshold of 0.5
            // succeeds, while 0.5 against 0.5 fails.
            if (eR.Value < aiR)
            {
                ret = TaskStatus.Success;
            }
            else
            {
                ret = TaskStatus.Failure;
            }
            return ret;
        }
    }
}
