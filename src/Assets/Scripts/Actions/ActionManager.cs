/*
 * Runs the action state machine for one role. Awake creates each action, gives it the role ID and
 * RoleController, and subscribes to global events. ACTIONEVENT and UPACTIONEVENT both feed one
 * event queue, and m_EventID is the head of that queue. Each frame, Update checks the active
 * actions against the StateData rule rows for the current event, ends old actions as each row's
 * condition says, starts the target actions, then pops one event. Animation events call the Ani*
 * methods, which unlock actions or queue follow-up events.
 */
using UnityEngine;
using System.Collections.Generic;

public class ActionManager : MonoBehaviour
{
    public Animator m_animator;
    #region BasicAction

    ActionFire m_actFire;

    ActionIdle m_actIdle;

    ActionGrendeAim m_actGrendeAim;

    ActionGrendeFire m_actGrendeFire;

    ActionRun m_actRun;

    ActionSlide m_actSlide;

    ActionCrouch m_actCrouch;

    ActionDead m_actDead;

    ActionReload m_actReload;

    ActionRPGAim m_actRPGAim;
    ActionRPGFire m_actRPGFire;

    ActionSwap m_actSwap;

    ActionVictory m_actVictory;

    ActionUpIdle m_actUpIdle;

    ActionUpEmpty m_actUpEmpty;
    ActionCall m_ActionCall;

    /// <summary>
    /// Update, ActList and ActByActionID scan the actions in this order, so earlier entries are
    /// checked first.
    /// </summary>
    List<BaseAction> m_ActionList = new List<BaseAction>();
    /// <summary>
    /// Awake copies this value into every action, so it must be set before Awake. It also filters
    /// incoming events and direction changes.
    /// </summary>
    public int m_RoleID;

    /// <summary>
    /// Holds the result of the last CheckList call. If no action is active in a frame, the previous
    /// frame's value is kept.
    /// </summary>
    public bool m_AllowAct = true;

    public RoleController m_RoleController;
    #endregion
    #region Event
    /// <summary>
    /// First-in, first-out queue of this role's events. m_EventID tracks its head, or Event_Empty
    /// once the queue is emptied.
    /// </summary>
    List<GameDefine.ActionEvent> m_EventList = new List<GameDefine.ActionEvent>();
    public GameDefine.ActionEvent m_EventID;
    #endregion
    public ActionManager() { }
    void Awake()
    {
        // Reset here so that EventReceve accepts events again.
        PlayerDataManager.GetInstance().m_IsGameOver = false;
        m_animator = GetComponent<Animator>();
        m_RoleController = GetComponent<RoleController>();
        m_actFire = new ActionFire(m_animator);
        m_actIdle = new ActionIdle(m_animator);
        m_actGrendeAim = new ActionGrendeAim(m_animator);
        m_actGrendeFire = new ActionGrendeFire(m_animator);

        m_actRun = new ActionRun(m_animator);
        m_actSlide = new ActionSlide(m_animator);

        m_actCrouch = new ActionCrouch(m_animator);
        m_actDead = new ActionDead(m_animator);

        m_actReload = new ActionReload(m_animator);

        m_actRPGAim = new ActionRPGAim(m_animator);
        m_actRPGFire = new ActionRPGFire(m_animator);

        m_actSwap = new ActionSwap(m_animator);

        m_actVictory = new ActionVictory(m_animator);
        m_actUpIdle = new ActionUpIdle(m_animator);
        m_ActionCall = new ActionCall(m_animator);
        // These two get their controller before OnStart because they start right away. Their
        // m_RoleID is only assigned by the loop below, after OnStart has run.
        m_actUpIdle.m_RoleController = m_RoleController;
        m_actIdle.m_RoleController = m_RoleController;
        m_actUpIdle.OnStart();          
        m_actIdle.OnStart();       

        m_ActionList.Add(m_actIdle);
        m_ActionList.Add(m_actFire);
        m_ActionList.Add(m_actGrendeAim);
        m_ActionList.Add(m_actGrendeFire);
        m_ActionList.Add(m_actRun);
        m_ActionList.Add(m_actSlide);
        m_ActionList.Add(m_actCrouch);
        m_ActionList.Add(m_actDead);
        m_ActionList.Add(m_actReload);
        m_ActionList.Add(m_actRPGAim);
        m_ActionList.Add(m_actRPGFire);
        m_ActionList.Add(m_actSwap);
        m_ActionList.Add(m_actVictory);
        m_ActionList.Add(m_actUpIdle);
        m_ActionList.Add(m_ActionCall);
        //初始化动作
        for (int i = 0; i < m_ActionList.Count; i++)
        {
            m_ActionList[i].m_RoleID = (int)m_RoleID;
            m_ActionList[i].m_RoleController = m_RoleController;
        }
        RegisterAll();
        m_reborn = true;
    }
    public void RegisterAll()
    {
        // Both action channels go to the same EventReceve, so upper-body and lower-body events
        // share one queue and are consumed in arrival order.
        vp_GlobalEvent<float, int>.Register(EventName.ROLEACTIONDIR, EventSetRoleDir);
        vp_GlobalEvent<GameDefine.ActionEvent, int>.Register(EventName.ACTIONEVENT, EventReceve);
        vp_GlobalEvent<GameDefine.ActionEvent, int>.Register(EventName.UPACTIONEVENT, EventReceve);

        vp_GlobalEvent.Register(EventName.NO_REBORN, NoReborn);
    }
    void OnDestroy()
    {
        // The global event table keeps these delegates, so they are removed before each action's
        // OnDestory runs.
        UnregisterAll();
        for (int i = 0; i < m_ActionList.Count; i++)
        {
            m_ActionList[i].OnDestory();
        }
    }
   
