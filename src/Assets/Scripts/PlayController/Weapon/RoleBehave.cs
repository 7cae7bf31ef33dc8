/*
 * Base behaviour for a role's animations: it turns action requests into GameDefine.RoleActionType
 * integers on the Animator parameters "State" and "UpState". Awake caches the transform, finds
 * PlayerData when none was assigned, and calls the virtual RegisterAll. OnDestroy calls
 * UnregisterAll, and Start fetches the Animator. Update calls the virtual Controll, whose base
 * version maps keyboard keys to actions and flags. Swap and reload write "UpState" and reset it to
 * 0 after about 0.15 s; every other parameter action writes "State" and leaves it set.
 */
using UnityEngine;
using System.Collections;

public class RoleBehave : MonoBehaviour {
    /// <summary>
    /// Filled from this GameObject in Awake only when left unassigned.
    /// </summary>
    public PlayerData RoleData;
    public Transform m_transform;
    public Vector3 m_targetPosition;
    /// <summary>
    /// Negative values pick the Left variants of run, slide and crouch; zero or positive values
    /// pick Right.
    /// </summary>
    protected float runDir ;
    protected string Behave_state = "State";
    protected string behave_Upstate = "UpState";
    protected Animator m_animator;
    public bool m_IsChangeCover;
    public int m_RoleID;
    public bool m_IsDead;
    public bool m_IsShoot;
    public bool m_IsArrived;
    public AnimationClip newClip;

    public virtual void RegisterAll ()
	{
	}

	public virtual void UnregisterAll ()
	{
	}

	/// <summary>
	/// RoleData is resolved before RegisterAll so that subclass overrides can use it.
	/// </summary>
	void Awake()
	{
		m_transform = transform;
		if(RoleData == null)
		{
			RoleData = m_transform.GetComponent<PlayerData>();
		}

		RegisterAll();
	}

	void OnDestroy()
	{
		UnregisterAll();
	}
	// Use this for initialization
    void Start()
    {
        m_animator = GetComponent<Animator>();
		// Animator layer 1 runs at full weight; RoleReload sets it again before reloading.
		m_animator.SetLayerWeight(1, 1.0f);
	}

	// Update is called once per frame
	void Update () 
	{
        Controll();
	}

	/// <summary>
	/// Needs Start to have run, since m_animator is fetched there.
	/// </summary>
	public int GetRoleState()
	{
		return m_animator.GetInteger(Behave_state);
	}

    public float GetTargetDis()
    {
        return (Vector3.Distance(m_targetPosition, m_transform.position));
    }

    public bool GetIsShoot()
    {
        return m_IsShoot;
    }

    public bool GetIsArrived()
    {
        return m_IsArrived;
    }

    public bool GetIsDead()
    {
        return m_IsDead;
    }
    /// <summary>
    /// Both the grenade-throw ending and the RPG-fire ending broadcast a crouch action tagged with
    /// m_RoleID, so listeners can tell which role finished.
    /// </summary>
    void AniGrenadeFireEnd()
    {
        // 完成手雷动画
        vp_GlobalEvent<GameDefine.ActionEvent, int>.Send(EventName.ACTIONEVENT, GameDefine.ActionEvent.Event_Crouch, m_RoleID);
    }

    void AniEventAimBegin()
    {
    }

    void AniEventFireBegin()
    {
        // 完成开枪动画
    }

    void AniGrenadeAimEnd()
    {
        // 手雷抛物线动画完
    }

    void AniEventCrouchBegin()
    {
    }


    void AniEventReloadBegin()
    {
        // 完成换弹夹动画
    }

    void AniEventRPGFireEnd()
    {
        //执行完RPG开火动画
        vp_GlobalEvent<GameDefine.ActionEvent, int>.Send(EventName.ACTIONEVENT, GameDefine.ActionEvent.Event_Crouch, m_RoleID);
    }
    public void RoleWalk()
    {
        // Crossfades straight to the "move_cover" state over 0.1 s instead of using the State
        // parameter.
        m_animator.CrossFade("move_cover", 0.1f);
    }

    public void RoleRun()
    {
        if (runDir < 0)
        {
            ChangeStateRecover(Behave_state, GameDefine.RoleActionType.E_RunLeft);
        }
        else
        {
            ChangeStateRecover(Behave_state,GameDefine.RoleActionType.E_RunRight);
        }
    }

    
    
    public void RoleDie()
    {
        ChangeStateRecover(Behave_state, GameDefine.RoleActionType.E_Dead);
    }

    public void RoleSlide()
    {
        if (runDir < 0)
        {
            ChangeStateRecover(Behave_state, GameDefine.RoleActionType.E_SlideLeft);
        }
        else
        {
            ChangeStateRecover(Behave_state,GameDefine.RoleActionType.E_SlideRight);
        }
    }

    public void RoleCrouch(bool _Crouch = true)
    {
        if (_Crouch)
        {
            if (runDir < 0)
            {
                ChangeStateRecover(Behave_state, GameDefine.RoleActionType.E_CrouchLeft);
            }
            else
            {
                ChangeStateRecover(Behave_state,GameDefine.RoleActionType.E_CrouchRight);
            }
        }
        else
        {
            ChangeStateRecover(Behave_state, GameDefine.RoleActionType.E_Idle);
        }
    }

