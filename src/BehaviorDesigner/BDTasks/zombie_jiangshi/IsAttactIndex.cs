/*
 * Succeeds only when the tree's m_attactId equals this task's m_index. SetAttactIndex writes
 * m_attactId as 1 or 2, so an m_index outside that range never matches its choice.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy/jiangshi")]
    public class IsAttactIndex : Conditional
    {
        [SerializeField]
        private int m_index;

        SharedInt m_attactId;
      
        public override TaskStatus OnUpdate()
        {
            m_attactId = Owner.GetVariable("m_attactId") as SharedInt;
          
            TaskStatus taskStatus;
            if(m_index == m_attactId.Value)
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
