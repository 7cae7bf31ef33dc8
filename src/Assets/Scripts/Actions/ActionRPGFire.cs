/*
 * Fires the RPG through the role controller. A normal end or a break destroys the RPG and restores
 * the current weapon; a break also sends RPG_GIVEUP.
 */
using UnityEngine;

public class ActionRPGFire : BaseAction
{
    public ActionRPGFire(Animator _animator)
    {
        m_animator = _animator;
        m_ActionType = GameDefine.RoleActionType.E_RPG_Fire;
    }
    public override void ActionHandle()
    {
        m_animator.SetInteger("State", (int)m_ActionType);
        m_RoleController.RPGFire();
    }
    
    public override void Update()
    {

    }
    public override void ActionEndHandle()
    {
        m_RoleController.DestoryRPG();
        m_RoleController.ChangeWeaponByCurID();
    }

    public override void ActionBreakHandle()
    {
        vp_GlobalEvent.Send(EventName.RPG_GIVEUP);
        m_RoleController.DestoryRPG();
        m_RoleController.ChangeWeaponByCurID();
    }
}
