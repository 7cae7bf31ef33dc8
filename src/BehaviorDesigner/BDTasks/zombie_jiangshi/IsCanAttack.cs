/*
 * Succeeds when the tree's m_nextTargetIndex equals CoversManager's current index.
 * SetNextTargetIndex copies curIndex into that variable, so the check passes right after it runs
 * and fails once curIndex moves on.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy/jiangshi")]

    public class IsCanAttack: Conditional
    {
        SharedInt m_nextTargetIndex;
        public override TaskStatus OnUpdate()
        {
            TaskStatus taskStatus;
            CoversManager coversManager = CoversManager.Instance;
            m_nextTargetIndex = Owner.GetVariable("m_nextTargetIndex") as SharedInt;
            if (m_nextTargetIndex.Value == coversManager.curIndex)
            {
                taskStatus = TaskStatus.Success;
            }
            else
            {
                taskStatus = TaskStatus.Failure;
            }

            return taskStatus;
        }
    }
}
