/*
 * Plays an enemy's animations by cross-fading the Animator to state names looked up in
 * GameDefine.m_ActionDir by action type. It remembers the last requested action in
 * m_RoleActionType, so repeated run, slide, crouch and idle requests are skipped. runDir chooses
 * the left or right variant of run, slide, crouch and reload. Awake caches the transform, sets
 * runDir to 1 and calls RegisterAll, and OnDestroy calls UnregisterAll. Start fetches the
 * Animator, so the Role methods need Start to have run first. Update calls the virtual Controll
 * every frame.
 */
using UnityEngine;
using System.Collections;

public class BaseEnemy : MonoBehaviour
{
    public Transform m_transform;
    /// <summary>
    /// Set to 1 in Awake and not changed in this class, so the left variants are chosen only when a
    /// subclass makes it negative.
    /// </summary>
    protected float runDir;//1右  -1左
    protected Animator m_animator;
    /// <summary>
    /// Animator int parameter read by GetRoleState.
    /// </summary>
    protected string Behave_state = "State";
    protected string behave_Upstate = "UpState";
    //角色ID
    public int m_RoleID = 0;

    public bool m_IsDead;
    public bool m_IsShoot;
    public bool m_IsArrived;
    public GameDefine.RoleActionType m_RoleActionType;

    #region 生命周期
    //注册事件
    public virtual void RegisterAll()
    {
    }
    //注销事件
    public virtual void UnregisterAll()
    {
    }
    void Awake()
    {
        m_transform = transform;
        runDir = 1f;
        RegisterAll();
    }
    void OnDestroy()
    {
        UnregisterAll();
    }
    void Start()
    {
        m_animator = GetComponent<Animator>();
        // Puts the upper-body layer at full weight from the start; RoleReload sets it again before
        // reloading.
        m_animator.SetLayerWeight((int)LayerIndex.UpLayer, 1.0f);
    }

    void Update()
    {
        Controll();
    }
    #endregion


    #region 接口

    public int GetRoleState()
    {

        return m_animator.GetInteger(Behave_state);
    }

    public float GetTargetDis()
    {
        // Fixed value; no target distance is measured.
        return 10;
    }

    public bool GetIsShoot()
    {
        return m_IsShoot;
    }

    public bool CheckIsArrived(Vector3 _target)
    {
        // Compares positions on the XZ plane only, so height differences are ignored.
        Vector2 _ThisPos = new Vector2(m_animator.transform.position.x, m_animator.transform.position.z);
        Vector2 _TargetPos = new Vector2(_target.x, _target.z);

        // The flag is sticky: it is set here and never cleared in this class, so later calls keep
        // returning true. Example: self at (0,5,0) and target at (0.6,0,0.7) are about 0.92 apart,
        // which is under 1, so the flag becomes true.
        if (Vector2.Distance(_ThisPos, _TargetPos) < 1)
            m_IsArrived = true;

        return m_IsArrived;
    }

    public bool GetIsDead()
    {
        return m_IsDead;
    }



    public void RoleActbyType(GameDefine.RoleActionType _RoleActionType)
    {
        // Only a change of type starts a cross-fade, so calling this every frame with the same
        // type doesn't restart the animation.
        if (m_RoleActionType != _RoleActionType)
        {
            m_RoleActionType = _RoleActionType;
            ChangeStateRecover(m_RoleActionType);
        }
    }
    //角色移动
    public void RoleWalk()
    {
        m_animator.CrossFade("movecover", 0.1f);
    }

    public void RoleRun()
    {
        // Guard against restarting the run on each call; RoleSlide, RoleCrouch and RoleIdle use
        // the same pattern.
        if (m_RoleActionType == GameDefine.RoleActionType.E_RunLeft || m_RoleActionType == GameDefine.RoleActionType.E_RunRight)
            return;
        if (runDir < 0)
        {
            ChangeStateRecover(GameDefine.RoleActionType.E_RunLeft);
            m_RoleActionType = GameDefine.RoleActionType.E_RunLeft;

        }
        else
        {
            ChangeStateRecover(GameDefine.RoleActionType.E_RunRight);
            m_RoleActionType = GameDefine.RoleActionType.E_RunRight;
        }
    }
    //角色死亡
    public void RoleDie()
    {
        ChangeStateRecover(GameDefine.RoleActionType.E_Dead);
    }

    public void RoleSlide()
    {
        if (m_RoleActionType == GameDefine.RoleActionType.E_SlideLeft || m_RoleActionType == GameDefine.RoleActionType.E_SlideRight)
            return;
        if (runDir < 0)
        {
            ChangeStateRecover(GameDefine.RoleActionType.E_SlideLeft);
            m_RoleActionType = GameDefine.RoleActionType.E_SlideLeft;

        }
        else
        {
            ChangeStateRecover(GameDefine.RoleActionType.E_SlideRight);
            m_RoleActionType = GameDefine.RoleActionType.E_SlideRight;
        }
    }

