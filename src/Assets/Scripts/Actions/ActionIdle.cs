/*
 * Puts the animator in the idle State, calls CameraMoveFirst with 0 and shows the sniper aim
 * cross.
 */
using UnityEngine;

public class ActionIdle : BaseAction
{
    public ActionIdle(Animator _animator)
    {
        m_animator = _animator;
        m_ActionType =GameDefine.RoleActionType.E_Idle;
    }
    public override void ActionHandle()
    {
        m_animator.SetInteger("State", (int)m_ActionType);
        m_RoleController.CameraMoveFirst(0);
        m_RoleController.ShowSniperAimCross();
    }
    public override void Update()
    {
    }
}
