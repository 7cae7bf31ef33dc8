/*
 * Controls the player character in a cover-to-cover shooter scene. It runs the role between cover
 * points from CoversManager, turns its body, swaps the weapon model on the hand-held gun, and
 * handles grenades, the RPG, reloads, death, revival and victory. Nearly all input arrives as
 * global events that RegisterAll hooks up in Awake and UnregisterAll removes in OnDestroy. The
 * class mostly answers by sending ACTIONEVENT or UPACTIONEVENT messages tagged with m_RoleID.
 * PlayerData is the shared state: RoleRunToTarget and UpdateRunToTarget write the current cover
 * target into it, and UpdatePlayer, Resurgence and AniEventRPGFireEnd read it back.
 */
using System;
using UnityEngine;
using UnityEngine.AI;
using System.Text;
using CodeStage.AntiCheat.ObscuredTypes;



//主角控制器
public class RoleController : MonoBehaviour
{
    /// <summary>
    /// Folder prefix for Resources.Load. The current weapon's model name is appended to it in
    /// m_weaponPath.
    /// </summary>
    const string path = "items/";
    /// <summary>
    /// A new instance is created by InitGrenades on every grenade aim. ThrowGrenades and
    /// DestoryGrenades look up its Grenades component.
    /// </summary>
    GameObject GrenadesPrefab;
    /// <summary>
    /// Created lazily by InitRPG and then reused; later aims only reactivate it.
    /// </summary>
    GameObject RPGPrefab;
    AddBulletButtonPress bullet;
    /// <summary>
    /// Local Euler angles captured in Awake. UpdatePlayer adds offsets to it in first-person mode,
    /// and EventGameSucess restores it.
    /// </summary>
    Vector3 m_limitOrgAngles;
    /// <summary>
    /// Set by GrenadeFire from the GETSIGHTPOINT reply and consumed later by ThrowGrenades.
    /// </summary>
    private Vector3 m_GrenadeFireTarget = new Vector3();
    /// <summary>
    /// Passed to ThrowGrenades along with the target; Awake sets it to (0, 3, 0).
    /// </summary>
    Vector3 m_GrenadeHight;   
    /// <summary>
    /// Added to the first-person rotation only while RunDir is 1.
    /// </summary>
    Vector3 m_RightAngles;//转脖子角度
    public PlayerData m_PlayerData;     //角色状态类（包含有所有状态）
    public CoversManager m_coversManager;
    public CannonsManager m_cannonManager;
    /// <summary>
    /// Set to -1 by left moves and RunToFirstCover, and to 1 by right moves; this class only writes
    /// it.
    /// </summary>
    public int m_DirMove = -1;      //左右动方向标签 
    private GameObject m_rightHand;
    private GameObject m_leftHand;
    private GameObject m_playerGun;
    private ActionManager m_ActionManager;
    /// <summary>
    /// Stored by EventReloadClip before the reload action is sent; this class only writes it.
    /// </summary>
    public int m_ReloadType;
    /// <summary>
    /// Copied from the PlayerRootController on "Player" in Start. EventResurgence disables and
    /// re-enables it.
    /// </summary>
    protected NavMeshAgent agent;
    //当前使用武器类型（普通枪械或者手榴弹）
    public enum CurWeapon
    {
        E_Gun,
        E_Sniper,
        E_Grenade,
        E_RPG
    }
    /// <summary>
    /// Set by ChangeWeaponByID from the weapon ID and type. ThrowGrenades and the failed branch of
    /// GrenadeAim also reset it to E_Gun.
    /// </summary>
    public CurWeapon m_curweapon;
    /// <summary>
    /// Shared builder for weapon resource paths. Each use appends path plus the model name and
    /// clears it with Remove afterwards, so a builder that is left filled would prefix the next
    /// path.
    /// </summary>
    private StringBuilder m_weaponPath;

    public bool m_IsGameOver;
    /// <summary>
    /// False once InitGrenades prepares a grenade. True after AniGrenadeFire throws or
    /// DestoryGrenades runs, so a grenade is thrown at most once per aim.
    /// </summary>
    public bool m_IsThrowDone;   //手雷投掷完成控制标签
    protected AudioSource m_Audio;                    //玩家手持枪声音
    /// <summary>
    /// True while the role is settled at a cover. LeftMoveAct and RightMoveAct clear it,
    /// reachTarget and Resurgence set it, and EventLeftMove and EventRightMove ignore input while
    /// it is false.
    /// </summary>
    public bool m_IsReachEnd = true;
    public bool m_IsReload_Done = true;
    public bool m_IsChangeCover;
    /// <summary>
    /// True during the run to the first cover. It keeps FixedUpdate's smooth rotation running, and
    /// RunStateRecover clears it after sending PLAYER_FIRST_ARRIVED once.
    /// </summary>
    protected bool m_IsFirstTarget = true;
    /// <summary>
    /// True while heading for m_PlayerData.m_TargetPos. It blocks UpdatePlayer's rotation and any
    /// nested RoleRunToTarget call.
    /// </summary>
    public bool IsRunToTarget;
    protected Animator m_animator;
    public int m_RoleID;
    private int runDir = 1;
    /// <summary>
    /// Every assignment through this property also sets CoversManager.RunDir and broadcasts
    /// ROLEACTIONDIR. GrenadeAim and GrenadeFire write runDir directly, which skips both.
    /// </summary>
    public int RunDir
    {
        get
        {
            return runDir;
        }
        set
        {
            runDir = value;
            m_coversManager.RunDir = runDir;
            vp_GlobalEvent<float, int>.Send(EventName.ROLEACTIONDIR, runDir, m_RoleID);
        }
    }
    /// <summary>
    /// CheckIsPlayRole compares m_RoleID against this value; Awake sets it to 11.
    /// </summary>
    public int m_PlayerControllerID;
    /// <summary>
    /// Index into the cover list. It is passed to getNextItem and read back from
    /// CoversManager.curIndex after each call.
    /// </summary>
    public int curIndex;
    /// <summary>
    /// Slot stored by the SWAPWEAPON event through SetChangeWeaponPos and used later by the
    /// parameterless SwapWeapon callback.
    /// </summary>
    private int m_SwapPos;
    /// <summary>
    /// Reset to the weapon's Weapon_reload_speed on swap or ReloadTimeReset; Reload lowers it by 3
    /// per call.
    /// </summary>
    public float m_ReloadCount;    //换弹间隔 计时器
    public bool m_IsCanFire;     //能否进行射击控制标签
    /// <summary>
    /// Result of the latest getNextItem. m_Curitem below mirrors the PlayerData target during
    /// UpdateRunToTarget.
    /// </summary>
    private CoversManager.CoverPointEntry m_Nextitem = new CoversManager.CoverPointEntry();
    private CoversManager.CoverPointEntry m_Curitem = new CoversManager.CoverPointEntry();
    Vector3 m_relativePos = Vector3.zero;
    /// <summary>
    /// Despite the names, m_CurPosition holds the target cover's XZ and m_TargetPosition the role's
    /// XZ. AniEventRPGFireEnd reuses whatever values were last written.
    /// </summary>
    Vector2 m_CurPosition;
    Vector2 m_TargetPosition;
    public FPSCameraController CameraController;
    /// <summary>
    /// Set by TurnToTarget; while true, FixedUpdate turns the body toward m_RotatetargettPosition.
    /// </summary>
    private bool m_IsSmoothRotate = false; 
    Quaternion m_targetRotation;
    Vector3 m_RotatetargettPosition = Vector3.zero;
    /// <summary>
    /// Order matters here. PlayerDataManager.GameBegin and PlayerData.initAll must come before
    /// ChangeWeaponByCurID, which reads HeroData and WeaponData. The RightHand, LeftHand and
    /// PlayerGun children must exist, because .gameObject is taken straight from
    /// GetComponentInChildren.
    /// </summary>
    void Awake()
    {
        PlayerDataManager.GetInstance().GameBegin();
        m_PlayerControllerID = 11;
       // Needs a scene object named "Main Camera" carrying FPSCameraController.
       CameraController=GameObject.Find("Main Camera").GetComponent<FPSCameraController>();
        m_animator = GetComponent<Animator>();
        m_coversManager = GetComponent<CoversManager>();
        m_cannonManager = GetComponent<CannonsManager>();
        m_GrenadeHight = new Vector3(0, 3.0f, 0);
        m_RightAngles = new Vector3(-6.0f, -30.0f, 0);
        m_weaponPath = new System.Text.StringBuilder();
        // An Inspector-assigned PlayerData is kept; otherwise the one on this object is used.
        if (m_PlayerData == null)
        {
            m_PlayerData = transform.GetComponent<PlayerData>();
        }

        //初始化当前武器
        m_curweapon = CurWeapon.E_Gun;
        m_PlayerData.initAll(PlayerDataManager.GetInstance().P_playerData, PlayerDataManager.GetInstance().P_weaponData, PlayerDataManager.GetInstance().P_itemData);
        m_IsGameOver = false; 
        m_Audio = this.GetComponent<AudioSource>();

        m_limitOrgAngles = transform.localEulerAngles;
        m_rightHand = gameObject.transform.GetComponentInChildren<RightHand>().gameObject;
        m_leftHand = gameObject.transform.GetComponentInChildren<LeftHand>().gameObject;
        m_playerGun = gameObject.transform.GetComponentInChildren<PlayerGun>().gameObject;
        // Runs after m_playerGun is found, because it swaps that object's mesh and material.
        ChangeWeaponByCurID();

        RegisterAll();
        GameStatistics.setOnlyUseWeapon(true);
        // Puts the game state into E_GamePlay straight away.
        ReBornToNormal();
        PopUiManager.GetInstance().m_exeLv = (int)PlayerDataManager.GetInstance().P_playerData.m_level;
    }
    void Start()
    {
        m_ActionManager = GetComponent<ActionManager>();
        // Needs a scene object named "Player" with PlayerRootController; the agent taken from it
        // is used by EventResurgence.
        PlayerRootController _PlayerControlle = GameObject.Find("Player").GetComponent<PlayerRootController>();
        agent = _PlayerControlle.agent;
    }
    /// <summary>
    /// Handles NEWLEVEL. It cancels pending shake timers, removes any shake and forces a crouch. It
    /// then loads the scene covers and cannons before RunToFirstCover, which queries CoversManager
    /// for the next cover.
    /// </summary>
    void SetCovers()
    {
        TimerUtil.CancelAll("RemoveShock");
        RemoveShock();
        vp_GlobalEvent< GameDefine.ActionEvent,int>.Send(EventName.ACTIONEVENT, GameDefine.ActionEvent.Event_ForceCrouch, m_RoleID);
        m_coversManager.AddSceneCovers();
        m_cannonManager.AddSceneCannons();
        RunToFirstCover();    
    }
    // Update is called once per frame
    void Update()
    {
        // Once m_IsGameOver is set, neither the arrival check nor the body rotation runs, so the
        // pose set in EventGameSucess stays fixed.
        if (!m_IsGameOver)
        {
            UpdateRunToTarget();
            UpdatePlayer();
        }
    }
 
