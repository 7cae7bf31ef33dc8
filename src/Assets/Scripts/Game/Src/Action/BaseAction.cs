/*
 * Base for a role's actions, driven by global events rather than direct calls. The constructor
 * subscribes each instance to four events, and OnDestory removes those subscriptions. ACTIONBYID
 * with this role ID and action type starts the action: OnStart marks it active and runs
 * ActionHandle. While active, ACTIONEVENT records the latest event ID. OnEnd clears both and calls
 * the end or break hook, depending on the end type.
 */
using CodeStage.AntiCheat.ObscuredTypes;

public class BaseAction
{
	public UnityEngine.Animator m_animator;

	public GameDefine.RoleActionType m_ActionType;

	public GameDefine.ActionEvent m_EventID;

	/// <summary>
	/// Starts at 0, and incoming events are compared against it after conversion to int.
	/// </summary>
	public ObscuredInt m_RoleID;

	public bool m_Act;

	public RoleController m_RoleController;

	/// <summary>
	/// Declared here with a default of true.
	/// </summary>
	public bool m_IsCanChange = true;

	public BaseAction()
	{
		this.m_RoleID = 0;
		this.m_Act = false;
		this.m_EventID = GameDefine.ActionEvent.Event_Empty;
		vp_GlobalEvent<GameDefine.RoleActionType, int>.Register(EventName.ACTIONBYID, new vp_GlobalCallback<GameDefine.RoleActionType, int>(this.EventActionReceve));
		vp_GlobalEvent<GameDefine.RoleActionType, int>.Register(EventName.UPACTIONBYID, new vp_GlobalCallback<GameDefine.RoleActionType, int>(this.EventUpActionReceve));
		vp_GlobalEvent<GameDefine.ActionEvent, int>.Register(EventName.ACTIONEVENT, new vp_GlobalCallback<GameDefine.ActionEvent, int>(this.EventReceve));
		vp_GlobalEvent<GameDefine.ActionEvent, int>.Register(EventName.UPACTIONEVENT, new vp_GlobalCallback<GameDefine.ActionEvent, int>(this.EventUpReceve));
	}

	public virtual void OnStart()
	{
		this.m_Act = true;
		this.ActionHandle();
	}

	public virtual void ActionHandle()
	{
	}

	public virtual void ActionEndHandle()
	{
	}

	public virtual void ActionBreakHandle()
	{
	}

	public virtual void Update()
	{
	}

	/// <summary>
	/// End types other than T_End and T_Break reset the state without calling either hook.
	/// </summary>
	public virtual void OnEnd(GameDefine.ActionEndType _type = GameDefine.ActionEndType.T_End)
	{
		this.m_Act = false;
		this.m_EventID = GameDefine.ActionEvent.Event_Empty;
		if (_type == GameDefine.ActionEndType.T_End)
		{
			this.ActionEndHandle();
		}
		else if (_type == GameDefine.ActionEndType.T_Break)
		{
			this.ActionBreakHandle();
		}
	}

	/// <summary>
	/// Empty hook for UPACTIONBYID; derived actions override it.
	/// </summary>
	public virtual void EventUpActionReceve(GameDefine.RoleActionType _actionID, int _roleID)
	{
	}

	public virtual void EventActionReceve(GameDefine.RoleActionType _actionID, int _roleID)
	{
		if (_roleID == (int)this.m_RoleID && this.m_ActionType == _actionID)
		{
			this.OnStart();
		}
	}

	public virtual void EventUpReceve(GameDefine.ActionEvent _eventID, int _roleID)
	{
	}

	/// <summary>
	/// Events are ignored while the action is inactive, and only the most recent one is kept.
	/// </summary>
	public virtual void EventReceve(GameDefine.ActionEvent _eventID, int _roleID)
	{
		if (_roleID == (int)this.m_RoleID && this.m_Act)
		{
			this.m_EventID = _eventID;
		}
	}

