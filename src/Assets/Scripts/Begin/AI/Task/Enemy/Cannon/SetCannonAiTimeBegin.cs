/*
 * Starts an AI timer stored in the tree's m_aiTime as an absolute deadline. When the stored value
 * is zero or below, it writes Time.time plus a delay and succeeds; otherwise it fails because a
 * timer is already set. Something else must set m_aiTime back to zero, as ResetCowBoyData does for
 * its tree, before a new timer can begin.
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
    public class SetCannonAiTimeBegin : Action
    {
        [SerializeField]
        public float m_aiTime;

        [SerializeField]
        private string m_lowtime;

        [SerializeField]
        private string m_uppertime;

        private global::Cannon m_cannon;

        public override void OnAwake()
        {
            m_cannon = GetComponent<global::Cannon>();
        }

        public override TaskStatus OnUpdate()
        {
            TaskStatus ret;
            SharedFloat m_aiTimer = Owner.GetVariable("m_aiTime") as SharedFloat;
            // A deadline that has already passed still blocks a restart, because only values of
            // zero or below let a new timer start.
            if (m_aiTimer.Value <= 0)
            {
                if (m_lowtime != null && !m_lowtime.Equals(string.Empty))
                {
                    float bianli = m_cannon.getValueByName(m_uppertime);
                    Owner.SetVariableValue("m_aiTime", Time.time + bianli);
                }
                else
                {
                    // Example: an m_aiTime of 2 at Time.time 10 stores 12.
                    float param = m_aiTime;
                    Owner.SetVariableValue("m_aiTime", Time.time + param);
                }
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
