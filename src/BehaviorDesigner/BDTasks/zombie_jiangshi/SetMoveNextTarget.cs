/*
 * Chooses a random standing point near the current target cover. It indexes the shared
 * m_allBlindageTarget list by the cover index times the per-cover count plus a random offset, and
 * writes that point to m_nextTarget.
 */
using System;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;


namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy/zombie")]
    public class SetMoveNextTarget : Action
    {

        SharedVec3List m_allBlindageTarget;
        Vector3 m_nextTarget;
        SharedInt m_nextTargetIndex;
        SharedInt m_blindCount = 0;

        public override void OnAwake()
        {
            m_allBlindageTarget = Owner.GetVariable("m_allBlindageTarget") as SharedVec3List;
            m_nextTargetIndex = Owner.GetVariable("m_nextTargetIndex") as SharedInt;
            m_blindCount = Owner.GetVariable("m_blindCount") as SharedInt;
        }

        public override TaskStatus OnUpdate()
        {
            GetNextTarget();

            return TaskStatus.Success;
        }
        private void GetNextTarget()
        {
            int m_rantarget = UnityEngine.Random.Range(0, m_blindCount.Value);
            // Example: cover index 2, a count of 10 and a random value of 7 give entry 27. The
            // list must already hold that cover's points from SetAiBlindageAllTarget, or the
            // lookup throws.
            int index = m_nextTargetIndex.Value * m_blindCount.Value + m_rantarget;


            m_nextTarget = m_allBlindageTarget.Value[index];
            Owner.SetVariableValue("m_nextTarget", m_nextTarget);

        }
    }
}
