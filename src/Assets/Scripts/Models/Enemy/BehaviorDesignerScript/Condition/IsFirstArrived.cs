/*
 * Condition that succeeds only if m_firstArrive is still false and m_nextTarget is one of the
 * first three entries of m_allTarget. On success it sets m_firstArrive to true in the tree.
 */
using System;
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy")]
    public class IsFirstArrived : Conditional
    {
        private SharedVec3List m_allTarget;
        private SharedVector3 m_nextTarget;
        private SharedBool m_firstArrive;
        public override void OnAwake()
        {
            // The three shared variables are fetched once in OnAwake and reused on every tick.
            m_allTarget = Owner.GetVariable("m_allTarget") as SharedVec3List;
            m_nextTarget = Owner.GetVariable("m_nextTarget") as SharedVector3;
            m_firstArrive = Owner.GetVariable("m_firstArrive") as SharedBool;
        }
        public override TaskStatus OnUpdate()
        {
            TaskStatus ret;
            // An index of -1, meaning the target is not in the list, fails, and so does any index
            // of 3 or more.
            int idx = m_allTarget.Value.IndexOf(m_nextTarget.Value);
            if (!m_firstArrive.Value && idx >= 0 && idx <= 2)
            {
                Owner.SetVariableValue("m_firstArrive", true);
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
