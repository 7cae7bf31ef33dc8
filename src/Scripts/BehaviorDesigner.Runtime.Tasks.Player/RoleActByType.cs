/*
 * A behavior-tree action in the Role category that asks the role behaviour to play the action type
 * chosen in the inspector, then reports Success.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Player
{
    [TaskCategory("Role")]
    public class RoleActByType : RoleBaseAction
    {
        [SerializeField]
        public GameDefine.RoleActionType m_Acttype;

        public override TaskStatus PlayAction()
        {
            m_RoleBehave.RoleActbyType(m_Acttype);
            return TaskStatus.Success;
        }
    }
}
