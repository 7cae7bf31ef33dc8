/*
 * Restores m_aiState from m_lastAiState and always succeeds; unlike SetAiState it leaves the
 * timers and random roll as they are.
 */
namespace BehaviorDesigner.Runtime.Tasks
{
    using UnityEngine;
    using BehaviorDesigner.Runtime;
    using BehaviorDesigner.Runtime.Tasks;

    [TaskCategory("Enemy")]
    public class SetAiRevertState : Action
    {
        public override TaskStatus OnUpdate()
        {
            SharedInt m_lastAiState = Owner.GetVariable("m_lastAiState") as SharedInt;
            Owner.SetVariableValue("m_aiState", m_lastAiState.Value);
            return TaskStatus.Success;
        }
    }
}
