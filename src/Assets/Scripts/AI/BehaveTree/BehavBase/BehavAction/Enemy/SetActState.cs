/*
 * Writes the inspector-chosen AIActType into the tree variable m_ActType and always succeeds.
 */
namespace BehaviorDesigner.Runtime.Tasks
{
    using UnityEngine;
    using BehaviorDesigner.Runtime;
    using BehaviorDesigner.Runtime.Tasks;

    [TaskCategory("Enemy")]
    public class SetActState : Action
    {
        [SerializeField]
        GameDefine.AIActType m_ActStatus;

        public override TaskStatus OnUpdate()
        {
            Owner.SetVariableValue("m_ActType", m_ActStatus);
            return TaskStatus.Success;
        }
    }
}
