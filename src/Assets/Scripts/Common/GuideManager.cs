/*
 * A lazily created singleton that holds the current tutorial step, which is a row ID in the guide
 * table, and moves it along in response to global events. When the guide switch is on, InitData
 * loads the saved step and subscribes to GUIDE_START and GUIDE_FINISH. GUIDE_START applies skips,
 * chooses the step matching the start type and checks level progress. It then instantiates the
 * guide prefab, whose GuideEffectManager draws the step. A matching GUIDE_FINISH grants rewards,
 * tears the prefab down and advances the step. The static is_guideing flag, also cleared by
 * GuideEffectManager, stops a second guide from starting while one is shown.
 */
using System;
using UnityEngine;
using LogSystem;
using CodeStage.AntiCheat.ObscuredTypes;
public class GuideManager
{
	public static bool is_guideing;
	/// <summary>
	/// Current row ID. getIntById is keyed by its string form, while get is called with
	/// m_guideStep-1.
	/// </summary>
	private int m_guideStep;
	/// <summary>
	/// guide_order of the last persisted position. SaveGuide writes to the save file only when the
	/// order changes.
	/// </summary>
	private int m_guideOrder;
	/// <summary>
	/// Instantiated guide prefab; it is null or destroyed when no guide is on screen.
	/// </summary>
	private GameObject m_guideSystem;
	protected static GuideManager m_Instance;
	public static string m_id_level = "level";
	public static bool is_guide_debug = false;

	/// <summary>
	/// InitData runs once, on the first access.
	/// </summary>
	static public GuideManager Instance()
	{
		if (m_Instance == null) {
			m_Instance = new GuideManager();
			m_Instance.InitData();
		}
		return m_Instance;
	}
	
	private void InitData()
	{
		// With the switch off, the step stays 0 and no events are registered, so no guide ever
		// starts.
		if (FunctionSwitch.m_isGuide) {
			m_guideStep = SaveManager.Instance.loadGuide(1);
			// The debug flag overwrites the saved step with ENTERENCE_GUIDE_END and reloads it.
			if(is_guide_debug)
			{
				SaveManager.Instance.saveGuide(1,GlobalData.ENTERENCE_GUIDE_END);
				m_guideStep = SaveManager.Instance.loadGuide(1);
			}
			m_guideOrder = guide.Instance().getIntById(m_guideStep.ToString(),"guide_order");
			receiveGuideStart();
			receiveGuideFinish();
		}
	}

	private void receiveGuideStart()
	{
		vp_GlobalEvent<int>.Register("GUIDE_START", GuideStart);
	}
	
	private void receiveGuideFinish()
	{
		vp_GlobalEvent<int>.Register ("GUIDE_FINISH", GuideFinish);
	}
	
	public int GetCurrentIDByLevel()
	{
		return guide.Instance().getIntById(m_guideStep.ToString(),m_id_level);
	}

	/// <summary>
	/// Returns the ID of the first row, scanning rows 1 to num(), whose guide_order is the current
	/// order plus one. For example, order 3 finds the first row of order 4. Returns -1 if there is
	/// none.
	/// </summary>
	public int GetNextOrderCurrentID()
	{
		int currentOrder = guide.Instance().getIntById(m_guideStep.ToString(),"guide_order")+1;
		for(int i=0;i< guide.Instance().num();i++)
		{
			int orderTemp = guide.Instance().getIntById( (i+1).ToString(),"guide_order");
			if(currentOrder == orderTemp)
			{
				return guide.Instance().getIntById((i+1).ToString(),"ID");
			}
		}
		return -1;
	}

	/// <summary>
	/// Same scan for the current order, giving the first row of the current order group.
	/// </summary>
	public int GetCurrentOrderCurrentID()
	{
		int currentOrder = guide.Instance().getIntById(m_guideStep.ToString(),"guide_order");
		for(int i=0;i< guide.Instance().num();i++)
		{
			int orderTemp = guide.Instance().getIntById( (i+1).ToString(),"guide_order");
			if(currentOrder == orderTemp)
			{
				return guide.Instance().getIntById((i+1).ToString(),"ID");
			}
		}
		return -1;
	}


	/// <summary>
	/// Returns the ID of the first row after the current step whose level differs from the current
	/// step's level, or -1 if there is none.
	/// </summary>
	public int GetNextLevelCurrentID()
	{
		int currentLevel = guide.Instance().getIntById(m_guideStep.ToString(),"level");
		for(int i=0;i< guide.Instance().num();i++)
		{
			int levelTemp = guide.Instance().getIntById( (i+1).ToString(),"level");
			if(levelTemp != currentLevel && (i+1) > m_guideStep)
			{
				return guide.Instance().getIntById((i+1).ToString(),"ID");
			}
		}
		return -1;
	}

