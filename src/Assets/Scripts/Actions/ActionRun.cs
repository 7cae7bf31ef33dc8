/*
 * Starts running. The controller moves right when m_DirMove is positive and left otherwise,
 * including zero. The animation and UI side follow GetDir, where a negative value means left. It
 * then sends AGENTMOVE, calls CameraMoveThird and calls RunByDirection.
 */
using UnityEngine;

public class ActionRun : BaseAction
{
    public ActionRun(Animator _animator)
    {
        m_animator = _animator;
        m_ActionType = GameDefine.RoleActionType.E_Run;
    }
    public override void ActionHandle()
    {
        if (m_RoleController.m_DirMove > 0)
        {
            m_RoleController.RightMoveAct();
        }
        else
        {
            m_RoleController.LeftMoveAct();
        }
        if (GetDir() < 0)
        {
            m_animator.SetInteger("State", (int)GameDefine.RoleActionType.E_RunLeft);

            vp_GlobalEvent.Send(EventName.UILEFTMOVE);
        }
        else
        {
            vp_GlobalEvent.Send(EventName.UIRIGHTMOVE);
            m_animator.SetInteger("State", (int)GameDefine.RoleActionType.E_RunRight);
        }
		vp_GlobalEvent.Send(EventName.AGENTMOVE);
        m_RoleController.CameraMoveThird();
        m_RoleController.RunByDirection();
    }
    
    public override void Update()
    {

    }
}
