/*
 * Drives the main menu screen. Awake looks up panels and buttons by name and hides the secondary
 * ones. OnEnable subscribes to menu events and refreshes the gift, online-reward and red-dot
 * indicators, and Start applies one-shot navigation flags set before the menu loaded. The back
 * event toggles between the settings panel and a player-detail panel: ShowPlayerDetail plays
 * outgoing animations whose callback slides the detail panel in, and UIReset restores the default
 * layout. Update ticks a shared timer that refreshes the online-reward countdown about once a
 * second, and passes Escape to AdManage.toExit.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class MainUiControl : MonoBehaviour 
{
	/// <summary>
	/// Static, so the tick accumulator is shared by every instance and survives scene reloads;
	/// UpdateTime adds frame time to it and restarts it after m_intervalTime seconds.
	/// </summary>
	public static float m_beginTime = 0;
	private float m_intervalTime = 0.99f;

	private GameObject			m_panelInfo;
	private GameObject			m_PanelBtm;
	private AnimationPosition	m_animPos;
	private GameObject			DetailButtonObject;
	private Button				m_UIPlayerButton;

	/// <summary>
	/// Gift pack ownership flags, rebuilt by RefreshPresentButtons; slot 1 counts as owned only
	/// when both of its packs are bought. ShowPresent reads these flags, so they must be filled
	/// before it runs.
	/// </summary>
	private bool[] haveArr;
	/// <summary>
	/// Back-button sprites assigned in the Inspector; index 5 is the default look and index 4 is
	/// used while the player-detail panel is open.
	/// </summary>
	[SerializeField] Sprite[]			m_sprite;
	private GameObject			m_settingObject;
	private GameObject			m_helpObject;
	private GameObject			m_aboutObject;
	private Text 				m_aboutText;
	private Text 				m_versionText;
	private GameObject			m_vipObject;
	private GameObject			m_vipEffect;
	private GameObject			m_redPoint;
	private GameObject			m_vipGoldEffect;
	private Button              m_btnBack;
	private GameObject			m_actTipGo;
	private Button 				m_CheapGiftButton;
	
	
	//在线领取功能
	private	GameObject		m_onlineGo;
	private Button			m_onlineButton;
	private	GameObject		m_onlineTipGo;
	private	Text			m_onlineTimeText;
	private GameObject		m_timeGo;
	/// <summary>
	/// Seconds left until the running online reward, recomputed by UpdateTime.
	/// </summary>
	private	float			m_timeValue;

	//修改背包红点
	private GameObject		m_equipRed;		//装备
	private GameObject		m_weaponRed;	//武器

	public void GoSetting()
	{
		AudioMusicManager.PlayEffectByID("UI_button");
		m_settingObject.SetActive(true);

	}

	public void BackTitle()
	{
		AudioMusicManager.PlayEffectByID("UI_button");
		m_settingObject.SetActive(false);
	}

	public void BackSetting()
	{
		AudioMusicManager.PlayEffectByID("UI_button");
		m_settingObject.SetActive(true);
		m_helpObject.SetActive(false);
		m_aboutObject.SetActive(false);
	}

	/// <summary>
	/// When the debug switch is on, opening help also wipes all saved data through SaveManager
	/// before the panels switch.
	/// </summary>
	public void GoHelp()
	{
		//debug 代码
		if (FunctionSwitch.m_isDebug)
		{
			SaveManager.Instance.ClearAllData();
		}
		AudioMusicManager.PlayEffectByID("UI_button");
		m_settingObject.SetActive(false);
		m_helpObject.SetActive(true);
	}

	public void GoAbout()
	{
		AudioMusicManager.PlayEffectByID("UI_button");
		m_settingObject.SetActive(false);
		m_aboutObject.SetActive(true);
	}
	
	public void GoCdKey()
	{
		AudioMusicManager.PlayEffectByID("UI_button");
		m_settingObject.SetActive(false);
		// Each call spawns a new copy of the prefab; nothing here keeps a reference to it or
		// destroys it.
		Instantiate(Resources.Load("common/CdKeyBoard"));
	}

	private void Awake () 
	{
		GlobalData.m_curScene = "MenuScene";
		AudioMusicManager.PlayMusicByID(GameDefine.BG_out_music);

		m_animPos = GetComponent<AnimationPosition>();
		
		// GameObject.Find only returns active objects, so the lookups by name all run before the
		// panels are hidden further down. Moving those SetActive(false) calls above the lookups
		// would make them return null.
		m_btnBack = GameObject.Find("BackBtn").GetComponent<Button>();
		m_btnBack.image.sprite = m_sprite[5];
		m_btnBack.image.SetNativeSize();

		m_redPoint = GameObject.Find("missionNewMess").gameObject;

		m_actTipGo = transform.Find("PanelPresent/PresentCenter/TipImg").gameObject;
		m_actTipGo.SetActive(false);

		m_aboutObject = GameObject.Find("AboutPanel").gameObject;
		m_aboutText = GameObject.Find("aboutInfo").GetComponent<Text> ();
		// Swaps the placeholder token in the about text for the running version string.
		m_aboutText.text = m_aboutText.text.Replace ("gameversion", FunctionSwitch.VERSION);

		m_settingObject = GameObject.Find("SettingPanel").gameObject;
		m_helpObject = GameObject.Find("HelpPanel").gameObject;
		
		m_helpObject.SetActive(false);
		m_settingObject.SetActive(false);
		m_aboutObject.SetActive(false);
		
		m_panelInfo = GameObject.Find("PanelInfo");
		m_PanelBtm = GameObject.Find("PanelBtm");    

		m_panelInfo.SetActive(false);
		GameObject tempObj   = gameObject.transform.Find("PanelInfo/UIPlayerController").gameObject;
		m_UIPlayerButton = tempObj.GetComponent<Button>();
		// The player button stays non-interactable until the detail panel is shown.
		m_UIPlayerButton.interactable = false;

		DetailButtonObject = gameObject.transform.Find("PlayerDetailButton").gameObject;
		DetailButtonObject.SetActive(true);
		
		// Registered in Awake and removed in OnDestroy, so this handler lives as long as the
		// component, unlike the handlers registered in OnEnable.
		vp_GlobalEvent<int>.Register(EventName.CHANGEBUTTONTOBACK, changeButtonBack);


		m_onlineButton				= transform.Find("PanelPresent/OnlineTimeButton").GetComponent<Button>();
		m_onlineTipGo				= transform.Find("PanelPresent/OnlineTimeButton/TipImg").gameObject;
		m_onlineGo					= transform.Find ("OnlineInfo").gameObject;
		m_onlineTimeText			= transform.Find("PanelPresent/OnlineTimeButton/Time/Text").GetComponent<Text>();
		m_timeGo					= transform.Find("PanelPresent/OnlineTimeButton/Time").gameObject;
		m_onlineGo.SetActive(false);

		m_equipRed					= transform.Find("PanelBtm/Imagefuc2/equipRedState").gameObject;
		m_weaponRed					= transform.Find("PanelBtm/Imagefuc1/weaponRedState").gameObject;

	}

	/// <summary>
	/// A value of 0 gives the back button its detail-panel sprite. A value of 1 restores the
	/// default sprite, rewinds the animations and resets the layout. Other values do nothing.
	/// </summary>
	void changeButtonBack(int para1)
	{
		switch(para1)
		{
		case 0:
			m_btnBack.image.sprite = m_sprite[4];
			break;
		case 1:
			m_btnBack.image.sprite = m_sprite[5];

			m_animPos.Reset();
			UIReset();

			break;
		}

	}
	void Start()
	{
		//检查vip
		if(BuyManager.GetInstance().IsHavedByKindId(BuyManager.EN_KindType.e_VIPPre))
		{
			// With the VIP pack owned, weapon 1102 is unlocked if it is missing and VIP is marked
			// bought; this check runs on every menu start.
			if(WeaponDataManager.instance.IsNoHaveGunById(1102))
			{
				WeaponDataManager.instance.weaponUnLock(1102);
			}
			VipManage.GetInstance().SetIsBuyVip(true);
		}
		ChangeVipImage();

		// These GlobalData flags are one-shot: each is cleared right after use, so the next return
		// to the menu opens the main view.
		if (GlobalData.m_exitToEquip)
		{
			MainFunc.gotoEquip();
			GlobalData.m_exitToEquip = false;
		}

		if (GlobalData.m_exitToWeapon) 
		{
			int temp = 0;
			// A value above 9999 carries three extra trailing digits, which are dropped before the
			// offset. For example, 1103005 gives 1103 and then 2, and a plain 1103 gives 2
			// directly.
			if(PlayerDataManager.GetInstance().GetFirstWeaponIDs () >9999)
			{
				temp = PlayerDataManager.GetInstance().GetFirstWeaponIDs () / 1000 - 1101;
			}
			else
			{
				temp = PlayerDataManager.GetInstance().GetFirstWeaponIDs () - 1101;
			}
			MainFunc.gotoWeapon(0, temp);
			GlobalData.m_exitToWeapon = false;
		}

		if (GlobalData.m_exitToShop) 
		{
			MainFunc.gotoShop (GameDefine.EN_GoodType.GoodWeapen);
			// If either item is still unbought, the third unbought gift pack is offered on top of
			// the shop. OnEnable runs before Start, so haveArr is already filled by then.
			if(!BuyManager.GetInstance ().IsHavedByKindId(BuyManager.EN_KindType.e_YellowAK46) ||
		   		!BuyManager.GetInstance ().IsHavedByKindId(BuyManager.EN_KindType.e_YellowM82A1))
			{
				ShowPresent(2);
			}
			GlobalData.m_exitToShop = false;
		}

		CheckEquip();

		// Start runs after OnEnable, so on first login this hides the activity tip that OnEnable
		// may have just shown.
		if (GlobalData.m_firstLogin) 
		{
			m_actTipGo.SetActive(false);

			if (!GlobalData.m_isNewPlayer)
			{
				PushManager.Instance.PushPoint("enterPush", "all");
			}
		}

	}
	
	/// <summary>
	/// Shows the activity menu's notice only when the guide allows it; otherwise it clears the
	/// first-login flag instead.
	/// </summary>
	private void ShowNotice()
	{
		//活动
		if(!GuideManager.Instance().isShowActivity())
		{
			GlobalData.m_firstLogin = false;
			return;
		}
		MainFunc.m_activityMenu.gameObject.SetActive(true);
		MainFunc.m_activityMenu.ShowNotice();
	}

	/// <summary>
	/// Handler for the back event targeted at this transform, ignored unless the main menu is
	/// current. With the detail panel open it resets the layout and rewinds the weapon and bottom
	/// animations; otherwise it opens settings.
	/// </summary>
	private void control()
	{
		if (MainFunc.m_currentMenu != MainFunc.m_mainMenu)
		{
			return;
		}
		if (m_panelInfo.activeSelf == true)
		{
			UIReset();
			
			m_animPos.ResetWeaponAnim();
			m_animPos.RestButtomAnim();
		}
		else 
		{
			GoSetting();
		}
	}

	/// <summary>
	/// Puts the screen back to its default layout: the player model gets state 0, the detail panel
	/// hides, and the detail button and bottom bar return. The back button also gets its default
	/// sprite back.
	/// </summary>
	private void UIReset()
	{
		vp_GlobalEvent<int>.Send("ChangeUIPlayerStateByID", 0);
		m_panelInfo.SetActive(false);
		m_UIPlayerButton.interactable = false;
		
		DetailButtonObject.SetActive(true);
		
		m_PanelBtm.SetActive(true);
		m_btnBack.image.sprite = m_sprite[5];
		m_btnBack.image.SetNativeSize();
	}

	/// <summary>
	/// Each registration here is paired with an unregistration in OnDisable, so toggling the menu
	/// doesn't stack handlers. The click listener added below is cleared with RemoveAllListeners
	/// for the same reason.
	/// </summary>
	void OnEnable()
	{
		m_panelInfo.SetActive(false);
		vp_GlobalEvent<int>.Send("ChangeUIPlayerStateByID", 0);
		vp_TargetEvent.Register(transform, EventName.MAINMENUBACKFROMMAIN, control);
		vp_GlobalEvent.Register(EventName.PLAYERDATACHANGE, RefreshPresentButtons);	

		if (MainFunc.m_effectMainButton)
		{
			MainFunc.m_effectMainButton.SetActive(false);
		}

		// Fills haveArr and the red dots before anything can call ShowPresent.
		RefreshPresentButtons();
		
		m_onlineButton.onClick.AddListener(GotoOnlineInfo);
		OnlineInit();

		CheckWeapon();
		
		// Any open activity whose task check passes lights the tip. With no open activities, the
		// tip shows only on first login. Nothing here turns the tip off.
		if(UDActMgr.Instance.m_openActList != null && UDActMgr.Instance.m_openActList.Count > 0)
		{	
			for( int i = 0; i < UDActMgr.Instance.m_openActList.Count; i++ )
			{
				//个人活动
				if(UDActMgr.CheckActTask(UDActMgr.Instance.m_openActList[i].m_mode, UDActMgr.Instance.m_openActList[i]))
				{
					m_actTipGo.SetActive (true);
				}
			}
		}
		else if( GlobalData.m_firstLogin ) 
		{
			m_actTipGo.SetActive (true);
		}
	}

	void OnDisable()
	{
		vp_TargetEvent.Unregister(transform, EventName.MAINMENUBACKFROMMAIN, control);
		vp_GlobalEvent.Unregister(EventName.PLAYERDATACHANGE, RefreshPresentButtons);

		m_onlineButton.onClick.RemoveAllListeners();

	}
	
	void OnDestroy()
	{
		vp_GlobalEvent<int>.Unregister(EventName.CHANGEBUTTONTOBACK, changeButtonBack);
		
	}
	
	private void OnShowPlayerDetail()
	{	
		m_panelInfo.SetActive(true);
		RectTransform rt = (RectTransform)m_panelInfo.transform;
		
		// Places the panel one full width to the right, then tweens it to the origin over 0.33 s,
		// so it slides in from the right.
		rt.anchoredPosition3D = new Vector3(rt.sizeDelta.x, rt.anchoredPosition3D.y, rt.anchoredPosition3D.z);
		rt.DOAnchorPos3D(Vector3.zero, 0.33f);

		PlayerDetail m_playerDetail = m_panelInfo.GetComponent <PlayerDetail>();
		if (m_playerDetail != null)
		{
			m_playerDetail.UpdateUI();
		}
		
		m_PanelBtm.SetActive(false);
		m_UIPlayerButton.interactable = true;
		
	}

	/// <summary>
	/// Runs the outgoing weapon and bottom animations first. OnShowPlayerDetail is the bottom
	/// animation's completion callback, so the detail panel appears only after that animation ends.
	/// </summary>
	public void ShowPlayerDetail()
	{	
		vp_GlobalEvent.Send (EventName.WEAPONEQUIPCHANGE);
		vp_GlobalEvent.Send("ChangeUIPlayerState");
		PlayerDataManager.GetInstance().initPlayerData();
		
		DetailButtonObject.SetActive(false);
		
		m_animPos.PlayWeaponAnim();
		m_animPos.PlayButtomAnim(OnShowPlayerDetail);

		m_btnBack.image.sprite = m_sprite[4];
		m_btnBack.image.SetNativeSize();
	}

//end player detail

	public void ChangeVipImage()
	{
	}

	/// <summary>
	/// Called on enable and on each player-data change. Recomputes the mission red dot, gift
	/// ownership, online reward state and both upgrade red dots.
	/// </summary>
	public void RefreshPresentButtons()
	{
		ChangeVipImage();
		RefreshRedPoint ();

		haveArr = new bool[4];
		haveArr[0] = BuyManager.GetInstance().IsHavedByKindId(BuyManager.EN_KindType.e_NewBiePre);
		haveArr[1] = BuyManager.GetInstance().IsHavedByKindId(BuyManager.EN_KindType.e_TJPre) && 
					 BuyManager.GetInstance().IsHavedByKindId(BuyManager.EN_KindType.e_JJPre);
		haveArr[2] = BuyManager.GetInstance().IsHavedByKindId(BuyManager.EN_KindType.e_BestPre);
		bool cheapIsHav = BuyManager.GetInstance().IsHavedByKindId(BuyManager.EN_KindType.e_CheapGift);

		OnlineInit();
		CheckEquip();
		CheckWeapon();
	}

	private void RefreshRedPoint()
	{
		if (MissionManager.Instance.IsAnyMissionCompleteNotGetByType (MissionDataManager.EN_MissionType.e_null)) 
		{
			m_redPoint.SetActive (true);
		} 
		else 
		{
			m_redPoint.SetActive (false);
		}
	}

	#region 优惠界面按钮
	public void BuyVip()
	{
		AudioMusicManager.PlayEffectByID("UI_button");
		PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_Vip, true);
	}

	public void OpenActCenter()
	{
		AudioMusicManager.PlayEffectByID("UI_button");
		m_actTipGo.SetActive (false);

		MainFunc.m_activityMenu.gameObject.SetActive(true);
	}

	/// <summary>
	/// preId counts only the unbought packs, in slot order. For example, with haveArr {true, false,
	/// false, false}, preId 0 skips slot 0 and opens slot 1 (e_OldMan), and preId 1 opens slot 2.
	/// </summary>
	public void ShowPresent(int preId)
	{
		AudioMusicManager.PlayEffectByID("UI_button");
		int index = 0;
		for(int i = 0; i < 4; i++)
		{
			if(!haveArr[i])
			{
				if(index == preId)
				{
					switch(i)
					{
					case 0:
						PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_NewBie, true);
						break;
					case 1:
						PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_OldMan, true);
						break;
					case 2:
						PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_BestGod, true);
						break;
					}
					break;
				}
				index++;
			}
		}
	}
	public void ShowCheapGift()
	{
		AudioMusicManager.PlayEffectByID("UI_button");
		PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_CheapGift, true);
	}

	#endregion

	#region Online
	/// <summary>
	/// Hides the claim tip and zeroes the countdown. If any online reward is in the Finish state,
	/// it shows the tip with the claim text, stopping at the first such reward.
	/// </summary>
	public void OnlineInit()
	{
		m_onlineTipGo.SetActive(false);
		m_timeValue = 0;
		for (int itor = 0; itor < SaveManager.Instance.OnlineStates.Length; itor++)
		{
			if(SaveManager.Instance.OnlineStates[itor] == SaveManager.EN_ONLINE_STATE.Finish)
			{
				m_onlineTipGo.SetActive(true);
				m_onlineTimeText.text = "可领取";
				break;
			}
		}
	}
	public void GotoOnlineInfo()
	{
		AudioMusicManager.PlayEffectByID("UI_button");
		m_onlineGo.SetActive(true);
	}
	public void UpdateTime()
	{
		// Accumulates frame time; the body below runs only once the total exceeds m_intervalTime
		// (0.99 s), and the total then restarts at zero.
		m_beginTime += Time.deltaTime;
		if (m_intervalTime < m_beginTime)
		{
			m_beginTime = 0.0f;
			// While a reward is claimable, the tip is shown and the countdown is skipped.
			if(!m_onlineTipGo.activeSelf)
			{
				bool isFind = false;
				for(int i = 0; i < SaveManager.Instance.OnlineStates.Length; i++)
				{
					// 有奖可领，重刷
					if(SaveManager.Instance.OnlineStates[i] == SaveManager.EN_ONLINE_STATE.Finish)
					{
						OnlineInit();
						return;
					}
					else if(SaveManager.Instance.OnlineStates[i] == SaveManager.EN_ONLINE_STATE.Run)
					{
						isFind = true;
						// Remaining seconds for the first running reward, shown as mm:ss. For
						// example, 125 seconds left gives 2 and 5, printed as "02:05".
						m_timeValue = SaveManager.Instance.m_onlineCondition[i] - SaveManager.Instance.OnlineTime;
						m_onlineTimeText.text = string.Format("{0}:{1}", ((int)(m_timeValue / 60)).ToString("00"), (m_timeValue % 60).ToString("00"));
						break;
					}
				}
				// With no running or finished reward found, the timer row is hidden.
				if(!isFind)
				{
					m_timeGo.SetActive(false);
				}
			}
			return;
		}

	}
	#endregion

	void Update()
	{
		UpdateTime();

		if (Input.GetKeyDown(KeyCode.Escape))
		{
			AdManage._AdManage.toExit();
		}		
	}
	#region 是否有可升级的装备
	public void CheckEquip()
	{
		// Returns early while EquipManager has no instance, leaving the red dot as it was.
		if(EquipManager.Instance == null)
		{
			return;
		}
		if(EquipManager.Instance.EquipCanUpgrade())
		{
			m_equipRed.SetActive(true);
		}
		else
		{
			m_equipRed.SetActive(false);
		}

	}
	#endregion

	#region 是否有可升级的武器
	public void CheckWeapon()
	{
		// Cleared first, then set by any weapon type that can be upgraded, so the dot shows when
		// at least one can.
		m_weaponRed.SetActive(false);
		for(int i = 0; i < WeaponDataManager.WEAPON_TYPE_NUM; i++)
		{
			if(WeaponDataManager.instance.IsWeaponTypeUp(i))
			{
				m_weaponRed.SetActive(true);
			}
		}
	}
	#endregion




}