	public void setNextLevelID()
	{
		// Jumps to the end marker without saving.
		Instance().SetCurrentID(GlobalData.ENTERENCE_GUIDE_END);
	}

	/// <summary>
	/// Returns goods_ID from the last row of the run of rows whose level equals
	/// GlobalData.levelNum. Each row is compared with the level of the row after it. For example,
	/// with levels [1,1,2,2,3] and levelNum 2, it returns row 4's goods_ID. The final row is
	/// checked on its own, and the result is -1 when nothing matches.
	/// </summary>
	public int getCurrentLevelItemID()
	{
		for(int i=0;i< guide.Instance().num();i++)
		{
			int levelTemp = guide.Instance().getIntById( (i+1).ToString(),"level");
			if(i == (guide.Instance().num()-1) && GlobalData.levelNum == levelTemp)
			{
				return guide.Instance().getIntById((i+1).ToString(),"goods_ID");
			}
			else if(i == (guide.Instance().num()-1) && GlobalData.levelNum != levelTemp)
			{
				return -1;
			}
			int levelTempNext = guide.Instance().getIntById( (i+2).ToString(),"level");
			if(GlobalData.levelNum == levelTemp && levelTempNext != GlobalData.levelNum)
			{
				return guide.Instance().getIntById((i+1).ToString(),"goods_ID");
			}
		}
		return -1;
	}
	
	public int getLastItemID()
	{
		// Reads the previous step and returns its goods_ID only when that step belongs to the
		// level being played.
		int levelTemp = guide.Instance().getIntById( (m_guideStep-1).ToString(),"level");
		if(levelTemp != GlobalData.levelNum)
		{
			return -1;

		}
		
		return guide.Instance().getIntById((m_guideStep-1).ToString(),"goods_ID");
	}
	
	public bool isMoreTogether()
	{
		// Returns false only when the together column is exactly "-1".
		string together = guide.Instance().get(m_guideStep-1,"together").ToString();
		if(together == "-1")
		{
			return false;
		}
		return true;
	}

	public int GetCurrentID()
	{
		return m_guideStep;
	}
	
	public void SetCurrentID(int guideStep)
	{
		m_guideStep = guideStep;
	}
	
	/// <summary>
	/// Linear membership test on strings; it is true if any element matches.
	/// </summary>
	public bool isEquiTogethers(string index,string[] togethers)
	{
		bool isEquil = false;
		for(int i=0;i<togethers.Length;i++)
		{
			if(index == togethers[i])
			{
				isEquil = true;
			}
		}
		return isEquil;
	}

	public void skipNext()
	{
		// STUDY_INSTALL jumps to the end marker and unlocks four buy buttons. IS_SKIP advances one
		// step through GuideNext.
		if(guide.Instance().getIntById(m_guideStep.ToString(),"skipNext") == (int)GuideOtherType.STUDY_INSTALL) {
			Instance().setNextLevelID();
			LevelLockManager.Instance().unLockUIButton((int)GuideUnLockButtonType.CAN_BUY_LEVEL);
			LevelLockManager.Instance().unLockUIButton((int)GuideUnLockButtonType.CAN_BUY_LEVEL_1);
			LevelLockManager.Instance().unLockUIButton((int)GuideUnLockButtonType.CAN_BUY_LEVEL_2);
			LevelLockManager.Instance().unLockUIButton((int)GuideUnLockButtonType.CAN_BUY_LEVEL_3);
		}
		else if(guide.Instance().getIntById(m_guideStep.ToString(),"skipNext") == (int)GuideOtherType.IS_SKIP)
		{
			Instance().GuideNext();	
		}
	}


