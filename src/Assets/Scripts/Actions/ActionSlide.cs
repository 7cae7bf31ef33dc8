/*
 * Plays a short slide on the State parameter, left when GetDir is negative and right otherwise,
 * and passes a 0.2-second recovery to ChangeStateRecover.
 */
using UnityEngine;

public class ActionSlide : BaseAction
{
    public ActionSlide(Animator _animator)
    {
        m_animator = _animator;
        m_ActionType = GameDefine.RoleActionType.E_Slide;
    }
    public override void OnStart()
    {
        m_Act = true;
        ActionHandle();
    }
    public override void ActionHandle()
    {
        if (GetDir() < 0)
        {
            ChangeStateRecover("State", GameDefine.RoleActionType.E_SlideLeft, false,0.2f);
        }
        else
        {
            ChangeStateRecover("State", GameDefine.RoleActionType.E_SlideRight, false, 0.2f);
        }
        // After 0.15 seconds the slide queues Crouch, so the crouch request goes out before the
        // 0.2-second recovery.
        TimerUtil.In(0.15f, SlideStateRecover);
    }
    public void SlideStateRecover()
    {
        vp_GlobalEvent<GameDefine.ActionEvent, int>.Send(EventName.ACTIONEVENT, GameDefine.ActionEvent.Event_Crouch, (int)m_RoleID);
    }
    
    public override void Update()
    {

    }
    
}
