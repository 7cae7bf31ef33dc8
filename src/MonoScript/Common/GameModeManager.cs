/*
 * Holds the current level's game mode in a static int and turns end-of-battle events into the
 * matching result flow. Instance lazily creates a host GameObject carrying this component. Awake
 * registers global event handlers that OnDestroy removes. A failure goes from GAMEFAIL_NODEAD to
 * EventGameFall, which sends POPFAILBOARD back to ShowFailBoard here. Success events reach
 * GameEnd, the shared teardown that stops enemies, hides battle controls and sends GAME_END.
 */
using UnityEngine;

//游戏模式判断管理
public class GameModeManager : MonoBehaviour {
    private static GameModeManager m_instance;

    private GameModeManager() {
    }

    /// <summary>
    /// Unity's overloaded null check is true once the stored component is destroyed, so the next
    /// access builds a fresh GameObject; a copy placed in a scene is never stored here.
    /// </summary>
    public static GameModeManager Instance {
        get {
            if (m_instance == null) {
                GameObject gameObject = new GameObject("GameModeManager");
                m_instance = gameObject.AddComponent<GameModeManager>();
            }
            return m_instance;
        }
    }
    public enum E_MODE
    {
        NONE = -1,
        NORMAL = 1,             //常规模式
        BUST = 2,               //爆破模式
        SAVE_PEOPLE = 3,        //救人模式
        DARK_KILL = 4,          //暗杀模式
        GUARD = 5,              //守护模式
        BOSS = 6,               //boss模式
    }

    /// <summary>
    /// Static, so the mode outlives a rebuilt singleton. It starts at 0, which matches no E_MODE
    /// member, so before Init or the setter HavePeople is false, GetLevelTarget returns 0 and
    /// success takes the generic branch.
    /// </summary>
    private static int m_gameMode;

    public static int GameMode {
        get { return m_gameMode; }
        set {
            m_gameMode = value;
        }
    }
    
    /// <summary>
    /// 初始化模式
    /// </summary>
    public void Init() {
		m_gameMode = level.Instance().getIntById(GlobalData.levelNum.ToString(), "level_mode");
    }

	
    void Awake() {
        // Each registration is paired with an Unregister in OnDestroy using the same method;
        // adding one without the other leaves the global event calling a destroyed component.
        vp_GlobalEvent.Register(EventName.POPSUCESSBOARD, ShowSucessBoard);
        vp_GlobalEvent.Register(EventName.POPFAILBOARD, ShowFailBoard);
        vp_GlobalEvent.Register(EventName.GAMEFAIL_NODEAD, EventGameFall);
		vp_GlobalEvent< EnemyModel>.Register(EventName.GAMEFAIL_MODE, EventGameFailMode);
		vp_GlobalEvent< EnemyModel>.Register(EventName.GAMESUCESS_MODE, EventGameSucessMode);
		vp_GlobalEvent<bool>.Register (EventName.DISABLE_BATTLEUI, DisableBattleUI);
		vp_GlobalEvent.Register(EventName.ENDLESS_BOARD, ShowEndLessBoard);
    }

    void OnDestroy() {
        vp_GlobalEvent.Unregister(EventName.POPSUCESSBOARD, ShowSucessBoard);
        vp_GlobalEvent.Unregister(EventName.POPFAILBOARD, ShowFailBoard);
        vp_GlobalEvent.Unregister(EventName.GAMEFAIL_NODEAD, EventGameFall);
		vp_GlobalEvent< EnemyModel>.Unregister(EventName.GAMEFAIL_MODE, EventGameFailMode);
		vp_GlobalEvent< EnemyModel>.Unregister(EventName.GAMESUCESS_MODE, EventGameSucessMode);
		vp_GlobalEvent<bool>.Unregister (EventName.DISABLE_BATTLEUI, DisableBattleUI);
		vp_GlobalEvent.Unregister(EventName.ENDLESS_BOARD, ShowEndLessBoard);
    }