	/// <summary>
	/// Decides whether a guide should start for startType, and may change m_guideStep. For a
	/// multi-part step, or one with no together list, only the current row's conditions_start is
	/// compared. Otherwise together holds '|'-separated orders; with "5|6" and order 4, rows on the
	/// same level with order 4, 5 or 6 are candidates. The first candidate whose conditions_start
	/// matches becomes the current step.
	/// </summary>
	public bool GetIsShowGuide(int startType)
	{
		bool isShowGuide = false;
		int m_guideStepTemp = m_guideStep;
		int currentLevel = guide.Instance().getIntById(m_guideStep.ToString(),"level");
		int guideStepTemp = guide.Instance().getIntById(m_guideStep.ToString(),"guide_step");
		int order = guide.Instance().getIntById(m_guideStep.ToString(),"guide_order");
		string[] togethers = guide.Instance().get(m_guideStep-1,"together").ToString().Split('|');
		//只有一步引导或者不存在连带情况
		if(guideStepTemp > 1 || togethers[0] == "-1")
		{
			if(guide.Instance().getIntById(m_guideStepTemp.ToString(),"conditions_start") == startType)
			{
				isShowGuide = true;
			}
		}
		else
		{
			for(int i=0;i<guide.Instance().num();i++)
			{
				int orderTemp = guide.Instance().getIntById((i+1).ToString(),"guide_order");
				int levelTemp = guide.Instance().getIntById((i+1).ToString(),"level");

				if(currentLevel == levelTemp)
				{
					if(isEquiTogethers(""+orderTemp,togethers) || order == orderTemp)
					{
						if(guide.Instance().getIntById((i+1).ToString(),"conditions_start") == startType)
						{
							Instance().SetCurrentID((i+1));
							isShowGuide = true;
							break;
						}
					}
				}
			}
		}

		return isShowGuide;
	}
	
	public bool isGuide()
	{
		return is_guideing;
	}

	/// <summary>
	/// Returns false only while the guide is on and the step sits at the START or ORGANIZATION
	/// entrance.
	/// </summary>
	public bool isShowActivity()
	{
		if(FunctionSwitch.m_isGuide)
		{
			if(m_guideStep == GlobalData.ENTERENCE_GUIDE_START || m_guideStep == GlobalData.ENTERENCE_GUIDE_ORGANIZATION)
			{
				return false;
			}
			return true;
		}
		return true;
	}
	/// <summary>
	/// Returns true when the step's level equals the level being played, or when the step's level
	/// is -1.
	/// </summary>
	public bool getIsLevel()
	{
		if(GlobalData.levelNum == Instance().GetCurrentIDByLevel() && Instance().GetCurrentIDByLevel() != -1)
		{
			return true;
		}
		else if(GlobalData.levelNum != Instance().GetCurrentIDByLevel() && Instance().GetCurrentIDByLevel() != -1)
		{
			return false;
		}
		return true;
	}

	private void GuideStart(int startType)
	{
		// Skips are applied before the is_guideing check, so they can move the step even while a
		// guide is shown.
		bool isForLevel = isForGuideLevel();
		if(isForLevel)
		{
			GuideSkip(guide.Instance().getIntById(m_guideStep.ToString(),"skip"));
		}
		
		if(is_guideing)
		{
			return;
		}
		
		if(GetIsShowGuide(startType))
		{
			// Starting requires debug mode or passing the level check. Music, god state and the UI
			// unlock are applied before the prefab is created.
			if(is_guide_debug||isForLevel)
			{
				is_guideing = true;
				string musicId = guide.Instance().get(m_guideStep-1,"musicId");
				// get returns text, so the no-music value is compared as the string "-1".
				if(musicId !="-1")
				{
					AudioMusicManager.PlayEffectByID(musicId);
				}
				if(guide.Instance().get(m_guideStep-1,"god_state") == "1")
				{
					PlayerDataManager.GetInstance().m_gameState = GameDefine.E_GameState.E_God;
				}
				LevelLockManager.Instance().unLockUIButton(guide.Instance().getIntById(m_guideStep.ToString(),"start_UI"));
				CreateGuide();
			}
		}
	}

	private bool isForGuideLevel()
	{
		// Becomes one more than the highest index with a non-zero status, and entries after a zero
		// still count. For example, statuses [1,1,0,1] give 4, and all zeros leave it at -1, which
		// is logged.
		int maxLevelIndex = -1;
		//从数据到到底通过第几关
		for (int i = 0; i < GlobalData.LEVEL_COMPLETE_STATUS_NUMS; i++)
		{
			int[] levels =  SaveManager.Instance.loadLevelStatus();
			if (levels[i] != 0)
			{
				//maxLevelIndex + 1 → 关卡index + 1
				maxLevelIndex = i + 1;
			}
		}
		
		if(maxLevelIndex == -1)
		{
			LogSystem.Logger.LogError("关卡存档错误");
		}
		// The step qualifies when level_out is at most maxLevelIndex (or is -1), and its level is
		// at most GlobalData.levelNum (or is -1).
		if(
			( guide.Instance().getIntById(m_guideStep.ToString(),"level_out") <= maxLevelIndex
			|| guide.Instance().getIntById(m_guideStep.ToString(),"level_out") == -1 )
			&& (guide.Instance().getIntById(m_guideStep.ToString(),"level") <= GlobalData.levelNum 
			|| guide.Instance().getIntById(m_guideStep.ToString(),"level") == -1)
			)
		{
			return true;
		}
		
		return false;
	}