	public void OnDestory()
	{
		vp_GlobalEvent<GameDefine.RoleActionType, int>.Unregister(EventName.ACTIONBYID, new vp_GlobalCallback<GameDefine.RoleActionType, int>(this.EventActionReceve));
		vp_GlobalEvent<GameDefine.RoleActionType, int>.Unregister(EventName.UPACTIONBYID, new vp_GlobalCallback<GameDefine.RoleActionType, int>(this.EventUpActionReceve));
		vp_GlobalEvent<GameDefine.ActionEvent, int>.Unregister(EventName.ACTIONEVENT, new vp_GlobalCallback<GameDefine.ActionEvent, int>(this.EventReceve));
		vp_GlobalEvent<GameDefine.ActionEvent, int>.Unregister(EventName.UPACTIONEVENT, new vp_GlobalCallback<GameDefine.ActionEvent, int>(this.EventUpReceve));
	}

	/// <summary>
	/// With _isRecover set, StateRecover is called _delay seconds later (0.2 by default) with the
	/// parameter name. The base StateRecover does nothing, so derived actions decide how to restore
	/// it.
	/// </summary>
	public void ChangeStateRecover(string _name, GameDefine.RoleActionType _state, bool _isRecover = false, float _delay = 0.2f)
	{
		if (_isRecover)
		{
			this.m_animator.SetInteger(_name, (int)_state);
			TimerUtil.In(_delay, new TimerUtil.ArgCallback(this.StateRecover), _name);
		}
		else
		{
			this.m_animator.SetInteger(_name, (int)_state);
		}
	}

	public virtual void StateRecover(object _value)
	{
	}

	/// <summary>
	/// Maps each listed action type to its slot in G_ActionArray, for example E_Reload to 19. Any
	/// unlisted type falls back to slot 0, the same as E_Fire.
	/// </summary>
	public string GetActionString(GameDefine.RoleActionType _type)
	{
		int num = 0;
		switch (_type)
		{
		case GameDefine.RoleActionType.E_Fire:
			num = 0;
			break;
		case GameDefine.RoleActionType.E_Idle:
			num = 1;
			break;
		case GameDefine.RoleActionType.E_Run:
			num = 2;
			break;
		case GameDefine.RoleActionType.E_RunRight:
			num = 3;
			break;
		case GameDefine.RoleActionType.E_RunLeft:
			num = 4;
			break;
		case GameDefine.RoleActionType.E_Slide:
			num = 5;
			break;
		case GameDefine.RoleActionType.E_SlideLeft:
			num = 6;
			break;
		case GameDefine.RoleActionType.E_SlideRight:
			num = 7;
			break;
		case GameDefine.RoleActionType.E_Crouch:
			num = 8;
			break;
		case GameDefine.RoleActionType.E_CrouchLeft:
			num = 9;
			break;
		case GameDefine.RoleActionType.E_CrouchRight:
			num = 10;
			break;
		case GameDefine.RoleActionType.E_GrenadesAim:
			num = 11;
			break;
		case GameDefine.RoleActionType.E_GrenadesFire:
			num = 12;
			break;
		case GameDefine.RoleActionType.E_RPG_Aim:
			num = 13;
			break;
		case GameDefine.RoleActionType.E_RPG_Fire:
			num = 14;
			break;
		case GameDefine.RoleActionType.E_Vectory:
			num = 15;
			break;
		case GameDefine.RoleActionType.E_Dead:
			num = 16;
			break;
		case GameDefine.RoleActionType.E_UpIdle:
			num = 17;
			break;
		case GameDefine.RoleActionType.E_SwapWeapon:
			num = 18;
			break;
		case GameDefine.RoleActionType.E_Reload:
			num = 19;
			break;
		}
		return GameDefine.G_ActionArray[num];
	}

	/// <summary>
	/// Only a negative "Dir" value gives -1; zero counts as 1.
	/// </summary>
	public float GetDir()
	{
		if (this.m_animator.GetFloat("Dir") < 0f)
		{
			return -1f;
		}
		return 1f;
	}
}
