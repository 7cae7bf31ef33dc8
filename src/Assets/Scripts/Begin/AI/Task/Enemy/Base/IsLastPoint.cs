/*
 * Condition that succeeds when the enemy's next waypoint equals its final one. A path-following
 * tree can use it to detect that the enemy has been sent to the last point.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;
using Time = UnityEngine.Time;
using TaskStatus = BehaviorDesigner.Runtime.Tasks.TaskStatus;
using Tasks = BehaviorDesigner.Runtime.Tasks;
using LogSystem;
using UnityEngine.AI;
using BehaviorDesigner.Runtime.Tasks.Enemy;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{

    [TaskCategory("Enemy")]
    public class IsLastPoint : Conditional
    {
        private SharedVector3 m_nextTarget;
        private SharedVector3 m_lastTarget;

        public override void OnAwake()
        {

        }

        public override TaskStatus OnUpdate()
        {
            // Both shared variables are looked up on every update rather than cached, so values
            // written by SetNextPoint or PointInit are seen at once.
            m_nextTarget = Owner.GetVariable("m_nextTarget") as SharedVector3;
            m_lastTarget = Owner.GetVariable("m_lastTarget") as SharedVector3;
            // Unity's Vector3 equality is approximate, so tiny float differences still count as
            // the same point.
            if (m_nextTarget.Value == m_lastTarget.Value)
            {
                return TaskStatus.Success;
            }
            else
            {
                return TaskStatus.Failure;
            }
        }
    }
}