    /// <summary>
    /// 角色身体旋转处理
    /// </summary>
    void UpdatePlayer()
    {
        // Rotation is left alone while running. In first person the angle is base plus
        // PlayerData's current angles, plus m_RightAngles when RunDir is 1. For example, base
        // (0,90,0) and current (2,5,0) with RunDir 1 give (-4,65,0). In third person it uses the
        // cover's m_TarAngle with yaw turned by 180.
        if (IsRunToTarget)
        {
            return;
        }
        if (m_PlayerData.m_IsFirst)
        {
            if (RunDir == 1)
            {
                transform.localEulerAngles = m_limitOrgAngles + m_PlayerData.m_cureentOrAngles + m_RightAngles;
            }
            else
            {
                transform.localEulerAngles = m_limitOrgAngles + m_PlayerData.m_cureentOrAngles;
            }
        }
        else
        {
            transform.eulerAngles = new Vector3(m_PlayerData.m_TarAngle.x, m_PlayerData.m_TarAngle.y + 180, m_PlayerData.m_TarAngle.z);
        }
    }

    /// <summary>
    /// 跑步结束
    /// </summary>
    /// 
    void EventReachTarget()
    {
        // Acts only while the role is still moving (m_IsReachEnd false) or the animator State
        // integer is 11 or 12.
        if (!m_IsReachEnd || m_animator.GetInteger("State") == 11 || m_animator.GetInteger("State") == 12)
        {
            IsRunToTarget = false;
            reachTarget();
        }
    }

    public void reachTarget()
    {
        m_IsReachEnd = true;
        // The run state is restored 0.5 s after arrival rather than at once.
        TimerUtil.In(0.5f, RunStateRecover);
    }

    void delayReach()
    {
        
        // Called through Invoke 3 s after every arrival from RunStateRecover.
        vp_GlobalEvent<int>.Send("GUIDE_START", 4);
    }

    //角色跑动状态恢复
    void RunStateRecover()
    {
        m_IsChangeCover = false;
        // Runs once per RunToFirstCover, since the flag is cleared right here.
        if (m_IsFirstTarget)
        {
            vp_GlobalEvent<int>.Send(EventName.ROTATETOCENTER, 2);
            m_IsFirstTarget = false;
            vp_GlobalEvent.Send(EventName.PLAYER_FIRST_ARRIVED);
        }
        AudioMusicManager.StopEffectByID("player_footstep1");
        Invoke("delayReach", 3);
        // RUNSIDE reports 1 at the first cover, 2 at the last and 3 in between. With five covers,
        // index 0 sends 1, index 4 sends 2, and indices 1 to 3 send 3.
        if (curIndex==0)
        {
            vp_GlobalEvent<int>.Send(EventName.RUNSIDE, 1);
        }
        else if (curIndex == m_coversManager.GetPosListCount()-1)
        {
            vp_GlobalEvent<int>.Send(EventName.RUNSIDE, 2);
        }
        else
        {
            vp_GlobalEvent<int>.Send(EventName.RUNSIDE, 3);
        }

        //引导判断
        if (guide.Instance().getIntById(GuideManager.Instance().GetCurrentID().ToString(), "conditions_start") == 2)
        {
            vp_GlobalEvent<int>.Send("GUIDE_START", 2);
        }
        vp_GlobalEvent.Send(EventName.PLAYARRIVE);

    }

    void InitRPG()
    {
        // Spawned at the right hand only the first time; later calls reuse the inactive instance.
        if (RPGPrefab == null)
        {	
            RPGPrefab = Instantiate(Resources.Load("items/RPG_Gun"), m_rightHand.transform.position, m_rightHand.transform.rotation) as GameObject;
        }
		RPGPrefab.SetActive(true);
		// Looks up RPGGun on the root here, while FireRPG and DestoryRPG search the children.
		RPGGun _RPG = RPGPrefab.transform.GetComponent<RPGGun>();
        if (_RPG != null)
        {
            _RPG.initRPG(m_rightHand, DamageInfo.DamageType.PlayerExplosion, m_PlayerData.ItemData2);
        }
        else
        {
            LogSystem.Logger.LogError("get RPG Component failed!!");
        }
    }

    void FireRPG()
    {
        if (RPGPrefab != null)
        {
            RPGGun _RPG = RPGPrefab.transform.GetComponentInChildren<RPGGun>();
            if (_RPG != null)
            {
                _RPG.FireRPG(Vector3.zero);
                // Switches back to the normal weapon model 0.2 s after the rocket leaves.
                TimerUtil.In(0.2f, ChangeWeaponByCurID);
            }
            else
            {
                LogSystem.Logger.LogError("get RPG Component failed!!");
            }
        }
    }