	//关卡目标数量
	public static int GetLevelTarget(EnemyModel.E_ENEMY_TYPE et) {
		// Counts rows of the current level's CSV whose enemy_ID has this enemy_type, only in
		// assassination mode; other modes return 0. Three rows where two enemies match give 2.
		int num = 0;
		CSVReader company = ConfigManager.GetCsvData("level_"+GlobalData.levelNum.ToString());
		if(m_gameMode == (int)E_MODE.DARK_KILL) {
			for(int i=0; i<company.num(); i++) {
				string enemy_id = company.get(i, "enemy_ID");
				int enemy_type = enemy.Instance().getIntById(enemy_id, "enemy_type");
				if (enemy_type == (int)et) {
					num++;
				}
			}
		}
		return num;
	}


	//读取失败事件
	void EventGameFailMode(EnemyModel enemyModel) {
		// Hostage modes and assassination pick different failure screens; bust mode re-enters the
		// shared failure path through GAMEFAIL_NODEAD, and normal and boss modes do nothing here.
		if(m_gameMode == (int)E_MODE.SAVE_PEOPLE || m_gameMode==(int)E_MODE.GUARD) {
			EndModeF1.Instance.SetModel(enemyModel, "Hostages die, game fails");
		}
		else if (m_gameMode == (int)E_MODE.DARK_KILL){
			EndModeF2.Instance.SetModel(enemyModel, "Assassination target reaches the end, the game fails");
		}
		else if(m_gameMode == (int)E_MODE.BUST) {//控制点被摧毁
			vp_GlobalEvent.Send(EventName.GAMEFAIL_NODEAD);
		}
	}

	//读取胜利事件
	void EventGameSucessMode(EnemyModel enemyModel) {
		if(m_gameMode == (int)E_MODE.DARK_KILL) {
			// Assassination also fills TotalCount with the level's escaping-target count before
			// the model is set; apart from that the branches run the same two calls.
			EndModeS1.Instance.TotalCount = GetLevelTarget(EnemyModel.E_ENEMY_TYPE.ESCAPEENMEY);
			EndModeS1.Instance.SetModel(enemyModel);
			GameEnd();
		}
        else if (m_gameMode == (int)E_MODE.BOSS)
        {
			// 斩杀事件
			EndModeS1.Instance.SetModel(enemyModel);
			GameEnd();
        }else {//成功判定
			EndModeS1.Instance.SetModel(enemyModel);
			GameEnd();
		}
   }

    public bool HavePeople() {
        bool HavePeople = GameMode == (int)E_MODE.SAVE_PEOPLE || GameMode == (int)E_MODE.GUARD;
        return HavePeople;
    }

    public int GetKidnapId(string enemyid) {
		CSVReader company = ConfigManager.GetCsvData("level_" + GlobalData.levelNum);
        // Replace removes every occurrence, so "enemy12" becomes "12", the row key for kidnap_ID.
        string enemyId = enemyid.Replace("enemy", string.Empty);
		int kidnapid = company.getIntById(enemyId, "kidnap_ID");
        return kidnapid;
    }


    /// <summary>
    /// head 1 aims at the hit point, 2 at the first body point, any other value at the root. The
    /// Unity bool test is false for a null or destroyed component, so a missing point falls back to
    /// the owner's transform.
    /// </summary>
    public Transform GetEnemyTarget(int head) {
        Transform player = null;
        // Guard mode targets the escorted person with id "1"; with no such person null is
        // returned, and head 2 without body points or an unknown head returns this manager's own
        // transform.
        if (m_gameMode == (int)E_MODE.GUARD) {
            EnemyModel peop = EnemyBornManager.Instance.GetPeople("1");
            if (peop != null) {
                if (head == 1) {

                    HitPoint pointTarge = peop.HitPoint;
                    player = (pointTarge) ? pointTarge.transform : peop.transform;
                } else if (head == 2) {
                    if (peop.BodyPoint != null && peop.BodyPoint.Length > 0) {
                        BodyPoint pointTarge = peop.BodyPoint[0];
                        player = (pointTarge) ? pointTarge.transform : peop.transform;
                    } else {
                        player = transform;
                    }
                } else {
                    player = transform;
                }
            }
        } else {
            PlayerData playerData = vp_GlobalEventReturn<PlayerData>.Send(EventName.GETPLAYERDATA);
            if (head == 1) {
                HitPoint pointTarge = playerData.HitPoint;
                player = (pointTarge) ? pointTarge.transform : playerData.transform;
            } else if (head == 2) {
				//进入备战时游戏已经开始，但是主角还没有reborn到场景中，敌人便找不到主角目标可以攻击
                if (playerData.BodyPoint != null) {
                    BodyPoint pointTarge = playerData.BodyPoint;
                    player = (pointTarge) ? pointTarge.transform : playerData.transform;
                } else {
                    player = playerData.transform;
                }
            } else {
                player = playerData.transform;
            }
        }
        return player;
    }

