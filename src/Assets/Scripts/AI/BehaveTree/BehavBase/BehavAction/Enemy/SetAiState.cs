/*
 * Switches m_aiState to the inspector value after zeroing m_aiTime, m_aiRandom and m_aniTime. This
 * lets the timer tasks re-arm and SetAiRandom roll again in the new state. Always succeeds.
 */
namespace BehaviorDesigner.Runtime.Tasks
{
    using BehaviorDesigner.Runtime;
    using BehaviorDesigner.Runtime.Tasks;
    using UnityEngine;

    [TaskCategory("Enemy")]
    public class SetAiState : Action
    {
        [SerializeField]
        int m_status;
        public override TaskStatus OnUpdate()
        {
            Owner.SetVariableValue("m_aiTime", 0f);
            Owner.SetVariableValue("m_aiRandom", 0f);
            Owner.SetVariableValue("m_aniTime", 0f);
            Owner.SetVariableValue("m_aiState", m_status);
            return TaskStatus.Success;
        }
    }
}
