/*
 * Succeeds while the RoleBehave on this object is farther than 1.5 from its target and otherwise
 * reports Running. At exactly 1.5 it runs, as IsInShootRange does.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;
using UnityEngine.AI;

namespace BehaviorDesigner.Runtime.Tasks.Player 
{
    [TaskCategory("Role")]
    public class IsRoleRun : Conditional {

        RoleBehave m_roleBehave;

        public override void OnAwake() {
            m_roleBehave = this.GetComponent<RoleBehave>();
        }

        public override TaskStatus OnUpdate() {

            if (this.m_roleBehave.GetTargetDis() > 1.5f) {
                return TaskStatus.Success;
            } else {
                return TaskStatus.Running;
            }

        }
    }
}
