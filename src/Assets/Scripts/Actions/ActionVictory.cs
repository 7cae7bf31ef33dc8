/*
 * Plays the victory State, calls CameraMoveThird and restores the current weapon through
 * ChangeWeaponByCurID.
 */
using UnityEngine;

public class ActionVictory : BaseAction
{
    public ActionVictory(Animator _animator)
    {
        m_animator = _animator;
        m_ActionType = GameDefine.RoleActionType.E_Vectory;
    }
    public override void ActionHandle()
    {
        m_animator.SetInteger("State", (int)m_ActionType);
        m_RoleController.CameraMoveThird();
        m_RoleController.ChangeWeaponByCurID();
    }
    
    public override void Update()
    {

    }
}
