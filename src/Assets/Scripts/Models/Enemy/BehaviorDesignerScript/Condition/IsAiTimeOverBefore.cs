/*
 * Condition that succeeds from a lead time before a deadline. The deadline is the shared float
 * named by m_times, which defaults to m_aiTime when left empty.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy")]
    public class IsAiTimeOverBefore : Conditional
    {
        [SerializeField]
        float before;
        [SerializeField]
        string m_times;

        public override void OnAwake()
        {
            if (m_times == null || m_times == string.Empty)
            {
                m_times = "m_aiTime";
            }
        }
        public override TaskStatus OnUpdate()
        {
            TaskStatus ret;
            SharedFloat aiTime = this.Owner.GetVariable(m_times) as SharedFloat;
            // A zero or negative deadline always fails. For example, a deadline of 10 with before
            // = 2 succeeds once Time.time passes 8.
            if (aiTime.Value > 0 && Time.time > aiTime.Value - before)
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
