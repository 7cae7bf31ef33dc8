/*
 * Picks attack variant 1 or 2 at random and stores it in the tree's m_attactId, which
 * IsAttactIndex compares.
 */
using System;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy/zombie")]
    public class SetAttactIndex : Action
    {
        private int m_index;
        public override void OnAwake()
        {
        }

        public override TaskStatus OnUpdate()
        {
            // The int overload excludes the maximum, so 3 is never chosen.
            m_index = UnityEngine.Random.Range(1,3);
            Owner.SetVariableValue("m_attactId", m_index);

            return TaskStatus.Success;
        }
    }
}
