/*
 * Succeeds once the role's target distance is under 1.5 and otherwise keeps Running; at exactly
 * 1.5 it still runs.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;
using UnityEngine.AI;

namespace BehaviorDesigner.Runtime.Tasks.Player 
{
    [TaskCategory("Role")]
    public class IsInShootRange : BaseConditional {
        public override TaskStatus ChechCondition() {

            if (this.m_RoleBehave.GetTargetDis() < 1.5f) {
                m_State = TaskStatus.Success;
            } else {
                m_State = TaskStatus.Running;
            }

            return m_State;
        }
    }
}