    public void DestoryRPG()
    {
        if (RPGPrefab != null)
        {
            RPGGun _RPG = RPGPrefab.transform.GetComponentInChildren<RPGGun>();
            if (_RPG != null)
            {
                _RPG.RPGDestoryByCustom();
            }
        }
    }


    bool InitGrenades()
    {
        // A fresh grenade instance is created on each aim; the prefab is expected to carry a
        // Grenades component.
        GrenadesPrefab = ResoucesLoading.Instance.Instantiate(ResoucesLoading.PLAYERGRENADE, Vector3.zero, Quaternion.identity);
        Grenades _Grenades = GrenadesPrefab.transform.GetComponent<Grenades>();
        m_IsThrowDone = false;
        // EventGethand also reassigns RunDir from the animator, with the setter's side effects.
        // The return value tells GrenadeAim whether to enter grenade mode.
        bool isInitSucess = _Grenades.initGrenades(EventGethand(), DamageInfo.DamageType.PlayerExplosion, m_PlayerData.ItemData1);
        return isInitSucess;
    }

    public void ThrowGrenades()
    {
        // When no grenade exists, the throw is skipped but the gun model is still restored below.
        if (GrenadesPrefab != null)
        {
            m_curweapon = CurWeapon.E_Gun;
            Grenades _Grenades = GrenadesPrefab.transform.GetComponent<Grenades>();
            _Grenades.ThrowGrenades(m_GrenadeFireTarget, m_GrenadeHight);
        }
        ChangeWeaponByCurID();
    }

    public void DestoryGrenades()
    {
        if (GrenadesPrefab != null)
        {
            Grenades _Grenades = GrenadesPrefab.transform.GetComponent<Grenades>();
            if (_Grenades != null)
            {
                _Grenades.OnDestroyByCustom();
            }

        }
        // Set even when no grenade exists, so a later AniGrenadeFire callback does nothing.
        m_IsThrowDone = true;
    }
    public bool CheckIsPlayRole()
    {
        if (m_RoleID == m_PlayerControllerID)
        {
            return true;
        }
        return false;
    }
    //射击时的枪声
    public void Shoot()
    {
        // Only the player-controlled role plays the shot sound and drives camera recoil.
        if (CheckIsPlayRole())
        {
            AudioMusicManager.Play3DEffectByID(m_PlayerData.WeaponData.sound_fire, GetComponent<AudioSource>());
            // Below a time scale of 0.8, all effects are paused right after the fire sound starts.
            if (Time.timeScale < 0.8f)
            {
                AudioMusicManager.PauseAllEffect();
            }
            CameraController.ShootFire();
        }
    }

    /// <summary>
    /// 第一人称模式下狙击枪射击
    /// </summary>
    public void ShowSniperAimCross()
    {
        // For a sniper in first person: scope on, body hidden, aim on. For a sniper in third
        // person: scope off and body shown, with SNIPERAIM left as it is. For any other weapon all
        // three go back to shown and off.
        if (m_PlayerData != null)
        {
            if ((int)m_PlayerData.WeaponData.wpn_type == (int)GameDefine.EN_WPN_TYPE.E_SNIPE)
            {
                //开启或关闭狙击镜
                if (m_PlayerData.m_IsFirst)
                {
                    vp_GlobalEvent<bool>.Send(EventName.OPENSNIPEGLASS, true);
                    vp_GlobalEvent<bool>.Send(EventName.SHOWPLAYER, false);
                    vp_GlobalEvent<bool>.Send(EventName.SNIPERAIM, true);
                }
                else
                {
                    vp_GlobalEvent<bool>.Send(EventName.OPENSNIPEGLASS, false);
                    vp_GlobalEvent<bool>.Send(EventName.SHOWPLAYER, true);
                }
            }
            else
            {
                vp_GlobalEvent<bool>.Send(EventName.SHOWPLAYER, true);
                vp_GlobalEvent<bool>.Send(EventName.OPENSNIPEGLASS, false);
                vp_GlobalEvent<bool>.Send(EventName.SNIPERAIM, false);
            }
        }    
    }

    //第一人称
    public void CameraMoveFirst(int _type=0)
    {
        // If not yet in first person, it moves the camera in, and a non-zero _type also clears
        // SNIPERAIM. If already in first person, _type 0 does nothing, while a non-zero _type
        // shows the body and moves the camera again.
        if (CheckIsPlayRole())
        {
            if (!CameraController.IsFirst)
            {
                if (_type!=0)
                {
                    CameraController.CameraMoveFirst(_type);
                    vp_GlobalEvent<bool>.Send(EventName.SNIPERAIM, false);
                }
                else
                {
                    CameraController.CameraMoveFirst();
                }
            }
            else
            {
                if (_type != 0)
                {
                    vp_GlobalEvent<bool>.Send(EventName.SHOWPLAYER, true);
                    CameraController.CameraMoveFirst(_type);
                    vp_GlobalEvent<bool>.Send(EventName.SNIPERAIM, false);
                }
            }          
        }    
    }
    //第三人称
    public void CameraMoveThird()
    {
        if (CheckIsPlayRole())
        {
            // Shows the body and turns off scope and aim before the camera moves out.
            vp_GlobalEvent<bool>.Send(EventName.SHOWPLAYER, true);
            vp_GlobalEvent<bool>.Send(EventName.OPENSNIPEGLASS, false);
            vp_GlobalEvent<bool>.Send(EventName.SNIPERAIM,false );
            CameraController.CameraMoveThird();
        }
        
    }
    public virtual void ChangeHp(ObscuredInt _value)
    {
        m_PlayerData.ChangeHp(_value);
    }

    public virtual void Resurgence()
    {
        // Grants E_God state for 3 s until ReBornToNormal. It drops any grenade or RPG and
        // re-allows move input through m_IsReachEnd. If the role is more than 1.55 units from its
        // cover target it resumes the run; otherwise it crouches in place.
        m_PlayerData.ResurgenceInit();
        PlayerDataManager.GetInstance().m_gameState = GameDefine.E_GameState.E_God;
        TimerUtil.In(3, ReBornToNormal);
        vp_GlobalEvent<GameDefine.E_EffectType>.Send(EventName.ROLEEFFECT, GameDefine.E_EffectType.E_Resurgence);
        vp_GlobalEvent.Send(EventName.GRENADE_GIVEUP);
        vp_GlobalEvent<bool>.Send(EventName.UIHPEFEECT, false);
        EventRPGGiveUp();
        m_IsReachEnd = true;
        AudioMusicManager.ClearPool();
        vp_GlobalEvent<GameDefine.ActionEvent, int>.Send(EventName.UPACTIONEVENT, GameDefine.ActionEvent.Event_UpIdle, m_RoleID);
        if (Vector3.Distance(m_PlayerData.m_TargetPos, m_animator.transform.position) > 1.55f)
        {
            vp_GlobalEvent<GameDefine.ActionEvent, int>.Send(EventName.UPACTIONEVENT, GameDefine.ActionEvent.Event_Run, m_RoleID);
        }
        else
        {
            vp_GlobalEvent<GameDefine.ActionEvent, int>.Send(EventName.UPACTIONEVENT, GameDefine.ActionEvent.Event_Crouch, m_RoleID);
        }     
    }

