/*
 * Copies CoversManager's current index into the tree's m_nextTargetIndex, which SetMoveNextTarget
 * uses to pick a point and IsCanAttack compares against the live index.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy/zombie")]
    public class SetNextTargetIndex : Action
    {

        public override void OnAwake()
        {
        }

        public override TaskStatus OnUpdate()
        {
            CoversManager coversManager = CoversManager.Instance;

            Owner.SetVariableValue("m_nextTargetIndex", coversManager.curIndex);

            return TaskStatus.Success;
        }
    }
}
