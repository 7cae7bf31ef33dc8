/*
 * Condition that succeeds when the tree's shared m_ActType integer equals the inspector-set
 * m_ActStatus enum value cast to int, and fails otherwise.
 */
using BehaviorDesigner.Runtime.Tasks;
namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy")]
    public class IsActStete : Conditional
    {
        [UnityEngine.SerializeField]
        private GameDefine.AIActType m_ActStatus;
        public override TaskStatus OnUpdate()
        {
            TaskStatus ret;
            SharedInt ActType = Owner.GetVariable("m_ActType") as SharedInt;
            if (ActType.Value == (int)m_ActStatus)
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
