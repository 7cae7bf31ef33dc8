/*
 * Switches the Cannon on this object to whichever CannonState is chosen in the inspector, then
 * succeeds immediately. AcCannonAim and AcCannonFire do the same with a fixed state.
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
    public class AcCannonAct : Action
    {
        private global::Cannon m_Cannon;

        private SharedVector3 m_target;

        private TaskStatus ret;

        [SerializeField]
        public global::GameDefine.CannonState m_actType;

        public override void OnAwake()
        {
            m_Cannon = GetComponent<global::Cannon>();
        }

        public override TaskStatus OnUpdate()
        {
            m_Cannon.ChangeCannonState(m_actType);
            return TaskStatus.Success;
        }
    }
}