    void EventGUIDEAWARD(int _value, int _wpnId)
    {
        // Guide awards are ignored in infinite mode.
        if (GlobalData.CurModeType == EN_MODETYPE.E_Infinite)
        {
            return;
        }
        switch (_value)
        {
            // Cases 1 and 2 do the same work. The award ID goes into weapon slot 0. A sniper then
            // goes through the SWAPWEAPON event with slot 0, which stores m_SwapPos and plays the
            // swap action. Other weapons get their data and model changed directly.
            case 1:
                vp_GlobalEvent<bool>.Send(EventName.CROUCH,true);
                m_PlayerData.P_weapondata[0].m_weaponID = _wpnId;
                if ((int)m_PlayerData.WeaponData.wpn_type == (int)GameDefine.EN_WPN_TYPE.E_SNIPE)
                {
                    vp_GlobalEvent<int>.Send(EventName.SWAPWEAPON, 0);
                }
                else
                {
                    m_PlayerData.ChangeWeaponByID(_wpnId);
                    ChangeWeaponByID(_wpnId);                
                }
                vp_GlobalEvent.Send(EventName.REFRESHBULLETNUM);
                if (m_PlayerData.m_IsFirst)
                {
                    CameraController.CameraMoveFirst();
                }
                else
                {
                    CameraController.CameraMoveThird();
                }
                vp_GlobalEvent.Send(EventName.UNUSESPECIALBULLET);
                break;
            case 2:
                vp_GlobalEvent<bool>.Send(EventName.CROUCH, true);
                m_PlayerData.P_weapondata[0].m_weaponID = _wpnId;
                if ((int)m_PlayerData.WeaponData.wpn_type == (int)GameDefine.EN_WPN_TYPE.E_SNIPE)
                {
                    vp_GlobalEvent<int>.Send(EventName.SWAPWEAPON, 0);
                }
                else
                {
                    m_PlayerData.ChangeWeaponByID(_wpnId);
                    ChangeWeaponByID(_wpnId);
                }
                vp_GlobalEvent.Send(EventName.REFRESHBULLETNUM);
                if (m_PlayerData.m_IsFirst)
                {
                    CameraController.CameraMoveFirst();
                }
                else
                {
                    CameraController.CameraMoveThird();
                }
                vp_GlobalEvent.Send(EventName.UNUSESPECIALBULLET);
                break;
            default:
                break;
        }
    }

    float EventGetplayerDistence()
    {
        // Measured in 3D, unlike the flat XZ check in UpdateRunToTarget.
        return Vector3.Distance(m_PlayerData.m_TargetPos, m_animator.transform.position);
    }
    void ReBornToNormal()
    {
        PlayerDataManager.GetInstance().m_gameState = GameDefine.E_GameState.E_GamePlay;
    }
    public virtual void Crouch()
    {

    }
 
    /// <summary>
    /// Picks the right hand when the animator's Dir float truncates below zero, otherwise the left.
    /// Dir -0.5 casts to 0 and so picks the left hand. It also reassigns RunDir through the setter.
    /// </summary>
    protected virtual GameObject EventGethand()
    {
        RunDir = (int)m_animator.GetFloat("Dir");
        if (RunDir < 0)
        {
            return m_rightHand;
        }
        return m_leftHand;
    }
    public virtual void ReloadTimeReset()
    {
        // Restarts the countdown from the current weapon's reload speed.
        m_ReloadCount = m_PlayerData.WeaponData.Weapon_reload_speed;
    }
    //换弹
    public float Reload()
    {
        // Each call removes 3. A reload speed of 9 reaches 0 after three calls, and the caller
        // reads the returned remainder.
        m_ReloadCount -= 3f;
        if (m_Audio != null)
        {
            // If the reload clip is already loaded (its name equals the sound ID's string), it is
            // stopped so the sound restarts.
            if (m_Audio.clip && m_Audio.clip.name.Equals(m_PlayerData.WeaponData.sound_reload.ToString()))
            {
                m_Audio.Stop();
            }
            AudioMusicManager.PlayEffectByID(m_PlayerData.WeaponData.sound_reload, m_Audio, 0.0f, false);
        }
        return m_ReloadCount;
    }
    //投掷物动画
    public void GrenadeAim()
    {
        // Writes the backing field, so CoversManager and ROLEACTIONDIR are not updated here.
        runDir = (int)m_animator.GetFloat("Dir");
        if (InitGrenades())
        {
            // ID 401 is the branch in ChangeWeaponByID that switches to grenade mode and hides the
            // gun renderer.
            ChangeWeaponByID(401);
            vp_GlobalEvent.Send(EventName.UITAKEGRENADE);
        }
        else
        {
            // On failure it falls back to the gun, destroys the grenade, restores the model and
            // goes idle.
            m_curweapon = CurWeapon.E_Gun;
            GrenadeGiveUp();
            ChangeWeaponByCurID();
            vp_GlobalEvent<GameDefine.ActionEvent, int>.Send(EventName.ACTIONEVENT, GameDefine.ActionEvent.Event_Idle, m_RoleID);
        }
    }
    public  void GrenadeFire()
    {
        vp_GlobalEvent.Send(EventName.UITHROWGRENADE);
        runDir = (int)m_animator.GetFloat("Dir");
        GrenadeFire(Vector3.zero);

    }

    protected virtual void GrenadeFire(Vector3 _value)
    {
        // The incoming argument is ignored. The target comes from the GETSIGHTPOINT reply, and
        // AniGrenadeFire later throws toward it.
        vp_GlobalEvent<GameDefine.ActionEvent, int>.Send(EventName.ACTIONEVENT, GameDefine.ActionEvent.Event_GrendeFire, m_RoleID);
        _value = vp_GlobalEventReturn<Vector3>.Send(EventName.GETSIGHTPOINT);
        m_GrenadeFireTarget = _value;
    }
    //投掷物放弃瞄准
    public virtual void GrenadeGiveUp()
    {
        AudioMusicManager.StopEffectByID("fight_grenade_throw");
        DestoryGrenades();
        ChangeWeaponByCurID();
    }

    //投掷手雷动画时间节点处理
    void AniGrenadeFire()
    {
        // Animation callback. m_IsThrowDone makes the throw, the ActionManager notice and the
        // GRENADE_THROWOUT event happen once per aim.
        if (!m_IsThrowDone)
        {
            ThrowGrenades();
            m_ActionManager.GrenadeThrowOut();
            vp_GlobalEvent.Send(EventName.GRENADE_THROWOUT);
            m_IsThrowDone = true;
            if (!AudioMusicManager.CheckIsPlayingEffect("fight_grenade_throw"))
            {
                AudioMusicManager.PlayEffectByID("fight_grenade_throw", GetComponent<AudioSource>());
            }
        }

    }

    public virtual void RPGAim()
    {
        vp_GlobalEvent.Send(EventName.BUTTONFIREUP);//防止瞄准火箭时切换ai挂掉
        vp_GlobalEvent.Send(EventName.UITAKERPG);
		// ID 402 hides the gun renderer before the RPG model is activated in InitRPG.
		ChangeWeaponByID(402);
        InitRPG();
    }

    public virtual void RPGFire()
    {
        vp_GlobalEvent.Send(EventName.UITHROWRPG);
        AudioMusicManager.PlayEffectByID("fight_rocket", GetComponent<AudioSource>());
        FireRPG();
    }

    void RPGRecover()
    {
        vp_GlobalEvent<GameDefine.ActionEvent, int>.Send(EventName.ACTIONEVENT, GameDefine.ActionEvent.Event_Crouch, m_RoleID);
    }

	public void AniEventRPGFireEnd()
	{
        // Uses the XZ positions last written by UpdateRunToTarget. Within 1.5 units it returns to
        // a crouch.
        float _distance = Vector2.Distance(m_CurPosition, m_TargetPosition);
        if (_distance < 1.5f)
        {
            vp_GlobalEvent<GameDefine.ActionEvent, int>.Send(EventName.ACTIONEVENT, GameDefine.ActionEvent.Event_Crouch, m_RoleID);
        }	
	}

