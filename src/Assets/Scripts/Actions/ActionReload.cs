/*
 * Drives the upper-body reload through the UpState parameter. ActionHandle asks the controller to
 * reload, picks the left or right clip from GetDir and passes a recovery time to
 * ChangeStateRecover. The StateRecover override then returns the upper body to idle and resets the
 * controller's reload timer. A five-second countdown in Update sends the same idle event if the
 * action stays active too long.
 */
using UnityEngine;

public class ActionReload : BaseAction
{
    float m_ReloadCount;
    float m_timeCount;
    AnimatorStateInfo m_aniInfo;
	/// <summary>
	/// Lets UIADDBULLET go out once per reload. It is set back to true when the reload recovers,
	/// ends or breaks.
	/// </summary>
	bool m_IsActUI = true;
    float m_RecoverTime = 1;
    public ActionReload(Animator _animator)
    {
        m_animator = _animator;
        m_ActionType = GameDefine.RoleActionType.E_Reload;
        m_timeCount = 5f;
        m_ReloadCount = -1f;
    }
    public override void OnStart()
    {	
        m_Act = true;
        ActionHandle();
    }
    public override void ActionHandle()
    {
        m_ReloadCount = m_RoleController.Reload();
        
        // For example, a controller result of 3 gives a 2-second recovery, while 0 or any negative
        // result gives 1 second.
        if (m_ReloadCount > 0)
        {
            m_RecoverTime = 2f;
        }
        else
        {
            m_RecoverTime = 1f;
        }

        if (GetDir() < 0)
        {
            ChangeStateRecover("UpState", GameDefine.RoleActionType.E_ReloadRight, true, m_RecoverTime);
        }
        else
        {
            ChangeStateRecover("UpState", GameDefine.RoleActionType.E_ReloadLeft, true, m_RecoverTime);
        }
        m_timeCount = 5f;
        if (m_IsActUI == true)
        {
            vp_GlobalEvent<int>.Send(EventName.UIADDBULLET,m_RoleController.m_ReloadType);
            m_IsActUI = false;
        }
    }

    public override void StateRecover(object _value)
    {
       
            CheckReload();
    }
    /// <summary>
    /// Records events passed here only while the reload is active and only for this role.
    /// </summary>
    public override void EventUpReceve(GameDefine.ActionEvent _eventID, int _roleID)
    {
        if (_roleID == (int)m_RoleID && m_Act == true)
        {
            m_EventID = _eventID;
        }
    }

    public override void EventReceve(GameDefine.ActionEvent _eventID, int _roleID)
    {
    }
    public override void Update()
    {

        if (m_Act == true)
        {
            m_timeCount -= Time.deltaTime;
            // Once the countdown passes zero, the idle event is sent every frame until the action
            // is no longer active.
            if (m_timeCount < 0)
            {
                vp_GlobalEvent<GameDefine.ActionEvent, int>.Send(EventName.UPACTIONEVENT, GameDefine.ActionEvent.Event_UpIdle, (int)m_RoleID);
            }
        }
        m_aniInfo = m_animator.GetCurrentAnimatorStateInfo(1);
        if (m_aniInfo.IsName("ReloadRight") || m_aniInfo.IsName("ReloadLeft"))
        {
            if (m_animator.GetInteger("UpState") != (int)GameDefine.RoleActionType.E_ReloadRight && m_animator.GetInteger("UpState") != (int)GameDefine.RoleActionType.E_ReloadLeft)
            {
            }
        }
    }
    public void CheckReload()//检查
    {
        vp_GlobalEvent<GameDefine.ActionEvent, int>.Send(EventName.UPACTIONEVENT, GameDefine.ActionEvent.Event_UpIdle, (int)m_RoleID);
        m_RoleController.ReloadTimeReset();
        m_IsActUI = true;
    }
    public override void ActionEndHandle()
    {
        vp_GlobalEvent<GameDefine.ActionEvent, int>.Send(EventName.UPACTIONEVENT, GameDefine.ActionEvent.Event_UpIdle, (int)m_RoleID);
        TimerUtil.CancelAll("StateRecover");
        // Clears the reload count and re-arms the bullet UI for the next reload.
        m_ReloadCount=0;
        m_IsActUI = true;
    }

    public override void ActionBreakHandle()
    {
       
        vp_GlobalEvent<GameDefine.ActionEvent, int>.Send(EventName.UPACTIONEVENT, GameDefine.ActionEvent.Event_UpIdle, (int)m_RoleID);
        TimerUtil.CancelAll("StateRecover");
        m_ReloadCount = 0;
        m_IsActUI = true;
    }
}