    void EventSetRoleDir(float _dir, int _roleID)
    {
        // Direction events for other roles are ignored.
        if (_roleID == m_RoleID)
        {
            m_animator.SetFloat("Dir", _dir);
        }
    }
    void UnregisterAll()
    {
        vp_GlobalEvent<float, int>.Unregister(EventName.ROLEACTIONDIR, EventSetRoleDir);
        vp_GlobalEvent<GameDefine.ActionEvent, int>.Unregister(EventName.ACTIONEVENT, EventReceve);
        vp_GlobalEvent<GameDefine.ActionEvent, int>.Unregister(EventName.UPACTIONEVENT, EventReceve);
        vp_GlobalEvent.Unregister(EventName.NO_REBORN, NoReborn);
    }
    #region AnimatorEvent
    void Start()
    {
    }

    void AniGrenadeFireEnd()
    {
        // Crouch is queued only while layer 0 is still in FireGrenadeTree.
        if (m_animator.GetCurrentAnimatorStateInfo(0).IsName("FireGrenadeTree"))
        {
            vp_GlobalEvent<GameDefine.ActionEvent, int>.Send(EventName.ACTIONEVENT, GameDefine.ActionEvent.Event_Crouch, m_RoleID);
        }        
    }
    void AniEventAimBegin()
    {
    }
    void AniEventFireBegin()
    {
        m_animator.SetFloat("FireSpeed", 4);        
    }

    void AniEventCrouchBegin()
    {
        
    }