    //
    //角色奔跑方法
    //
    public virtual void RunToFirstCover()
    {
        // Starts from index 1 heading left (-1), and CoversManager decides the actual next cover.
        // TurnToTarget uses the target RoleRunToTarget has just written, and because
        // m_IsFirstTarget is true, the smooth turn keeps running until arrival.
        m_DirMove = -1;
        vp_GlobalEvent<GameDefine.ActionEvent, int>.Send(EventName.ACTIONEVENT, GameDefine.ActionEvent.Event_Run, m_RoleID);
        m_IsFirstTarget = true;
        RunDir = -1;
        curIndex = 1;
        RoleRunToTarget();
        TurnToTarget(m_PlayerData.m_TargetPos);
    }
    private void DirRecover()
    {
        // Sets the direction back to right and sends MOVEDIR -1.
        RunDir = 1;
        vp_GlobalEvent<int>.Send(EventName.MOVEDIR, -1);
    }

    protected void TurnToTarget(Vector3 _taegetposition)
    {
        // Only stores the goal. FixedUpdate performs the turn.
        m_RotatetargettPosition = _taegetposition;
        m_IsSmoothRotate = true;
    }

    void EventRotateToCenter(int _tag)
    {
        if (_tag==1)
        {
            TurnToTarget(m_PlayerData.m_TargetPos);
        }
    }

    void FixedUpdate()
    {
        if (m_IsSmoothRotate)
        {
            // A zero offset is skipped, since the role is already at the target. The look rotation
            // gets 90 degrees added to its yaw. The lerp factor is deltaTime times 5, so a 0.02 s
            // step covers about 10% of the remaining angle. After the first cover, the turn lasts
            // a single step.
            m_relativePos = m_RotatetargettPosition - transform.position;
            if (m_relativePos != Vector3.zero)
            {
                m_targetRotation = Quaternion.LookRotation(m_relativePos);
                m_targetRotation = Quaternion.Euler(m_targetRotation.eulerAngles.x, m_targetRotation.eulerAngles.y + 90f, m_targetRotation.eulerAngles.z);
                transform.rotation = Quaternion.Lerp(transform.rotation, m_targetRotation, Time.deltaTime * 5f);
            }
            if (!m_IsFirstTarget)
            {
                m_IsSmoothRotate = false;
            }
        }
    }

    public void DeadHandle()
    {
        // Sets the E_Dead state, forces third person with the scope off and the body shown, and
        // stops firing.
        AudioMusicManager.Play3DEffectByID("player_Dead", GetComponent<AudioSource>());
        PlayerDataManager.GetInstance().m_gameState = GameDefine.E_GameState.E_Dead;
        CameraMoveThird();
        vp_GlobalEvent<bool>.Send(EventName.OPENSNIPEGLASS, false);
        vp_GlobalEvent<bool>.Send(EventName.SHOWPLAYER, true);
        vp_GlobalEvent.Send(EventName.GIVEUPFIRE);
    }


    void GameOverHandle()
    {
        // Drops any grenade and clears pooled audio.
        GrenadeGiveUp();
        AudioMusicManager.ClearPool();
    }

    public void RunByDirection()
    {
        // The MOVEDIR broadcast uses RunDir as RoleRunToTarget has just updated it, and only for
        // the player role.
        RoleRunToTarget();
        
        if (CheckIsPlayRole())
        {
            vp_GlobalEvent<int>.Send(EventName.MOVEDIR, RunDir);
        }
 
    }

    public void RoleRunToTarget()
    {
        // Returns at once if a run is already in progress. It takes the next cover and copies its
        // position, stop flag and world Euler angles into PlayerData. The run starts only when the
        // target is more than 1 unit away; nearer targets only update the data.
        m_IsChangeCover = true;   
        if (m_IsChangeCover)
        {
            if (IsRunToTarget)
            {
                return;
            }

            m_Nextitem = m_coversManager.getNextItem(RunDir, curIndex);
            curIndex = m_coversManager.curIndex;
            RunDir = m_coversManager.RunDir;
            m_PlayerData.m_TargetPos = m_Nextitem.targetPosition;
            m_PlayerData.m_ShouldStop = m_Nextitem.ShouldStop;
            m_PlayerData.m_TarAngle = m_Nextitem.targetTransform.eulerAngles;
            if (Vector3.Distance(m_PlayerData.m_TargetPos, m_animator.transform.position) > 1f)
            {
                IsRunToTarget = true;
                vp_GlobalEvent< GameDefine.ActionEvent, int>.Send(EventName.ACTIONEVENT, GameDefine.ActionEvent.Event_Run,m_RoleID);
            }

        }

    }

    private void UpdateRunToTarget()
    {
        // The distance is measured on the XZ plane, ignoring height. A target at (3,0,4) with the
        // role at (0,5,0) gives 5, which is not close. Under 1.5 units the slide starts and the
        // run flag clears.
        if (IsRunToTarget)
        {
            m_Curitem.targetPosition = m_PlayerData.m_TargetPos;
            m_Curitem.ShouldStop = m_PlayerData.m_ShouldStop;
            m_CurPosition.x = m_Curitem.targetPosition.x;
            m_CurPosition.y = m_Curitem.targetPosition.z;
            m_TargetPosition.x = m_animator.transform.position.x;
            m_TargetPosition.y = m_animator.transform.position.z;

            float _distance = Vector2.Distance(m_CurPosition, m_TargetPosition);
            if (_distance < 1.5f)
            {
                IsRunToTarget = false;
                vp_GlobalEvent.Send(EventName.SLIDEBEGIN);
                vp_GlobalEvent<GameDefine.ActionEvent, int>.Send(EventName.ACTIONEVENT, GameDefine.ActionEvent.Event_Slide, m_RoleID);
            }

            if (!IsRunToTarget)
            {
                // At a pass-through cover with a valid index, the next cover is loaded into
                // PlayerData, using local Euler angles here, but IsRunToTarget stays false. A stop
                // cover or an out-of-range index calls reachTarget.
                if (!m_Curitem.ShouldStop && curIndex >= 0 && curIndex < m_coversManager.GetPosListCount())
                {
                    m_Nextitem = m_coversManager.getNextItem(RunDir, curIndex);
                    curIndex = m_coversManager.curIndex;
                    RunDir = m_coversManager.RunDir;
                    m_PlayerData.m_TarAngle = m_Nextitem.targetTransform.localEulerAngles;
                    m_PlayerData.m_TargetPos = m_Nextitem.targetPosition;
                    m_PlayerData.m_ShouldStop = m_Nextitem.ShouldStop;
                }
                else
                {
                    IsRunToTarget = false;
                    reachTarget();
                }
            }
        }


    }

    //动画调用
    public void SwapWeapon()
    {
        // Animation callback that applies the slot stored from SWAPWEAPON. It then refreshes the
        // camera mode and marks the statistics as having used more than one weapon.
        SwapWeapon(m_SwapPos);
        if (m_PlayerData.m_IsFirst)
        {
            CameraController.CameraMoveFirst();
        }
        else
        {
            CameraController.CameraMoveThird();
        }
        GameStatistics.setOnlyUseWeapon(false);
    }

