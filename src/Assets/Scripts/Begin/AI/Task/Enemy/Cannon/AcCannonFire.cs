/*
 * Puts the Cannon on this object into its fire state and succeeds at once. The task only changes
 * the state and does not wait for a shot.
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
    public class AcCannonFire : Action
    {
        private global::Cannon m_Cannon;

        private SharedVector3 m_target;

        public override void OnAwake()
        {
            // Fetched once when the task wakes and reused on every update.
            m_Cannon = GetComponent<global::Cannon>();
        }

        public override TaskStatus OnUpdate()
        {
            m_Cannon.ChangeCannonState(GameDefine.CannonState.S_Fire);
            return TaskStatus.Success;
        }
    }
}
