/*
 * Works as a one-shot latch on m_alert: the first run sets it to true and succeeds, and every
 * later run fails while it stays true.
 */
namespace BehaviorDesigner.Runtime.Tasks
{
    using UnityEngine;
    using BehaviorDesigner.Runtime;
    using BehaviorDesigner.Runtime.Tasks;

    [TaskCategory("Enemy")]
    public class SetAcAlert : Action
    {
        public override TaskStatus OnUpdate()
        {
            TaskStatus result = TaskStatus.Success;
            SharedBool m_alert = Owner.GetVariable("m_alert") as SharedBool;
            if (m_alert.Value)
            {
                result = TaskStatus.Failure;
            }
            else
            {
                Owner.SetVariableValue("m_alert", true);
            }
            return result;
        }
    }
}