    public void SwapWeaponEnd()
    {
        // Turns sniper aim on only for a sniper in first person, and off for any non-sniper; a
        // sniper in third person keeps its current aim state.
        if ((int)m_PlayerData.WeaponData.wpn_type == (int)GameDefine.EN_WPN_TYPE.E_SNIPE)//狙击枪
        {
            if (m_PlayerData.m_IsFirst)
            {
                vp_GlobalEvent<bool>.Send(EventName.SNIPERAIM, true);
            }
        }
        else
        {
            vp_GlobalEvent<bool>.Send(EventName.SNIPERAIM, false);
        }
   
        vp_GlobalEvent.Send(EventName.CHANGEWEAPONFINISH);
    }
    private void SetChangeWeaponPos(int _pos)
    {
        m_SwapPos = _pos;
    }
    private int EventGetPlayerCurState()
    {
        return m_animator.GetInteger("State");
    }
    public virtual void SwapWeapon(int _value)
    {
        vp_GlobalEvent.Send(EventName.BUTTONFIREUP);
        AudioMusicManager.PlayEffectByID("wpn_switch", GetComponent<AudioSource>());
        // PlayerData is switched first so WeaponData names the new weapon. The temporary instance
        // only lends its mesh and material to m_playerGun and is then destroyed.
        m_PlayerData.ChangeWeapon(_value);
        m_ReloadCount = m_PlayerData.WeaponData.Weapon_reload_speed;
        m_weaponPath.Append(path);
        m_weaponPath.Append(m_PlayerData.WeaponData.wpn_model);
        GameObject go = Instantiate(Resources.Load(m_weaponPath.ToString())) as GameObject;
        m_playerGun.GetComponent<MeshFilter>().mesh = go.GetComponent<MeshFilter>().mesh;
        m_playerGun.GetComponent<Renderer>().material = go.GetComponent<Renderer>().material;
        m_weaponPath.Remove(0, m_weaponPath.Length);
        Destroy(go);
        ShowSniperAimCross();
        CameraController.ChangeWeapon();
    }

    /// <summary>
    /// 安全   切换作用需要配合ChangeWeaponByCurID
    /// </summary>
    public void ChangeWeaponByCurID()
    {
        // The weapon ID comes from HeroData, so the model matches the current data.
        ChangeWeaponByID((int)m_PlayerData.HeroData.hero_cur_weaponID);
    }

    /// <summary>
    /// 危险  作用只改变武器模型 需要切换数据可以使用ChangeWeaponByCurID（）
    /// </summary>
    /// <param name="_weaponID"></param>
    public void ChangeWeaponByID(int _weaponID)//以改变当前武器为目的   会改变仅仅是当前武器外观
    {
        // For IDs other than 401 and 402, the ID only chooses the branch: the model loaded is
        // PlayerData.WeaponData's. The data must therefore be switched before calling.
        if (_weaponID == 401)
        {
            m_curweapon = CurWeapon.E_Grenade;
            Renderer _playrenderer = m_playerGun.transform.GetComponent<Renderer>();
            _playrenderer.enabled = false;
        }
		else if(_weaponID == 402)
		{
            if(m_playerGun == null)
            {
                LogSystem.Logger.LogError("m_playerGun is null");
                return;
            }
			m_curweapon = CurWeapon.E_RPG;
			Renderer _playrenderer = m_playerGun.transform.GetComponent<Renderer>();
            if (_playrenderer)
            {
                _playrenderer.enabled = false;
            }
            else
            {
                LogSystem.Logger.LogError("m_playerGun get Render failed!");
            }
		}
        else
        {
            m_weaponPath.Append(path);
            m_weaponPath.Append(m_PlayerData.WeaponData.wpn_model);
            if ((int)m_PlayerData.WeaponData.wpn_type == (int)GameDefine.EN_WPN_TYPE.E_SNIPE)//狙击枪
            {
                m_curweapon = CurWeapon.E_Sniper;
            }
            else
            {
                m_curweapon = CurWeapon.E_Gun;
            }
            GameObject go = Instantiate(Resources.Load(m_weaponPath.ToString())) as GameObject;
            if (go!=null)
            {
                m_playerGun.GetComponent<MeshFilter>().mesh = go.GetComponent<MeshFilter>().mesh;
                m_playerGun.GetComponent<Renderer>().material = go.GetComponent<Renderer>().material;
                m_weaponPath.Remove(0, m_weaponPath.Length);
                Destroy(go);
            }
            
            // Re-shows the gun, which the grenade and RPG branches hide.
            Renderer _playrenderer = m_playerGun.transform.GetComponent<Renderer>();
            _playrenderer.enabled = true;
        }
      
    }

    public void ReloadSpecialClip(bool _IsLoad)
    {
        m_PlayerData.WeaponData.m_IsLoadSpecialBullet = _IsLoad;
    }

    void EventRoleCrouch(bool _value)
    {
        // True sends crouch, false sends idle.
        if (_value)
        {
            vp_GlobalEvent<GameDefine.ActionEvent, int>.Send(EventName.ACTIONEVENT, GameDefine.ActionEvent.Event_Crouch, m_RoleID);
        }
        else
        {
            vp_GlobalEvent<GameDefine.ActionEvent, int>.Send(EventName.ACTIONEVENT, GameDefine.ActionEvent.Event_Idle, m_RoleID);
        }
    }
    void EventReloadClip(int _type)
    {
       
        // Stores the reload type before the upper-body reload action is sent.
        m_ReloadType = _type;
        vp_GlobalEvent<GameDefine.ActionEvent, int>.Send(EventName.UPACTIONEVENT, GameDefine.ActionEvent.Event_Reload, m_RoleID);
    }

    void EventReloadSpecialClip(bool _IsLoad)
    {
        ReloadSpecialClip(_IsLoad);
    }
    void EventLeftMove()
    {
        // Ignored mid-run. LeftMoveAct is what clears m_IsReachEnd and sets RunDir.
        if (!m_IsReachEnd)
        {
            return;
        }
        m_DirMove = -1;
        vp_GlobalEvent<GameDefine.ActionEvent, int>.Send(EventName.ACTIONEVENT, GameDefine.ActionEvent.Event_Run, m_RoleID);
    }
    public  void LeftMoveAct()
    {
        m_IsReachEnd = false;
        RunDir = -1;
        vp_GlobalEvent<float, int>.Send(EventName.ROLEACTIONDIR, -1f, m_RoleID);
    }
    void EventRightMove()
    {
        // Ignored mid-run, like EventLeftMove. RightMoveAct sets the direction.
        if (!m_IsReachEnd)
        {
            return;
        }
        m_DirMove = 1;
        vp_GlobalEvent<GameDefine.ActionEvent, int>.Send(EventName.ACTIONEVENT, GameDefine.ActionEvent.Event_Run, m_RoleID);
    }
    public void RightMoveAct()
    {
        m_IsReachEnd = false;
        RunDir = 1;
        vp_GlobalEvent<float, int>.Send(EventName.ROLEACTIONDIR, 1f, m_RoleID);
    }
 
    void EventShowPlayer(bool _value)
    {
        // Needs a child named "ZJ001" carrying a Renderer.
        Renderer _playrenderer = transform.Find("ZJ001").GetComponent<Renderer>();
        _playrenderer.enabled = _value;
    }
    void EventSniperFireAim(bool _value)//_value是关闭
    {
        // Registered for OPENSNIPEGLASS, so the gun is hidden while the scope is open.
        Renderer _playrenderer = m_playerGun.transform.GetComponent<Renderer>();
        _playrenderer.enabled = !_value;
    }
    void EventFire()
    {
        vp_GlobalEvent<GameDefine.ActionEvent, int>.Send(EventName.ACTIONEVENT, GameDefine.ActionEvent.Event_Fire, m_RoleID);
        // Marks in the shared manager that the player has fired.
        PlayerDataManager.GetInstance().m_IsPlayerShoot = true;
    }

    void EventIdle()
    {
        vp_GlobalEvent<GameDefine.ActionEvent, int>.Send(EventName.ACTIONEVENT, GameDefine.ActionEvent.Event_Idle, m_RoleID);
    }
    void EventFireUp()
    {
        vp_GlobalEvent<GameDefine.ActionEvent, int>.Send(EventName.ACTIONEVENT, GameDefine.ActionEvent.Event_Idle, m_RoleID);
    }
    void EventGrenadeAim()
    {
        vp_GlobalEvent<GameDefine.ActionEvent, int>.Send(EventName.ACTIONEVENT, GameDefine.ActionEvent.Event_GrendeAim, m_RoleID);
    }

