/*
 * Sets m_aniTime in the tree to now plus the inspector m_aniTime and succeeds, but only while it
 * is at or below zero; while a timer is set it fails. SetAiState zeroes it so it can re-arm.
 */
namespace BehaviorDesigner.Runtime.Tasks
{
    using UnityEngine;
    using BehaviorDesigner.Runtime;
    using BehaviorDesigner.Runtime.Tasks;

    [TaskCategory("Enemy")]
    public class SetAniTimeBegin : Action
    {
        [SerializeField]
        float m_aniTime;
        public override TaskStatus OnUpdate()
        {
            TaskStatus result;
            SharedFloat m_aniTim = Owner.GetVariable("m_aniTime") as SharedFloat;
            if (m_aniTim.Value <= 0f)
            {
                float time = m_aniTime;
                Owner.SetVariableValue("m_aniTime", Time.time + time);
                result = TaskStatus.Success;
            }
            else
            {
                result = TaskStatus.Failure;
            }
            return result;
        }
    }
}
