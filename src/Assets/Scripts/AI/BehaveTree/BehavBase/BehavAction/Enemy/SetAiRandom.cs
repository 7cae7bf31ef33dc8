/*
 * Rolls a random value in [0, 1] into m_aiRandom only while it is zero, so one roll holds until
 * SetAiState zeroes it; always succeeds. A roll of exactly 0 is rolled again next run.
 */
namespace BehaviorDesigner.Runtime.Tasks
{
    using UnityEngine;
    using BehaviorDesigner.Runtime;
    using BehaviorDesigner.Runtime.Tasks;

    [TaskCategory("Enemy")]
    public class SetAiRandom : Action
    {
        SharedFloat m_aiRandom;

        public override void OnAwake()
        {
            m_aiRandom = Owner.GetVariable("m_aiRandom") as SharedFloat;
        }

        public override TaskStatus OnUpdate()
        {
            if (m_aiRandom.Value == 0f)
            {
                float random = Random.Range(0f, 1f);
                Owner.SetVariableValue("m_aiRandom", random);
            }
            return TaskStatus.Success;
        }
    }
}