    void LM()
    {
        // LM sends RIGHTMOVE.
        vp_GlobalEvent.Send(EventName.RIGHTMOVE);
    }

    void EventGrenadeFire(Vector3 _value)
    {
        vp_GlobalEvent<GameDefine.ActionEvent, int>.Send(EventName.ACTIONEVENT, GameDefine.ActionEvent.Event_GrendeFire, m_RoleID);
    }

    void EventGrenadeGiveUp()
    {
        
    }
    void EventSwapWeapon(int _value)
    {
        vp_GlobalEvent<GameDefine.ActionEvent, int>.Send(EventName.UPACTIONEVENT, GameDefine.ActionEvent.Event_Swap, m_RoleID);
    }

    bool EventRunState()
    {
        // Answers RUNSTATE with the cover-change flag.
        return m_IsChangeCover;
    }

    int GetWeaponType()
    {
        // Answers WEAPONTYPE with the current weapon ID, not its type.
        return (int)m_PlayerData.HeroData.hero_cur_weaponID;
    }


    void EventGameSucess()
    {
        // Pending shake removals are cancelled and the shake is cleared before the victory pose.
        // m_IsGameOver then stops Update, and the base rotation is restored.
        TimerUtil.CancelAll("RemoveShock");
        RemoveShock();
        CameraMoveThird();
        vp_GlobalEvent<GameDefine.ActionEvent, int>.Send(EventName.ACTIONEVENT, GameDefine.ActionEvent.Event_UpIdle, m_RoleID);        
        vp_GlobalEvent<GameDefine.ActionEvent, int>.Send(EventName.ACTIONEVENT, GameDefine.ActionEvent.Event_Victory, m_RoleID);
        vp_GlobalEvent<GameDefine.E_EffectType>.Send(EventName.ROLEEFFECT, GameDefine.E_EffectType.E_Vectory);
        m_IsGameOver = true;
        transform.localEulerAngles = m_limitOrgAngles;
        PlayerDataManager.GetInstance().m_IsGameOver = true;
        vp_GlobalEvent<int>.Send(EventName.MOVEDIR, -1);
        AudioMusicManager.ClearPool();
        AudioMusicManager.Play3DEffectByID("fight_yes", GetComponent<AudioSource>());
        m_PlayerData.DataGameOver();

    }

    void EventRoleDead()
    {
        // The mask and GIVEUPFIRE run on every call. The death handling inside runs only while the
        // game is not already over.
        BattleUIManager.Instance.HideEventMask(false, BattleUIManager.HideMaskType.E_commom);
        vp_GlobalEvent.Send(EventName.GIVEUPFIRE);
        if (!PlayerDataManager.GetInstance().m_IsGameOver)
        {
            GameOverHandle();
            
            vp_GlobalEvent<GameDefine.ActionEvent, int>.Send(EventName.ACTIONEVENT, GameDefine.ActionEvent.Event_Dead, m_RoleID);
            PlayerDataManager.GetInstance().m_IsGameOver = true;
        }

    }

    void EventRPGAim()
    {
        vp_GlobalEvent<GameDefine.ActionEvent, int>.Send(EventName.ACTIONEVENT, GameDefine.ActionEvent.Event_RPGAim, m_RoleID); 
    }

    void EventRPGFire()
    {
        vp_GlobalEvent<GameDefine.ActionEvent, int>.Send(EventName.ACTIONEVENT, GameDefine.ActionEvent.Event_RPGFire, m_RoleID);
    }

    void EventRPGGiveUp()
    {
        // Restores the current weapon model before the RPG is destroyed.
        ChangeWeaponByID((int)m_PlayerData.HeroData.hero_cur_weaponID);
        DestoryRPG();
    }

    void EventAvatarSkill()
    {     
        vp_GlobalEvent<GameDefine.ActionEvent, int>.Send(EventName.ACTIONEVENT, GameDefine.ActionEvent.Event_AvatarSkill, m_RoleID);
    }

    void EventResurgence()//主角复苏后 让动画管理脚本恢复站立贴于掩体状态
    {
        vp_TargetEvent.Send(this.gameObject, EventName.RESURGENCE, vp_TargetEventOptions.DontRequireReceiver);
        vp_GlobalEvent<GameDefine.ActionEvent, int>.Send(EventName.UPACTIONEVENT, GameDefine.ActionEvent.Event_Crouch, m_RoleID);

        // Disabling then re-enabling resets the agent after revival.
        agent.enabled = false;
        agent.enabled = true;
    }

    protected virtual void EventSkillAddHp()
    {
        AudioMusicManager.PlayEffectByID("fight_add_hp", GetComponent<AudioSource>());
        vp_GlobalEvent.Send(EventName.UIADDHP);
        // The heal is AddFactor times a random value between the item's lower and upper bounds,
        // times max HP, truncated. Factor 1, a roll of 0.2 and max HP 500 add 100.
        float _num = m_PlayerData.ItemData3.AddFactor*UnityEngine.Random.Range(m_PlayerData.ItemData3.Item_damage_lower, m_PlayerData.ItemData3.Item_damage_upper);
        m_PlayerData.ChangeHp((int)(m_PlayerData.HeroData.GetHeroMaxHP()*_num));
       
    }

    public virtual PlayerData GetPlayerData()
    {
        // Logs and returns null when no PlayerData is set.
        if (m_PlayerData == null)
        {
            LogSystem.Logger.LogError("m_PlayerData is null");
            return null;
        }
        return m_PlayerData;
    }

    public void AddShock()
    {
        // Input is blocked at once and the shake begins 0.5 s later. RemoveShock runs after 2.5 s
        // more and unblocks touch.
        BattleUIManager.Instance.HideEventMask(false, BattleUIManager.HideMaskType.E_commom);
        BattleUIManager.Instance.SetTouchEnable(false);
        TimerUtil.In(0.5f, DelayShack);
    }

    public void DelayShack()
    { 
        // After game over no shake starts and the event mask is shown again.
        if (!PlayerDataManager.GetInstance().m_IsGameOver)  //角色死亡后不需要在震动屏幕
        {
            CameraController.BeginDetlaShack();
            ShockScreenCtrl.Instance.AddShock(5001, 0);
            TimerUtil.In(2.5f, RemoveShock);
        }
        else
        {
            BattleUIManager.Instance.HideEventMask(true, BattleUIManager.HideMaskType.E_commom);
        }
    }
    void RemoveShock()
    {
        // Callers cancel pending "RemoveShock" timers before calling it directly.
        ShockScreenCtrl.Instance.RemoveShock(5001);
        CameraController.EndDetlaShack();
        BattleUIManager.Instance.SetTouchEnable(true);
    }

    private void SendMessageDelay(GameDefine.ActionEvent _type, float _delay = 0.2f)
    {
        // The action is boxed through TimerUtil and unboxed in SendMsg after the delay, 0.2 s by
        // default.
        TimerUtil.In(_delay, SendMsg, _type);
    }
    private void SendMsg(object _value)
    {
        GameDefine.ActionEvent _a = (GameDefine.ActionEvent)_value;
        vp_GlobalEvent<GameDefine.ActionEvent, int>.Send(EventName.UPACTIONEVENT, _a, m_RoleID);
    }

    public GameDefine.RoleActionType GetCurState()
    {
        // Only layer 0 states named crouchleftforword or crouchrightforword count as a crouch; the
        // result is also stored in PlayerData.
        if (m_animator.GetCurrentAnimatorStateInfo(0).IsName("crouchleftforword") || m_animator.GetCurrentAnimatorStateInfo(0).IsName("crouchrightforword"))
        {
            m_PlayerData.m_actionState = GameDefine.RoleActionType.E_Crouch;
        }
        else
        {
            m_PlayerData.m_actionState = GameDefine.RoleActionType.E_Empty;
        }

        return m_PlayerData.m_actionState;
    }


