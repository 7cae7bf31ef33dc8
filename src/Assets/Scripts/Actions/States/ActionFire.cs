/*
 * Fire action: each entry sets the fire animation state and has the role controller shoot once,
 * while update, end and break do nothing.
 */
using UnityEngine;

public class ActionFire : BaseAction {
	
	public ActionFire(Animator _animator)
	{
		this.m_animator = _animator;
		this.m_ActionType = GameDefine.RoleActionType.E_Fire;
	}

	public override void ActionHandle()
	{
		this.m_animator.SetInteger("State", (int)m_ActionType);
        
        m_RoleController.Shoot();
	}
	
	public override void Update(){
	}
	
	public override void ActionEndHandle() {
	}
	
	public override void ActionBreakHandle() {
	}
	
}