	private void CreateGuide()
	{
		// A new prefab is created only when none exists or the step is past the one the current
		// prefab shows. The old reference is then overwritten without being destroyed here.
		if(!m_guideSystem 
			|| m_guideStep > m_guideSystem.transform.Find("guideCanvas/guideSystem").GetComponent<GuideEffectManager>().GetCurrentID() )
		{
			m_guideSystem = UnityEngine.Object.Instantiate(Resources.Load("items/guideSystem")) as GameObject;
			GuideEffectManager guideEffectManager = m_guideSystem.transform.Find("guideCanvas/guideSystem").GetComponent<GuideEffectManager>();
			guideEffectManager.showGuide();

		}
	}
	
	/// <summary>
	/// Restores the control, resumes the game and destroys the prefab; is_guideing is left
	/// unchanged.
	/// </summary>
	public void HideGuide()
	{
		if(m_guideSystem)
		{
			GuideEffectManager guideEffectManager = m_guideSystem.transform.Find("guideCanvas/guideSystem").GetComponent<GuideEffectManager>();
			guideEffectManager.HighlightButtonBack ();
			guideEffectManager.backGuidePause();
			UnityEngine.Object.Destroy(m_guideSystem);
		}
	}
	
	private void GuideFinish(int finishType)
	{
		// Finish events whose type differs from the current step's conditions_finish are ignored.
		if (finishType == guide.Instance().getIntById(m_guideStep.ToString(),"conditions_finish")) 
		{
			// Cleared before GuideNext, because GuideNext may send GUIDE_START, which returns
			// early while this flag is set.
			is_guideing = false;
			
			// 处理武器发放
			int unlockWpID = guide.Instance().getIntById(m_guideStep.ToString(),"wpn_ID");
			if (unlockWpID != -1) {
				// A weapon reward is sent with 1 and the weapon ID; -1 in the column means none.
				vp_GlobalEvent<int,int>.Send(EventName.SENDGUIDEAWARD,1, unlockWpID);
			}
			int sendDiamondCout = guide.Instance().getIntById(m_guideStep.ToString(),"send_diamond");
			if(sendDiamondCout!= -1)
			{
				PlayerDataManager.GetInstance().DiamondsChange((ObscuredInt)sendDiamondCout);
			}
			// The prefab is torn down before advancing, so a following ENTER_GAME step's
			// CreateGuide finds no stale prefab.
			if(m_guideSystem)
			{
				GuideEffectManager guideEffectManager = m_guideSystem.transform.Find("guideCanvas/guideSystem").GetComponent<GuideEffectManager>();
				guideEffectManager.HighlightButtonBack ();
				guideEffectManager.backGuidePause();
				UnityEngine.Object.Destroy(m_guideSystem);
			}
			SendAward();
			GuideNext();
			RefreshItemData();
		}
	}

	private void RefreshItemData()
	{
		// Runs after GuideNext has incremented the step, so m_guideStep-1 is the step that just
		// finished.
		int conditionType = guide.Instance().getIntById((m_guideStep-1).ToString(),"conditions_finish");
		if(conditionType == (int)GuideFinishType.SHOP_BUY0 
			|| conditionType == (int)GuideFinishType.SHOP_BUY1 
			|| conditionType == (int)GuideFinishType.SHOP_BUY2 
			|| conditionType == (int)GuideFinishType.SHOP_BUY3)
		{
			if(GameObject.Find("allItem") != null)
			{
				GameObject.Find("allItem").GetComponent<ItemChooseManager>().RefreshPrice();
			}				
		}
	}

	private void SendAward()
	{
	}
	
	public void  GuideNext()
	{
		// SaveGuide runs before the increment and compares against the row after the current step,
		// which is the step being entered.
		SaveGuide();
		m_guideStep++;
		// A next step that starts on ENTER_GAME is triggered right away rather than waiting for an
		// outside event.
		if(guide.Instance().getIntById(m_guideStep.ToString(),"conditions_start") == (int)GuideStartType.ENTER_GAME)
		{
			vp_GlobalEvent<int>.Send ("GUIDE_START",(int)GuideStartType.ENTER_GAME);
		}
	}

