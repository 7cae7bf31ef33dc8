/*
 * Avatar-skill action. Entering it sets animator State 102, broadcasts SkillAct and GUIDE_FINISH
 * with 52, shakes the camera, moves it to third person, shows the sniper cross and blocks firing.
 * End and break do nothing here, so this class never turns firing back on.
 */
using UnityEngine;

public class ActionCall : BaseAction {
	
	public ActionCall(Animator _animator)
	{
		this.m_animator = _animator;
		this.m_ActionType = GameDefine.RoleActionType.E_AvatarSkill;
	}

	public override void ActionHandle()
	{
		this.m_animator.SetInteger("State", (int)102);
		vp_GlobalEvent.Send ("SkillAct");

		vp_GlobalEvent<int>.Send ("GUIDE_FINISH",52);
		m_RoleController.AddShock ();
		m_RoleController.CameraMoveThird ();
		m_RoleController.ShowSniperAimCross ();
		m_RoleController.m_IsCanFire = false;//主角是否允许射击
	}
	
	/// <summary>
	/// 强制蹲下 EVENT
	/// </summary>
	private void ForceCrouch()
	{
		vp_GlobalEvent<GameDefine.ActionEvent, int>.Send (EventName.ACTIONEVENT, GameDefine.ActionEvent.Event_ForceCrouch, (int)m_RoleID);
	}
	
	public override void ActionEndHandle() {
		
	}
	
	public override void ActionBreakHandle() {
		
	}
}