    public Transform GetEnemyTargetRoot() {
        // Once game over is set, which EventGameFall does first, callers get null instead of the
        // player root.
        if (!PlayerDataManager.GetInstance().m_IsGameOver) {
            PlayerData playerData = vp_GlobalEventReturn<PlayerData>.Send(EventName.GETPLAYERDATA);
            return playerData.PlayerRoot.transform;
        }
        return null;
    }

     void ShowFailBoard() {
        // Pauses, then records the failure and counts one fought level toward daily tasks, as
        // ShowSucessBoard also does on a win.
        PauseGameManager.Instance().PauseGame();
		SaveManager.saveFailNum ();
		SaveManager.Instance.SaveTodayFaileNum(1);
		SaveManager.Instance.addDailyDataByType(GameDefine.DailyDataType.e_fightLevel, 1);
    }

	void DisableBattleUI(bool disable){
		// true hides the scope, joystick and lucky-bag UI and false shows them, hence the inverted
		// flag everywhere.
		vp_GlobalEvent<bool>.Send (EventName.OPENSNIPEGLASS, !disable);
		GameObject resullUI = GameObject.Find("sceneUI");
		Transform joystick = resullUI.transform.Find("Canvas/joyStickControl");
		joystick.gameObject.SetActive (!disable);
		EnemyBornManager.Instance.showLuckBagUi (!disable);
	}

     void EventGameFall() {
		// Game over is set before enemies stop so target queries return null from here on;
		// POPFAILBOARD goes last and lands in ShowFailBoard.
		PlayerDataManager.GetInstance().m_IsGameOver = true;
		EnemyBornManager.Instance.StopAllEnemys ();
		DisableBattleUI (true);
		vp_GlobalEvent.Send (EventName.SETPLAYERHP);
		BattleUIManager.Instance.HideEventMask (false, BattleUIManager.HideMaskType.E_commom);
        vp_GlobalEvent.Send(EventName.POPFAILBOARD);
    }

	void GameEnd() {
		GameStatistics.SetKillAllEnemy ();
		EnemyBornManager.Instance.StopAllEnemys ();
		DisableBattleUI (true);
		BattleUIManager.Instance.HideEventMask (false, BattleUIManager.HideMaskType.E_commom);
		vp_GlobalEvent.Send (EventName.SETPLAYERHP);
		vp_GlobalEvent.Send (EventName.GAME_END);
	}

	void ShowEndLessBoard() {
		// Runs the shared teardown, then shows the second success image at once rather than a
		// frame later.
		GameEnd ();
        GameObject resullUI = GameObject.Find("resultSucess");
        GameObject imageSucess = resullUI.transform.Find("resultSucessImage2").gameObject;
        imageSucess.SetActive(true);
	}

    void ShowSucessBoard() {
		SaveManager.saveSuccessNum ();
		SaveManager.Instance.addDailyDataByType(GameDefine.DailyDataType.e_fightLevel, 1);
		GameEnd ();
		UDActMgr.Instance.StatisticsData (EN_CDTYPE.Act_Chapter, 1);
		// The success image waits one frame's delta time; then a guide item the player lacks gets
		// highlighted, or, with no item or guide off, the level's success push runs.
		TimerUtil.In (Time.deltaTime, WaitShow);
        int itemId = GuideManager.Instance().getLastItemID();
        if (itemId!=-1 && FunctionSwitch.m_isGuide) {
            if (!BuyManager.GetInstance().IsHavedByKindId((BuyManager.EN_KindType)itemId)) {
                PushManager.Instance.ShowPoint((BuyManager.EN_KindType)itemId, true);
            } 
        }
        else{
            PushManager.Instance.PushPoint( "successPush", GlobalData.levelNum.ToString(),true);
        }    
    }

    void WaitShow() {
        GameObject resullUI = GameObject.Find("resultSucess");
        GameObject imageSucess = resullUI.transform.Find("resultSucessImage").gameObject;
        imageSucess.SetActive(true);
    }

}