	public void SaveGuide()
	{
		// Saves only when the next row enters a new order group, so progress is stored at group
		// boundaries. For example, if rows 3 and 4 have orders 2 and 3, finishing step 3 saves 4.
		int orderLast = m_guideOrder;
		m_guideOrder = guide.Instance().getIntById((m_guideStep+1).ToString(),"guide_order");
		if(orderLast!=m_guideOrder)
		{
			SaveManager.Instance.saveGuide(1,(m_guideStep+1));
		}
	}
	
	private void returnGuide()
	{
		// Reloads the saved step, discarding progress that was never saved.
		m_guideStep = SaveManager.Instance.loadGuide(1);
	}
	
	/// <summary>
	/// For each skip type whose mode status is set, moves to the first row of the next order group
	/// and saves it at once.
	/// </summary>
	private void GuideSkip(int skip)
	{
		if (skip == (int)GuideSkipType.SKIP_STUDY_WEAPON && GetGuideModeStatus(2)) {
			Instance().SetCurrentID(Instance().GetNextOrderCurrentID());
			SaveManager.Instance.saveGuide(1,m_guideStep);
		}
		
		if (skip == (int)GuideSkipType.SKIP_STUDY_EQUIPMENT && GetGuideModeStatus(1)) {
			Instance().SetCurrentID(Instance().GetNextOrderCurrentID());
			SaveManager.Instance.saveGuide(1,m_guideStep);
		}
		
		if (skip == (int)GuideSkipType.SKIP_STUDY_SHOP && GetGuideModeStatus(3)) {
			Instance().SetCurrentID(Instance().GetNextOrderCurrentID());
			SaveManager.Instance.saveGuide(1,m_guideStep);
		}
		
		if (skip == (int)GuideSkipType.SKIP_STUDY_AWP && GetGuideModeStatus(4)) {
			Instance().SetCurrentID(Instance().GetNextOrderCurrentID());
			SaveManager.Instance.saveGuide(1,m_guideStep);
		}

		if (skip == (int)GuideSkipType.SKIP_STUDY_VIP && GetGuideModeStatus(5)) {
			Instance().SetCurrentID(Instance().GetNextOrderCurrentID());
			SaveManager.Instance.saveGuide(1,m_guideStep);
		}

	}
	
	/// <summary>
	/// Only the weapon, equipment and shop modes are stored as PlayerPrefs flags, and each is set
	/// once to 1.
	/// </summary>
	public void SetGuideModeStatus(int modelType)
	{
		if (modelType == (int)GuideSkipType.SKIP_STUDY_WEAPON) {
			if (PlayerPrefs.GetInt ("weaponUpgrade") == 0) {
				PlayerPrefs.SetInt("weaponUpgrade",1);
			}
		}
		if(modelType == (int)GuideSkipType.SKIP_STUDY_EQUIPMENT) {
			if(PlayerPrefs.GetInt ("equipUpgrade") == 0) {
				PlayerPrefs.SetInt("equipUpgrade",1);
			}
		}
		if(modelType == (int)GuideSkipType.SKIP_STUDY_SHOP) {
			if(PlayerPrefs.GetInt ("shopBuy") == 0) {
				PlayerPrefs.SetInt("shopBuy",1);
			}
		}
	}
	
	public bool GetGuideModeStatus(int modelType)
	{
		if (modelType == (int)GuideSkipType.SKIP_STUDY_WEAPON && PlayerPrefs.GetInt ("weaponUpgrade") == 1) {
			return true;
		}
		if (modelType == (int)GuideSkipType.SKIP_STUDY_EQUIPMENT && PlayerPrefs.GetInt ("equipUpgrade") == 1) {
			return true;
		}
		if (modelType == (int)GuideSkipType.SKIP_STUDY_SHOP && PlayerPrefs.GetInt ("shopBuy") == 1) {
			return true;
		}
		// The VIP and AWP modes come from BuyManager ownership rather than from stored flags.
		if (modelType == (int)GuideSkipType.SKIP_STUDY_VIP 
		    && BuyManager.GetInstance().IsHavedByKindId(BuyManager.EN_KindType.e_VIPPre) ) {
			return true;
		}
		if (modelType == (int)GuideSkipType.SKIP_STUDY_AWP 
		    && BuyManager.GetInstance().IsHavedByKindId(BuyManager.EN_KindType.e_YellowAK46) ) {
			return true;
		}
		return false;
	}
}
