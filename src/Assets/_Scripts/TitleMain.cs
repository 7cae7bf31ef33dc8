/*
 * Runs the title scene. Both the EnterGame click and TitleMain.StartGame set MenuScene as the next
 * scene, load the "loading" scene and check today's day in the save. TitleMain's Awake sets the
 * frame rate and logging, finds its texts, shows or hides the title effect by SDK type and spawns
 * a persistent audio manager. Start plays the intro movie and runs the game data setup once per
 * process. FixedUpdate pulses the start text's alpha, and Escape hands off to the ad manager's
 * exit.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using LogSystem;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;
public class EnterGame : MonoBehaviour, IPointerClickHandler
{
    public string haha;
    void Start()
    {
        
    }

    public void OnPointerClick(PointerEventData eventData)
    {
            GlobalData.m_nextScene = "MenuScene";
            Application.LoadLevel("loading");   
        SaveManager.Instance.checkTodayDayOfYear();


    }
}
public class TitleMain : MonoBehaviour
{

    /// <summary>
    /// Static, so it outlives scene reloads; initGameData runs only on the first Start of the
    /// process.
    /// </summary>
    public static bool m_isInit = true;
    private Text m_StartText;
    //文字透明度 开始从1到0 再从0到1
    private bool m_isShow;//true:渐显 false:渐隐
    private float updateTime;

	private GameObject m_titleEffect;
	//主界面上的版本号，不同版本显示不同
	private Text m_gameVersion;
	[SerializeField]
	private GameObject m_effect;
	public static AndroidJavaObject jaro;
	public static bool m_isSdk = true;

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            AdManage._AdManage.toExit();
        }
    }
	void OnEnable()
	{
		// On Android, sets BuyCallBackManager.isMusic to true if it is not already. OnEnable runs
		// before Start, where initGameData reads the flag.
		if (Application.platform== RuntimePlatform.Android){
			if (BuyCallBackManager.isMusic) {
			} else {
				//　不是第一次进游戏	
				BuyCallBackManager.isMusic = true;
			}
		}
	}

    public void StartGame()
    {
        GlobalData.m_nextScene = "MenuScene";
        Application.LoadLevel("loading");

        SaveManager.Instance.checkTodayDayOfYear();
    }

    public void GoSetting()
    {
        AudioMusicManager.PlayEffectByID("UI_button");
    }

    public void BackTitle()
    {
        AudioMusicManager.PlayEffectByID("UI_button");
    }

    public void BackSetting()
    {
        AudioMusicManager.PlayEffectByID("UI_button");
    }

    public void GoHelp()
    {
    }
    void FixedUpdate()
    {
        // Mathf.Lerp clamps t, so after updateTime reaches 2 seconds the alpha lands exactly on 0
        // or 1. That flips the direction and resets the timer. For example, halfway through a
        // fade-out (updateTime 1) the alpha is 0.5.
        if (m_StartText.color.a == 1)//不透明 渐隐
        {
            m_isShow = false;
            updateTime = 0;
        }
        if (m_StartText.color.a == 0)//透明 渐显
        {
            m_isShow = true;
            updateTime = 0;
        }
        if (m_isShow == false)
        {
            updateTime += Time.deltaTime;
            m_StartText.color = new Color(1, 1, 1, Mathf.Lerp(1, 0, updateTime / 2));
        }
        else
        {
            updateTime += Time.deltaTime;
            m_StartText.color = new Color(1, 1, 1, Mathf.Lerp(0, 1, updateTime / 2));
        }
    }
    void GoTitle()
    {
    }

    void Awake()
    {
		GlobalData.m_curScene = "TitleScene";
        Application.targetFrameRate=60;
        // Logging is on in debug builds and off otherwise.
        LogSystem.Logger.EnableLog = UnityEngine.Debug.isDebugBuild;
        m_StartText = transform.Find("TitleCanvas/MainPanel/startText").GetComponent<Text>();
		m_titleEffect = GameObject.Find("uief_zhujiemiantexiao");
		//ADD 版本号，2016-10-20
		m_gameVersion =transform.Find ("TitleCanvas/MainPanel/versionsText").GetComponent<Text>();
        if (SdkManager.GetInstance().m_type == SdkManager.EN_SdkType.e_egame)
        {
            m_titleEffect.SetActive(false);
        }
        else
        {
            m_titleEffect.SetActive(true);
        }

        // Instantiated each time this Awake runs, renamed to FunctionSwitch.AUDIOMGR, and kept
        // across scene loads.
        GameObject AudioMgrObj = Instantiate(Resources.Load("actor/common/AudioMgr")) as GameObject;
        AudioMgrObj.name = FunctionSwitch.AUDIOMGR;
        DontDestroyOnLoad(AudioMgrObj);
    }

	//Title-》开始界面，判断是否第一次入游戏 2016-10-13
	void Start() {
		// The first run sets "seeCg" and plays the movie with hidden controls. Later runs use
		// CancelOnInput, so a touch skips it.
		if(PlayerPrefs.GetInt("seeCg")==1){
			Handheld.PlayFullScreenMovie("cg.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput);
		}else{
			PlayerPrefs.SetInt("seeCg",1);
			Handheld.PlayFullScreenMovie("cg.mp4", Color.black, FullScreenMovieControlMode.Hidden);
		}

        //EGAME startgame
        if (SdkManager.GetInstance().m_type == SdkManager.EN_SdkType.e_egame)
        {
            TimerUtil.In(2f, GoTitle);
        }
        if (m_isInit)
        {
            initGameData();
            m_isInit = false;
        }
	}
    public void initGameData()
    {
        BugReportManager.instance.BuglyInit();
        WeaponDataManager.instance.weaponDataInitLocal();
        ItemManager.instance.initItems();
        //玩家数据初始化
        if ((int)SaveManager.Instance.LoadFirstGame() == 0)
        {
            GlobalData.m_isNewPlayer = true;
            PlayerDataManager.GetInstance().initDefaultData();
            SaveManager.Instance.SaveFirstGame(1);
        }
        else
        {
            
            GlobalData.m_isNewPlayer = false;
            PlayerDataManager.GetInstance().LoadPlayerData();
        }
        PlayerDataManager.GetInstance().Init();
        PlayerDataManager.GetInstance().SavePlayerData();
		//排行榜
        RankManager.Instance.Init();
        SaveManager.Instance.LoadOnlineData();
        //体力系统初始化
        EnergyMgr.Instance.Init();
        //推送初始化
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            // Windows editor only. Turns doubled quotes into single quotes, strips every space and
            // drops the first and last characters before parsing as JSON. For example, "{""a"":1}"
            // becomes {"a":1}.
            string push = Sample.Instance().get(0, "Sample");
            push = push.Replace("\"\"", "\"");
            push = push.Replace(" ", string.Empty);
            push = push.Substring(1, push.Length - 2);
            SimpleJSON.JSONNode n = SimpleJSON.JSONNode.Parse(push);
            PushManager.Instance.GetConfig(n);
        }
        if (Application.platform == RuntimePlatform.Android)
        {
            if (BuyCallBackManager.isMusic)
            {
                vp_GlobalEvent<bool>.Send(EventName.MUSIC, false);
                vp_GlobalEvent<bool>.Send(EventName.EFFECT, false);
            }
            else
            {
                vp_GlobalEvent<bool>.Send(EventName.MUSIC, true);
                vp_GlobalEvent<bool>.Send(EventName.EFFECT, true);
            }
        }

        // The version label is read from the "gameversion" key of GAME_CONFIG.
        m_gameVersion.text = FunctionSwitch.GAME_CONFIG.get(0, "gameversion");
    }
}