    void AniEventReloadBegin()
    {
    }
    void AniEventReloadEnd()
    {

    }
    void AniAvatarCallEnd()
    {
        // After the call animation ends, the role goes to crouch unless the game is over.
        if (PlayerDataManager.GetInstance().m_IsGameOver == false)
        {
            vp_GlobalEvent<GameDefine.ActionEvent, int>.Send(EventName.ACTIONEVENT, GameDefine.ActionEvent.Event_Crouch, m_RoleID);
        }
    }
    void AniEventRPGAimEnd()
    {
        // Animation event that unlocks the RPG aim, so a C_Allow row can end it with T_End.
        m_actRPGAim.m_IsCanChange = true;
    }
    void AniEventRPGFireEnd()
    {
    }
    public virtual void AniEventStandEnd()
    {

    }
    public  void AniGrenadeAimEnd()
    {
    }
    public virtual  void AniGrenadeFire()
    {

    }
    public void GrenadeThrowOut()
    {
        // Marks the grenade as thrown. This unlocks C_Allow transitions and stops
        // ActionGrendeFire's break path from destroying the grenade.
        m_actGrendeFire.m_IsCanChange = true;

    }
    public virtual void AniEventFireEnd()
    {

    }
    public virtual void AniEventSucessEnd()
    {
        vp_GlobalEvent.Send(EventName.POPSUCESSBOARD);
    }
    void NoReborn()
    {
        m_reborn = false;
    }
    /// <summary>
    /// Set false by the NO_REBORN event and only set back to true in Awake. It decides between the
    /// reborn popup and the fail board when the death clip ends.
    /// </summary>
    bool m_reborn = true;
    public virtual void AniEventDieEnd()//死亡退出动画事件
    {
        if (m_reborn)
        {
            PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_ReBorn, true);

        }
        else
        {
            vp_GlobalEvent.Send(EventName.POPFAILBOARD);
        }
    }
    public virtual void AniEventSwapEnd()//换枪动画事件
    {
      // When the swap clip ends, the upper body returns to idle through the UPACTIONEVENT channel.
      vp_GlobalEvent<GameDefine.ActionEvent, int>.Send(EventName.UPACTIONEVENT, GameDefine.ActionEvent.Event_UpIdle, m_RoleID);
    }
    public virtual void AniEventCrouchEnd()//蹲动画事件
    {
    }
    public virtual void AniEventThrowEnd()//投掷手雷
    {
    }
    public virtual  void  ThrowGrenades()
    {

    }
    #endregion
    #region ActionController
    void Update()
    {
        // Only role ID 11 reads the keyboard through Controll.
        if (m_RoleID == 11)//主角要测试
        {
            Controll();
        }
        for (int i = 0; i < m_ActionList.Count; i++)
        {
            m_ActionList[i].Update();
            if (m_ActionList[i].m_Act == true)
            {
                // The first refusal breaks the loop, so later actions skip their Update this frame
                // and no transition runs.
                m_AllowAct = CheckList(m_ActionList[i]);
                //动作队列检查
                if (m_AllowAct == false)
                {
                    break;
                }
            }
        }//检查队列里面动作状态是否可以改变

        // ActionList and ActionIndexList are parallel: entry i pairs an active action with the
        // StateData row it matched. Example: with m_EventID Event_Crouch and Idle active, a row of
        // Event_Crouch, E_Idle, C_Allow and target E_Crouch is collected. ActList then ends Idle
        // with T_End, if Idle can change, and starts the crouch action.
        if (m_AllowAct)
        {
            ActionList.Clear();
            ActionIndexList.Clear();
            for (int j = 0; j < m_ActionList.Count; j++)
            {
                if (m_ActionList[j].m_Act == true)
                {
                    ActList(m_ActionList[j]);
                }
            }
            ActList();
        }
        #region 初始化
        // One queued event is consumed per frame whether or not any rule matched it. The next
        // event, if any, becomes m_EventID for the next frame.
        if (m_EventList.Count > 0)
        {
            m_EventList.RemoveAt(0);
            if (m_EventList.Count > 0)
            {
                m_EventID = m_EventList[0];
            }
            else
            {
                m_EventID = GameDefine.ActionEvent.Event_Empty;
            }
        }
        #endregion
    }
    public void EventReceve(GameDefine.ActionEvent _eventID, int _roleID)
    {
        // Once the game is over, every event is dropped.
        if (PlayerDataManager.GetInstance().m_IsGameOver)
        {
            return;
        }
        if (_roleID == m_RoleID)
        {
            m_EventList.Add(_eventID);
            // m_EventID stays on the oldest queued event, so a newly sent event takes effect only
            // after the earlier ones are popped.
            m_EventID = m_EventList[0];
        }
    }

    /// <summary>
    /// Returns the verdict of the first StateData row that pairs the current event with this
    /// action's type: false for C_NO, true for any other condition. Returns true when no row
    /// matches. StateData's m_EventList, m_ActionList, m_ConditionIDList and m_EndActionList are
    /// read as parallel lists by row index.
    /// </summary>
    public bool CheckList(BaseAction _Action)
    {
        
        for (int i = 0; i < StateData.GetInstance().m_EventList.Count; i++)
        {
            if (StateData.GetInstance().m_EventList[i] == (int)m_EventID && StateData.GetInstance().m_ActionList[i] == (int)_Action.m_ActionType)
            {
                if (StateData.GetInstance().m_ConditionIDList[i] == GameDefine.ConditiopnID.C_NO)
                {
                    return false;
                }
                return true;
            }
        }
        return true;
    }
    List<int> ActionIndexList = new List<int>();
    List<BaseAction> ActionList = new List<BaseAction>();
    /// <summary>
    /// Adds every matching row, not just the first, so one action can yield several pending
    /// transitions.
    /// </summary>
    public void ActList(BaseAction _Action)
    {
        for (int i = 0; i < StateData.GetInstance().m_EventList.Count; i++)
        {
            if (StateData.GetInstance().m_EventList[i] == (int)m_EventID && StateData.GetInstance().m_ActionList[i] == (int)_Action.m_ActionType)
            {
                ActionIndexList.Add(i);
                ActionList.Add(_Action);
            }
        }
    }
    /// <summary>
    /// Applies the pending rows in order. C_NO and C_Allow end the old action with T_End only if
    /// its m_IsCanChange is true; otherwise the remaining rows are dropped for this frame. C_Force
    /// and C_Break end it with T_Break, and C_Reject drops the remaining rows. Any other condition
    /// starts the target without ending the old action.
    /// </summary>
    public void ActList()
    {
        for (int i = 0; i < ActionIndexList.Count; i++)
        {
            int index = ActionIndexList[i];

            switch (StateData.GetInstance().m_ConditionIDList[index])
            {
                case GameDefine.ConditiopnID.C_NO:
                case GameDefine.ConditiopnID.C_Allow://下一个动作可以执行
                    if (ActionList[i].m_IsCanChange == true)
                    {
                        ActionList[i].OnEnd(GameDefine.ActionEndType.T_End);

                    }
                    else
                    {
                        return;
                    }
                    break;
                case GameDefine.ConditiopnID.C_Force://下一个动作强制执行
                    ActionList[i].OnEnd(GameDefine.ActionEndType.T_Break);
                    break;
                case GameDefine.ConditiopnID.C_Break://下一个动作原地立刻执行
                    ActionList[i].OnEnd(GameDefine.ActionEndType.T_Break);
                    break;
                case GameDefine.ConditiopnID.C_Reject://下一个动作不能执行
                    return;
                  default:
                    break;
            }
            ActByActionID(StateData.GetInstance().m_EndActionList[index]);
        }
    }


   
    /// <summary>
    /// Passes the start request to each action of the given type. If no action has that type,
    /// nothing happens.
    /// </summary>
    public void ActByActionID(GameDefine.RoleActionType _actionID)
    {
        for (int i = 0; i < m_ActionList.Count; i++)
        {
            if (m_ActionList[i].m_ActionType == _actionID)
            {
                m_ActionList[i].EventActionReceve(_actionID, m_RoleID);
            }
        }
    }

    bool m_IsFire = false;
    /// <summary>
    /// Keyboard bindings that send this role's events. Swap and Reload go on UPACTIONEVENT; the
    /// others go on ACTIONEVENT.
    /// </summary>
    public virtual void Controll()
    {
        if (Input.GetKeyDown("g"))
        {
            vp_GlobalEvent<GameDefine.ActionEvent, int>.Send(EventName.ACTIONEVENT, GameDefine.ActionEvent.Event_GrendeAim, m_RoleID);
        }
        else if (Input.GetKeyUp("g"))
        {
        }

        if (Input.GetKeyDown("s"))
        {
            vp_GlobalEvent<GameDefine.ActionEvent, int>.Send(EventName.ACTIONEVENT, GameDefine.ActionEvent.Event_Slide, m_RoleID);
        }
        else if (Input.GetKeyUp("s"))
        {
        }


        if (Input.GetButtonDown("Fire1"))
        {
        }

        if (Input.GetKeyDown("space"))
        {
            vp_GlobalEvent<GameDefine.ActionEvent, int>.Send(EventName.ACTIONEVENT, GameDefine.ActionEvent.Event_GrendeFire, m_RoleID);
        }
        else if (Input.GetKeyUp("space"))
        {
        }

        if (Input.GetKeyDown("f"))
        {
            m_IsFire = true;
        }
        else if (Input.GetKeyUp("f"))
        {
            m_IsFire = false;
            vp_GlobalEvent<GameDefine.ActionEvent, int>.Send(EventName.ACTIONEVENT, GameDefine.ActionEvent.Event_Idle, m_RoleID);
        }
        // While f is held, Fire is sent every frame; releasing f sends Idle once.
        if (m_IsFire == true)
        {
            vp_GlobalEvent<GameDefine.ActionEvent, int>.Send(EventName.ACTIONEVENT, GameDefine.ActionEvent.Event_Fire, m_RoleID);

        }
        if (Input.GetKeyDown("r"))
        {
            vp_GlobalEvent<GameDefine.ActionEvent, int>.Send(EventName.ACTIONEVENT, GameDefine.ActionEvent.Event_RPGAim, m_RoleID);

        }
        if (Input.GetKeyDown("t"))
        {
            vp_GlobalEvent<GameDefine.ActionEvent, int>.Send(EventName.ACTIONEVENT, GameDefine.ActionEvent.Event_RPGFire, m_RoleID);

        }
        if (Input.GetKeyDown("a"))
        {
            vp_GlobalEvent<GameDefine.ActionEvent, int>.Send(EventName.ACTIONEVENT, GameDefine.ActionEvent.Event_Run, m_RoleID);
        }
        else if (Input.GetKeyUp("a"))
        {
        }

        if (Input.GetKeyDown("d"))
        {
            vp_GlobalEvent<GameDefine.ActionEvent, int>.Send(EventName.ACTIONEVENT, GameDefine.ActionEvent.Event_Crouch, m_RoleID);
        }

        if (Input.GetKeyUp("e"))
        {
            vp_GlobalEvent<GameDefine.ActionEvent, int>.Send(EventName.ACTIONEVENT, GameDefine.ActionEvent.Event_Idle, m_RoleID);
        }
        if (Input.GetKeyUp("q"))
        {
            vp_GlobalEvent<GameDefine.ActionEvent, int>.Send(EventName.UPACTIONEVENT, GameDefine.ActionEvent.Event_Swap, m_RoleID);
        }
        if (Input.GetKeyUp("w"))
        {
            vp_GlobalEvent<GameDefine.ActionEvent, int>.Send(EventName.UPACTIONEVENT, GameDefine.ActionEvent.Event_Reload, m_RoleID);
        }
        if (Input.GetKeyUp("v"))
        {
            vp_GlobalEvent<GameDefine.ActionEvent, int>.Send(EventName.ACTIONEVENT, GameDefine.ActionEvent.Event_Victory, m_RoleID);
        }
        if (Input.GetKeyUp("o"))
        {
            vp_GlobalEvent<GameDefine.ActionEvent, int>.Send(EventName.ACTIONEVENT, GameDefine.ActionEvent.Event_Dead, m_RoleID);
        }
        if (Input.GetKeyUp("p"))
        {
            vp_GlobalEvent<GameDefine.ActionEvent, int>.Send(EventName.ACTIONEVENT, GameDefine.ActionEvent.Event_Reborn, m_RoleID);
        }


        if (Input.GetKeyDown("d"))
        {
            vp_GlobalEvent<GameDefine.ActionEvent, int>.Send(EventName.ACTIONEVENT, GameDefine.ActionEvent.Event_Crouch, m_RoleID);
        }

        if (Input.GetKeyDown("c"))
        {
            vp_GlobalEvent<int,int>.Send(EventName.SENDGUIDEAWARD, 1, 1104040);
        }


    }
    #endregion
}