    public void RoleSwapWeapon()
    {
        ChangeStateRecover(behave_Upstate, GameDefine.RoleActionType.E_SwapWeapon, true);
    }

    public void RoleFire(bool _fire)
    {
        if (_fire)
        {
            ChangeStateRecover(Behave_state, GameDefine.RoleActionType.E_Fire);
        }
        else
        {
            ChangeStateRecover(Behave_state, GameDefine.RoleActionType.E_Idle);
        }
    }

    public void RoleDead()
    {
        ChangeStateRecover(Behave_state, GameDefine.RoleActionType.E_Dead);
    }

    public void RoleIdle()
    {
        ChangeStateRecover(Behave_state, GameDefine.RoleActionType.E_Idle);
    }

    public void RoleGrenadesAim()
    {
        ChangeStateRecover(Behave_state, GameDefine.RoleActionType.E_GrenadesAim);
    }

    public void RoleGrenadesFire()
    {
        ChangeStateRecover(Behave_state, GameDefine.RoleActionType.E_GrenadesFire);
    }

    public void RoleReload()
    {
        m_animator.SetLayerWeight(1, 1.0f);
        ChangeStateRecover(behave_Upstate, GameDefine.RoleActionType.E_Reload, true);
    }

    private void ChangeStateRecover(string _name ,GameDefine.RoleActionType _state)
    {
        m_animator.SetInteger(_name, (int)_state);
    }

    /// <summary>
    /// Each recovering call starts its own RecoverState. If a reload is followed 0.1 s later by a
    /// swap, the first coroutine zeroes UpState about 0.05 s after the swap was set.
    /// </summary>
    private void ChangeStateRecover(string _name, GameDefine.RoleActionType _state, bool _isRecover)
    {
        if (_isRecover)
        {
            m_animator.SetInteger(_name, (int)_state);
            StartCoroutine("RecoverState", _name);
        }
        else
        {
            m_animator.SetInteger(_name, (int)_state);
        }
        
    }

    /// <summary>
    /// Counts 0.15 s down in frame-time steps, so at 60 fps it waits about 9 frames before writing
    /// 0.
    /// </summary>
    private IEnumerator RecoverState(string _name)
    {
        float tim = 0.15f;
        while ( tim > 0)
        {
            yield return null;
            tim -= Time.deltaTime;
        }
        m_animator.SetInteger(_name, 0);
    }

    /// <summary>
    /// Builds a fresh override controller on each call, layered over the current one, that plays
    /// newClip wherever the clip "die_stand" would play.
    /// </summary>
    public void ChangeClip()
    {
        AnimatorOverrideController aoc = new AnimatorOverrideController();
        aoc.runtimeAnimatorController = m_animator.runtimeAnimatorController;
        aoc["die_stand"] = newClip;
        m_animator.runtimeAnimatorController = aoc;
    }

	#region 动画回调
	/// <summary>
	/// The base callbacks are empty; subclasses override the ones they need.
	/// </summary>
	public virtual void AniEventStandEnd()
	{
		// 完成站立动作
	}

    public virtual void AniGrenadeFire()
    {
    }

    public virtual void AniEventFireEnd()
    {
        //完成开枪动画
    }

    public virtual void AniEventSucessEnd()
    {
        // 完成胜利动画
    }

    public virtual void AniEventDieEnd()
    {
        // 完成死亡动画
    }

    public virtual void AniEventSwapEnd()
    {
        // 完成切换武器动画
    }

    public virtual void AniEventCrouchEnd()
    {
        // 完成下蹲起立动画
    }

    public virtual void AniEventThrowEnd()
    {
    }

    
    
    
    #endregion
    
	
	/// <summary>
	/// 投掷手雷动画回调
	/// </summary>
	public virtual void ThrowGrenades()
	{
	}
    //--------------------------- update function --------------------
    
    public virtual void Controll()
    {
        // Key mapping: a and d hold m_IsArrived and m_IsDead true only while pressed, s aims on
        // press and throws on release, and space crouches on press and stands on release.
        if (Input.GetKeyDown("a"))
        {
            m_IsArrived = true;
        }else if (Input.GetKeyUp("a"))
        {
            m_IsArrived = false;
        }
        if (Input.GetKeyDown("s"))
        {
            RoleGrenadesAim();
        }else if(Input.GetKeyUp("s"))
        {
            RoleGrenadesFire();
        }

        if (Input.GetKeyDown("space"))
        {
            RoleCrouch(true);
        }else if (Input.GetKeyUp("space"))
        {
            RoleCrouch(false);
        }

        if (Input.GetKeyDown("f"))
        {
            m_IsShoot = true;

            // Pressing f sets m_IsShoot, but releasing f only returns the animation to idle; the
            // flag stays true until k is pressed.
            RoleFire(true);
        }else if (Input.GetKeyUp("f"))
        {
            RoleFire(false);
        }

        if (Input.GetKeyDown("k"))
        {
            m_IsShoot = false;
        }

        if (Input.GetKeyDown("r"))
        {
            // r reloads, and c swaps in newClip through ChangeClip.
            RoleReload();
        }
        if (Input.GetKeyDown("c"))
        {
            ChangeClip();
        }

        if (Input.GetKeyDown("d"))
        {
            m_IsDead = true;
        }else if (Input.GetKeyUp("d"))
        {
            m_IsDead = false;
        }
    }
}
