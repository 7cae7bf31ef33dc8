/*
 * Grenade-aim action. Entering plays the aim animation, switches to third person, starts grenade
 * aiming and turns assist aim off, saving its previous value.
 */
using UnityEngine;

public class ActionGrendeAim : BaseAction {

	/// <summary>
	/// Assist aim is switched back on at end or break only if it was on before.
	/// </summary>
	bool assistAim;
	public ActionGrendeAim(Animator _animator)
	{
		this.m_animator = _animator;
		this.m_ActionType = GameDefine.RoleActionType.E_GrenadesAim;
	}

	//技能瞄准状态
	public override void ActionHandle()
	{
		this.m_animator.SetInteger("State", (int)this.m_ActionType);
		m_RoleController.CameraMoveThird ();
		m_RoleController.GrenadeAim();

		assistAim = PlayerDataManager.GetInstance ().IsAssistAim;
		PlayerDataManager.GetInstance ().SetIsAssistAim (false);
	}
	
	public override void Update(){
		
	}

	public override void ActionEndHandle() {
		if (assistAim) {
			PlayerDataManager.GetInstance ().SetIsAssistAim (true);
		}
	}
  
	/// <summary>
	/// Breaking cancels the throw: the grenades are destroyed, the current weapon is equipped again
	/// and GRENADE_GIVEUP is sent.
	/// </summary>
	public override void ActionBreakHandle() {
		m_RoleController.DestoryGrenades ();
		m_RoleController.ChangeWeaponByCurID ();
		vp_GlobalEvent.Send (EventName.GRENADE_GIVEUP);

		if (assistAim) {
			PlayerDataManager.GetInstance ().SetIsAssistAim (true);
		}
	}
	
}
