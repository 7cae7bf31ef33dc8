/*
 * Swaps weapons on the upper-body UpState parameter. OnStart sets UpState with a 0.2-second
 * recovery, then asks the controller to swap and updates the weapon UI. The recovery callback
 * returns the upper body to idle. A normal end calls SwapWeaponEnd, while a break does nothing.
 */
using UnityEngine;

public class ActionSwap : BaseAction
{
    public ActionSwap(Animator _animator)
    {
        m_animator = _animator;
        m_ActionType = GameDefine.RoleActionType.E_SwapWeapon;
    }
    public override void OnStart()
    {
        m_Act = true;
        ChangeStateRecover("UpState", m_ActionType, true, 0.2f);
        ActionHandle();
    }
    public override void ActionHandle()
    {
        m_RoleController.SwapWeapon();
        vp_GlobalEvent.Send(EventName.UICHANGEWEAPON);
    }
    public override void StateRecover(object _value)
    {
        vp_GlobalEvent<GameDefine.ActionEvent, int>.Send(EventName.UPACTIONEVENT, GameDefine.ActionEvent.Event_UpIdle, (int)m_RoleID);
    }

    public override void EventUpReceve(GameDefine.ActionEvent _eventID, int _roleID)
    {
        if (_roleID == (int)m_RoleID && m_Act == true)
        {
            m_EventID = _eventID;
        }
    }

    /// <summary>
    /// Events passed through EventReceve are ignored; only those passed to EventUpReceve while
    /// active are recorded.
    /// </summary>
    public override void EventReceve(GameDefine.ActionEvent _eventID, int _roleID)
    {
    }
    public override void Update()
    {

    }
    public override void ActionEndHandle()
    {
        m_RoleController.SwapWeaponEnd();
    }

    public override void ActionBreakHandle()
    {
    }
}
