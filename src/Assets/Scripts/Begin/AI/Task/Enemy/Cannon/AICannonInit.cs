/*
 * Gate that succeeds once the Cannon on this object reports Loaded and fails otherwise. Unlike
 * PointInit, it returns Failure rather than Running while loading, so the tree has to retry it.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime.Tasks.Enemy;
using UnityEngine;
using Time = UnityEngine.Time;
using TaskStatus = BehaviorDesigner.Runtime.Tasks.TaskStatus;
using Tasks = BehaviorDesigner.Runtime.Tasks;
using LogSystem;
using UnityEngine.AI;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy/Cannon")]
    public class AICannonInit : Action
    {
        [SerializeField]
        public bool m_IsShowGun;

        private global::Cannon m_cannon;

        public override void OnAwake()
        {
            // The Cannon is fetched once at wake-up and reused afterwards.
            m_cannon = GetComponent<global::Cannon>();
        }

        public override TaskStatus OnUpdate()
        {
            TaskStatus ret = TaskStatus.Failure;
            if (m_cannon.Loaded)
            {
                ret = TaskStatus.Success;
            }
            return ret;
        }
    }
}
