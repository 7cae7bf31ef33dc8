/*
 * Gives player control back or takes it away during a boss sequence. The FPS camera controller and
 * the joystick object are switched to m_enable only when their state differs. A give-up-fire event
 * is sent in both cases, and the boss UI is shown or hidden to match. Always succeeds.
 */
namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    using BehaviorDesigner.Runtime;
    using BehaviorDesigner.Runtime.Tasks;
    using UnityEngine;

    [TaskCategory("Enemy/KingShield")]
    class SetCamEnable : Action
    {
        [SerializeField]
        bool m_enable;

        public override TaskStatus OnUpdate()
        {
            FPSCameraController m_FPSCameraController = EnemyBornManager.Instance.CamCtl;
            GameObject joy = EnemyBornManager.Instance.Joy;
            if (m_enable)
            {
                if (!m_FPSCameraController.enabled)
                {
                    m_FPSCameraController.enabled = true;
                }
                if (!joy.activeSelf)
                {
                    joy.SetActive(true);
                }
            }
            else
            {
                if (m_FPSCameraController.enabled)
                {
                    m_FPSCameraController.enabled = false;
                }
                if (joy.activeSelf)
                {
                    joy.SetActive(false);
                }
            }
            // Sent on both branches, so firing stops whether control is being enabled or disabled.
            vp_GlobalEvent.Send(EventName.GIVEUPFIRE);
            BattleUIManager.Instance.BossUIMgr.transform.gameObject.SetActive(m_enable);
            return TaskStatus.Success;
        }
    }
}