    void OnDestroy()
    {
        // Drops every global handler so the static event tables do not keep calling this destroyed
        // object.
        UnregisterAll();
    }
    public void RegisterAll()
    {
        // SWAPWEAPON has two handlers: SetChangeWeaponPos stores the slot and EventSwapWeapon
        // starts the swap action. Each Register here needs a matching Unregister in UnregisterAll.
        vp_GlobalEvent<int>.Register(EventName.SWAPWEAPON, SetChangeWeaponPos);
        vp_GlobalEvent<bool>.Register(EventName.CROUCH, EventRoleCrouch);
        vp_GlobalEvent<int>.Register(EventName.RELOADCLIP, EventReloadClip);
        vp_GlobalEvent<bool>.Register(EventName.RELOADSPECIALCLIP, EventReloadSpecialClip);
        vp_GlobalEvent.Register(EventName.LEFTMOVE, EventLeftMove);
        vp_GlobalEvent.Register(EventName.RIGHTMOVE, EventRightMove);
        vp_GlobalEvent.Register(EventName.GRENADE_AIM, EventGrenadeAim);
        vp_GlobalEvent<Vector3>.Register(EventName.GRENADE_FIRE, EventGrenadeFire);
        vp_GlobalEvent.Register(EventName.GRENADE_GIVEUP, EventGrenadeGiveUp);
        vp_GlobalEvent<bool>.Register(EventName.OPENSNIPEGLASS, EventSniperFireAim);
        vp_GlobalEvent<bool>.Register(EventName.SHOWPLAYER, EventShowPlayer);
        vp_GlobalEvent.Register(EventName.FIRE, EventFire);
        vp_GlobalEvent.Register(EventName.FIREUP, EventFireUp);
        vp_GlobalEvent.Register(EventName.IDLE, EventIdle);
        vp_GlobalEventReturn<bool>.Register(EventName.RUNSTATE, EventRunState);
        vp_GlobalEvent<int>.Register(EventName.SWAPWEAPON, EventSwapWeapon);
        vp_GlobalEventReturn<int>.Register(EventName.WEAPONTYPE, GetWeaponType);
        vp_GlobalEventReturn<PlayerData>.Register(EventName.GETPLAYERDATA, GetPlayerData);
        vp_GlobalEvent.Register(EventName.SKILLADDHP, EventSkillAddHp);
        vp_GlobalEvent.Register(EventName.GAMESUCESS, EventGameSucess);
        vp_GlobalEvent.Register(EventName.GAMEFAIL_ROLEDEAD, EventRoleDead);
        vp_GlobalEvent.Register(EventName.RPG_AIM, EventRPGAim);
        vp_GlobalEvent.Register(EventName.RPG_FIRE, EventRPGFire);
        vp_GlobalEvent.Register(EventName.RPG_GIVEUP, EventRPGGiveUp);
        vp_GlobalEventReturn<GameObject>.Register(EventName.RIGHTHAND, EventGethand);
        vp_GlobalEvent.Register(EventName.RESURGENCE, EventResurgence);
        vp_GlobalEvent<int, int>.Register(EventName.SENDGUIDEAWARD, EventGUIDEAWARD);
        vp_GlobalEvent.Register(EventName.REACHTARGET, EventReachTarget);
        vp_GlobalEvent.Register(EventName.NEWLEVEL, SetCovers);
        vp_GlobalEvent<int>.Register(EventName.ROTATETOCENTER, EventRotateToCenter);
        vp_GlobalEvent.Register(EventName.RELEASSKILL, EventAvatarSkill);
        vp_GlobalEventReturn<GameDefine.RoleActionType>.Register(EventName.ROLESTATE, GetCurState);
        vp_GlobalEvent<int>.Register("GUIDE_STATE", GuideState);
    }
    private void UnregisterAll()
    {
        vp_GlobalEvent<int>.Unregister(EventName.SWAPWEAPON, SetChangeWeaponPos);
        vp_GlobalEvent<bool>.Unregister(EventName.CROUCH, EventRoleCrouch);
        vp_GlobalEvent<int>.Unregister(EventName.RELOADCLIP, EventReloadClip);
        vp_GlobalEvent<bool>.Unregister(EventName.RELOADSPECIALCLIP, EventReloadSpecialClip);
        vp_GlobalEvent.Unregister(EventName.LEFTMOVE, EventLeftMove);
        vp_GlobalEvent.Unregister(EventName.RIGHTMOVE, EventRightMove);
        vp_GlobalEvent<bool>.Unregister(EventName.OPENSNIPEGLASS, EventSniperFireAim );
        vp_GlobalEvent<bool>.Unregister(EventName.SHOWPLAYER, EventShowPlayer);
        vp_GlobalEvent.Unregister(EventName.FIRE, EventFire);
        vp_GlobalEvent.Unregister(EventName.FIREUP, EventFireUp);
        vp_GlobalEvent.Unregister(EventName.IDLE, EventIdle);
        vp_GlobalEvent.Unregister(EventName.GRENADE_AIM, EventGrenadeAim);
        vp_GlobalEvent<Vector3>.Unregister(EventName.GRENADE_FIRE, EventGrenadeFire);
        vp_GlobalEvent.Unregister(EventName.GRENADE_GIVEUP, EventGrenadeGiveUp);
        vp_GlobalEvent<int>.Unregister(EventName.SWAPWEAPON, EventSwapWeapon);
        vp_GlobalEventReturn<bool>.Unregister(EventName.RUNSTATE, EventRunState);
        vp_GlobalEventReturn<int>.Unregister(EventName.WEAPONTYPE, GetWeaponType);
        vp_GlobalEventReturn<PlayerData>.Unregister(EventName.GETPLAYERDATA, GetPlayerData);
        vp_GlobalEvent.Unregister(EventName.SKILLADDHP,EventSkillAddHp);
        vp_GlobalEvent.Unregister(EventName.GAMESUCESS, EventGameSucess);
        vp_GlobalEvent.Unregister(EventName.GAMEFAIL_ROLEDEAD, EventRoleDead);
        vp_GlobalEvent.Unregister(EventName.RPG_AIM, EventRPGAim);
        vp_GlobalEvent.Unregister(EventName.RPG_FIRE, EventRPGFire);
        vp_GlobalEvent.Unregister(EventName.RPG_GIVEUP, EventRPGGiveUp);
        vp_GlobalEventReturn<GameObject>.Unregister(EventName.RIGHTHAND, EventGethand);
        vp_GlobalEvent.Unregister(EventName.RESURGENCE, EventResurgence);
        vp_GlobalEvent<int, int>.Unregister(EventName.SENDGUIDEAWARD, EventGUIDEAWARD);
        vp_GlobalEvent.Unregister(EventName.REACHTARGET, EventReachTarget);
        vp_GlobalEvent.Unregister(EventName.NEWLEVEL, SetCovers);
        vp_GlobalEvent<int>.Unregister(EventName.ROTATETOCENTER, EventRotateToCenter);
        vp_GlobalEvent.Unregister(EventName.RELEASSKILL, EventAvatarSkill);
        vp_GlobalEventReturn<GameDefine.RoleActionType>.Unregister(EventName.ROLESTATE, GetCurState);
        vp_GlobalEvent<int>.Unregister("GUIDE_STATE", GuideState);
    }

    private void GuideState(int _step)
    {
        //强制下蹲
        if (_step == 33)
        {
            vp_GlobalEvent<GameDefine.ActionEvent, int>.Send(EventName.UPACTIONEVENT, GameDefine.ActionEvent.Event_ForceCrouch, m_RoleID);
        }
    }
}
