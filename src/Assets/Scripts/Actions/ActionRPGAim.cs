/*
 * Raises the RPG for aiming: sets the animator State, calls RPGAim, calls CameraMoveFirst with 1
 * and turns sniper aim off. The assist-aim setting is saved and switched off while aiming. The end
 * and break paths switch it back on only if it was on before.
 */
using UnityEngine;

public class ActionRPGAim : BaseAction
{
    bool assistAim;
    public ActionRPGAim(Animator _animator)
    {
        m_animator = _animator;
        m_ActionType = GameDefine.RoleActionType.E_RPG_Aim;
    }
    public override void ActionHandle()
    {
        m_animator.SetInteger("State", (int)m_ActionType);
        // Stays locked until ActionManager.AniEventRPGAimEnd, so a C_Allow row cannot end the aim
        // early.
        m_IsCanChange = false;
        m_RoleController.RPGAim();
        m_RoleController.CameraMoveFirst(1);
        vp_GlobalEvent<bool>.Send(EventName.SNIPERAIM, false);
        assistAim = PlayerDataManager.GetInstance().IsAssistAim;
        PlayerDataManager.GetInstance().SetIsAssistAim(false);
    }
    
    public override void Update()
    {

    }
    public override void ActionEndHandle()
    {
        if (assistAim==true)
        {
            PlayerDataManager.GetInstance().SetIsAssistAim(true);
        }
    }

    public override void ActionBreakHandle()
    {
        vp_GlobalEvent.Send(EventName.RPG_GIVEUP);
        m_RoleController.DestoryRPG();
        m_RoleController.ChangeWeaponByCurID();
        m_IsCanChange = false;
        if (assistAim == true)
        {
            PlayerDataManager.GetInstance().SetIsAssistAim(true);
        }
    }
}