    //角色蹲下
    public void RoleCrouch(bool _Crouch = true)
    {
        // Crouching again while already crouched is ignored, but standing up with false always
        // cross-fades to E_Idle.
        if (_Crouch && (m_RoleActionType == GameDefine.RoleActionType.E_CrouchLeft || m_RoleActionType == GameDefine.RoleActionType.E_CrouchRight))
            return;
        if (_Crouch)
        {
            if (runDir < 0)
            {
                ChangeStateRecover(GameDefine.RoleActionType.E_CrouchLeft);
                m_RoleActionType = GameDefine.RoleActionType.E_CrouchLeft;
            }
            else
            {
                ChangeStateRecover(GameDefine.RoleActionType.E_CrouchRight);
                m_RoleActionType = GameDefine.RoleActionType.E_CrouchRight;
            }
        }
        else
        {
            ChangeStateRecover(GameDefine.RoleActionType.E_Idle);
            m_RoleActionType = GameDefine.RoleActionType.E_Idle;
        }

    }

    //更换武器
    public void RoleSwapWeapon()
    {
        // Cross-fades to the swap, then RecoverState returns the animator to E_UpIdle about 0.15 s
        // later.
        ChangeStateRecover(GameDefine.RoleActionType.E_SwapWeapon, 0.1f, GameDefine.RoleActionType.E_UpIdle, true);
    }
    //开火
    public void RoleFire(bool _fire)
    {
        // Firing doesn't update m_RoleActionType, so the guards in the other methods still see the
        // previous action.
        if (_fire)
            ChangeStateRecover(GameDefine.RoleActionType.E_Fire);
        else
        {
            ChangeStateRecover(GameDefine.RoleActionType.E_Idle);
            m_RoleActionType = GameDefine.RoleActionType.E_Idle;
        }
    }
    //角色死亡
    public void RoleDead()
    {
        ChangeStateRecover(GameDefine.RoleActionType.E_Dead);
    }
    //角色站立
    public void RoleIdle()
    {
        if (m_RoleActionType == GameDefine.RoleActionType.E_Idle)
            return;
        ChangeStateRecover(GameDefine.RoleActionType.E_Idle);
        m_RoleActionType = GameDefine.RoleActionType.E_Idle;
    }
    //瞄准
    public void RoleGrenadesAim()
    {
        ChangeStateRecover(GameDefine.RoleActionType.E_GrenadesAim);
    }
    //投掷
    public void RoleGrenadesFire()
    {
        ChangeStateRecover(GameDefine.RoleActionType.E_GrenadesFire);
    }
    //角色换弹
    public void RoleReload()
    {
        m_animator.SetLayerWeight((int)LayerIndex.UpLayer, 1.0f);
        if (runDir < 0)
            ChangeStateRecover(GameDefine.RoleActionType.E_ReloadRight);
        else
            ChangeStateRecover(GameDefine.RoleActionType.E_ReloadLeft);
    }

    /// <summary>
    /// _time is passed to CrossFade as the transition duration, which Unity treats as a fraction of
    /// the target state's length.
    /// </summary>
    void ChangeStateRecover(GameDefine.RoleActionType _roleActionType, float _time = 0.1f)
    {
        m_animator.CrossFade(GameDefine.m_ActionDir[_roleActionType], _time);
    }


    /// <summary>
    /// With _isRecover false, this behaves like the two-argument overload.
    /// </summary>
    void ChangeStateRecover(GameDefine.RoleActionType _roleActionType, float _time, GameDefine.RoleActionType _RecoverAction, bool _isRecover)
    {
        if (_isRecover)
        {
            m_animator.CrossFade(GameDefine.m_ActionDir[_roleActionType], _time);
            StartCoroutine("RecoverState", GameDefine.m_ActionDir[_RecoverAction]);
        }
        else
        {
            m_animator.CrossFade(GameDefine.m_ActionDir[_roleActionType], _time);
        }
    }

    IEnumerator RecoverState(string _name)
    {
        float tim = 0.15f;
        // Counts down frame time after each yielded frame, so the wait lasts at least one frame
        // and about 0.15 s, roughly nine frames at 60 fps.
        while (tim > 0)
        {
            yield return null;
            tim -= Time.deltaTime;
        }
        m_animator.CrossFade(_name, 0.1f);
    }
    #endregion

    public void ChangeClip()
    {

    }



    #region 动画状态事件
    //投弹结束
    private void AniGrenadeFireEnd()
    {
    }

    //瞄准开始
    private void AniEventAimBegin()
    {
    }


    //开火开始
    private void AniEventFireBegin()
    {
    }
    private void AniGrenadeAimEnd()
    {
    }
    private void AniEventCrouchBegin()
    {
    }
    //换弹开始
    private void AniEventReloadBegin()
    {
    }
    private void AniEventRPGFireEnd()
    {
    }

    /// <summary>
    /// Virtual hooks with empty bodies; a subclass overrides them to react.
    /// </summary>
    public virtual void AniEventStandEnd()
    {
    }

    public virtual void AniGrenadeFire()
    {
    }

    public virtual void AniEventFireEnd()
    {
        
    }

    public virtual void AniEventSucessEnd()
    {
    }

    public virtual void AniEventDieEnd()
    {
    }


    public virtual void AniEventSwapEnd()
    {
    }

    public virtual void AniEventCrouchEnd()
    {
    }

    public virtual void AniEventThrowEnd()
    {
    }

    public virtual void ThrowGrenades()
    {
    }
    #endregion
    /// <summary>
    /// Polls the C key each frame. Pressing it calls ChangeClip, which is empty here, and releasing
    /// it does nothing.
    /// </summary>
    public virtual void Controll()
    {
        if (Input.GetKeyDown("c"))
        {
            ChangeClip();
        }
        else if (Input.GetKeyUp("c"))
        {
        }
    }
}
