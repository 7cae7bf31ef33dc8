/*
 * Behavior tree action that asks CameraManager to play the camera animation named by m_Clipname on
 * the transform in m_CameraTra. It succeeds in the same tick without waiting for the clip to end.
 */
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    /// <summary>
    /// boss的镜头控制
    /// </summary>
    [TaskCategory("Enemy/Common")]
    public class AcPlayCameraAction : Action
    {
        /// <summary>
        /// 镜头的名字name
        /// </summary>
        [SerializeField]
        private SharedString m_Clipname;
        [SerializeField]
        private SharedTransform m_CameraTra;


        public AcPlayCameraAction()
        {

        }

        public override void OnAwake()
        {

        }

        public override TaskStatus OnUpdate()
        {
            // Unlike AcCameraAct, this call is made in every game mode, including infinite mode.
            CameraManager.GetInstance().PlayCamAnimation(m_Clipname.Value, m_CameraTra.Value);
            TaskStatus ret = TaskStatus.Success;
            return ret;
        }
    }
}
