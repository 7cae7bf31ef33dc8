/*
 * Conditional task that gates the tree on the camera action. Outside infinite mode it succeeds
 * once CameraManager reports the action over and fails until then. In infinite mode it always
 * succeeds, matching AcCameraAct, which plays nothing in that mode.
 */
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy/BossShooter")]
    class IsCamMoveDone : Conditional
    {
        public IsCamMoveDone()
        {
        }

        public override TaskStatus OnUpdate()
        {
            if (GlobalData.CurModeType != EN_MODETYPE.E_Infinite)
            {
                bool camMoveDone = CameraManager.GetInstance().GetActionIsOver();
                if (camMoveDone)
                    return TaskStatus.Success;
                return TaskStatus.Failure;
            }
            return TaskStatus.Success;
        }
    }
}
