/*
 * Death action: entering plays the dead animation and runs the controller's death handling, and
 * ending it revives the role through Resurgence.
 */
using UnityEngine;

public class ActionDead : BaseAction {
	
	public ActionDead(Animator _animator)
	{
		this.m_animator = _animator;
		this.m_ActionType = GameDefine.RoleActionType.E_Dead;
	}
	
	public override void ActionHandle()
	{
		this.m_animator.SetInteger("State", (int)this.m_ActionType);
        m_RoleController.DeadHandle();

	}

	public override void Update(){

	}
	
	public override void ActionEndHandle() {
		m_RoleController.Resurgence();
	}
}
