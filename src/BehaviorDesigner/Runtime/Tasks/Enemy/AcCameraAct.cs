/*
 * Behavior tree action that, outside infinite mode, builds a camera from the configured action id
 * and starts playing it, then reports Success in the same tick without waiting for the action to
 * finish.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy/BossShooter")]
    public class AcCameraAct : Action
    {
        [SerializeField]
        public SharedInt m_ActionID;

        public override TaskStatus OnUpdate()
        {
            // In infinite mode the camera step is skipped but the task still succeeds, so the tree
            // moves on either way.
            if (GlobalData.CurModeType != EN_MODETYPE.E_Infinite)
            {
                CameraManager.GetInstance().CreateCamera(m_ActionID.Value);
                CameraManager.GetInstance().playCameraAction();
            }
            TaskStatus ret = TaskStatus.Success;
            return ret;
        }
    }
}
