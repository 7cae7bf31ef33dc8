/*
 * Sets the tree's m_nextTarget to the targetPosition of CoversManager's current item. That is the
 * cover's own position, not one of the offset points that SetMoveNextTarget picks.
 */
using System;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;


namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy/zombie")]
    public class SetNextTarget : Action
    {
        CoversManager m_coversManager;
        public override void OnAwake()
        {
        }

        public override TaskStatus OnUpdate()
        {
            m_coversManager = CoversManager.Instance;
            Vector3 vt3 = m_coversManager.getCurItem().targetPosition;

            Owner.SetVariableValue("m_nextTarget", vt3);

            return TaskStatus.Success;
        }
    }
}
