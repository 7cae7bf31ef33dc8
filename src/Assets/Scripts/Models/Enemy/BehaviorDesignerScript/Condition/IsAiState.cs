/*
 * Condition that succeeds when the tree's shared m_aiState integer equals the inspector-set
 * m_status. The kidnap and surrender tasks write states 1, 2 and 3 into this variable.
 */
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy")]
    public class IsAiState : Conditional
    {
        private TaskStatus ret;

        private SharedInt AiState;
        [SerializeField]
        private int m_status;
        public override TaskStatus OnUpdate()
        {
            AiState = this.Owner.GetVariable("m_aiState") as SharedInt;
            if (AiState.Value == m_status)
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
