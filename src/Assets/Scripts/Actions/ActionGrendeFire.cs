/*
 * Plays the grenade throw on the animator's State parameter and asks the role controller to throw.
 * Ending or breaking the action switches back to the current weapon.
 */
using UnityEngine;

public class ActionGrendeFire : BaseAction
{
    public ActionGrendeFire(Animator _animator)
    {
        m_animator = _animator;
        m_ActionType = GameDefine.RoleActionType.E_GrenadesFire;
    }
    public override void ActionHandle()
    {
        m_animator.SetInteger("State", (int)m_ActionType);
        m_RoleController.GrenadeFire();
        // Stays false until ActionManager.GrenadeThrowOut sets it, so a C_Allow rule cannot end
        // the throw before the grenade leaves the hand.
        m_IsCanChange = false;
    }

    public override void Update()
    {
    }
    public override void ActionEndHandle()
    {
        m_RoleController.ChangeWeaponByCurID();
        m_IsCanChange = false;
    }

    public override void ActionBreakHandle()
    {
        // False here means the throw-out event has not fired yet, so the grenade is still held and
        // is destroyed.
        if (m_IsCanChange == false)
        {
            m_RoleController.DestoryGrenades();
        }
        vp_GlobalEvent.Send(EventName.GRENADE_GIVEUP);
        m_RoleController.ChangeWeaponByCurID();
        m_IsCanChange = false;
    }
}
