/*
 * Crouch action. Entering plays the turn-right-crouch animation when GetDir is negative and plain
 * crouch otherwise, moves the camera to third person and blocks firing. Ending or breaking the
 * action turns firing back on after 0.2 s through TimerUtil.
 */
using UnityEngine;

public class ActionCrouch : BaseAction {
	
	public ActionCrouch(Animator _animator)
	{
		this.m_animator = _animator;
		this.m_ActionType = GameDefine.RoleActionType.E_Crouch;
	}
	
	public override void ActionHandle()
	{
        if (GetDir() < 0)
        {
            m_animator.SetInteger("State", (int)GameDefine.RoleActionType.E_TurnRightCrouch);
        }
        else
        {
            m_animator.SetInteger("State", (int)m_ActionType);
        }
		m_RoleController.CameraMoveThird ();
		m_RoleController.ShowSniperAimCross ();
		m_RoleController.m_IsCanFire = false;
        vp_GlobalEvent.Send(EventName.UICROUCH);
        
	}

	public override void Update(){
	}


	public override void ActionEndHandle() {
		TimerUtil.In (0.2f, FireRecover);
	}
	
	public override void ActionBreakHandle() {
		TimerUtil.In (0.2f, FireRecover);
	}
	
	private void FireRecover()
	{
		m_RoleController.m_IsCanFire = true;
	}
}
