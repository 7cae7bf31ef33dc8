/*
 * Upper-body action of type E_UpEnable. Starting it sets UpState with a 0.2-second recovery and
 * runs ActionHandle. While active, it records events passed to EventUpReceve for its role and
 * ignores EventReceve.
 */
using UnityEngine;

public class ActionUpEmpty : BaseAction
{
    public ActionUpEmpty(Animator _animator)
    {
        m_animator = _animator;
        m_ActionType = GameDefine.RoleActionType.E_UpEnable;
    }
    public override void OnStart()
    {
        m_Act = true;
        ChangeStateRecover("UpState", m_ActionType, false, 0.2f);
        ActionHandle();
    }
    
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

    }
}
