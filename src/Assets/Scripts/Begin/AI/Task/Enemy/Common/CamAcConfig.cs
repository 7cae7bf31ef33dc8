/*
 * Publishes the scene's BossPos and CameraPos transforms into the task's shared transform
 * variables so that later tasks can read them. Both objects are found by name once at wake-up, and
 * a missing object is only logged as a warning.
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
    [TaskCategory("Enemy/Common")]
    public class CamAcConfig : Action
    {
        [SerializeField]
        private SharedTransform m_BossTra;

        [SerializeField]
        private SharedTransform m_CameraTra;

        private GameObject m_Boss;

        private GameObject m_Camera;

        public override void OnAwake()
        {
            m_Boss = GameObject.Find("BossPos");
            if (m_Boss == null)
            {
                LogSystem.Logger.LogWarning("BossPos is null !");
            }
            m_Camera = GameObject.Find("CameraPos");
            if (m_Camera == null)
            {
                LogSystem.Logger.LogWarning("CameraPos is null !");
            }
        }

        public override TaskStatus OnUpdate()
        {
            // A missing object leaves its shared variable unchanged. The task still succeeds, and
            // readers see whatever value the variable held before.
            if (m_Boss)
            {
                m_BossTra.SetValue(m_Boss.transform);
            }
            if (m_Camera)
            {
                m_CameraTra.SetValue(m_Camera.transform);
            }
            return TaskStatus.Success;
        }
    }
}
