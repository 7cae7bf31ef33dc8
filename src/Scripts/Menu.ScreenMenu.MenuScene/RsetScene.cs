/*
 * Handles the end-of-battle and pause menu buttons: restarting the level for its energy cost, or
 * returning to the menu scene through the loading scene. The static isPass flag records whether
 * the level was passed and survives the scene reload. GuideFinish reads it to decide which guide
 * step is saved next.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class RsetScene : MonoBehaviour {
    /// <summary>
    /// Static, so every instance shares the value and it is kept across scene loads.
    /// </summary>
    private static bool isPass = false;
    Transform m_energyGo;
    Transform m_onceImage;
    Text m_needEnergyText;

    /// <summary>
    /// Awake this instance.
    /// </summary>
    void Awake()
    {
        m_energyGo = transform.Find("Energy");
        m_onceImage = transform.Find("OnceImage");
        if (m_energyGo != null)
        {
            m_needEnergyText = m_energyGo.Find("Text").GetComponent<Text>();
        }
        vp_GlobalEvent.Register(EventName.NEXT_LEVEL, nextLevel);
	}

	void OnDestroy()
	{
		vp_GlobalEvent.Unregister (EventName.NEXT_LEVEL , nextLevel);
	}

	/// <summary>
	/// Called through the NEXT_LEVEL global event.
	/// </summary>
	public void nextLevel()
	{
		isPass =  true;
		GuideFinish ();
	}

	void OnEnable()
	{
		// Both objects must exist. Awake has already looked them up, since it runs before
		// OnEnable.
		if (m_energyGo != null && m_onceImage != null)
		{
			ShowNeedEnergy();
		}
	}

	void ShowNeedEnergy()
	{
		int needTili = level.Instance().getIntById (GlobalData.levelNum.ToString (), "energy");
		// A cost of -1 means the level asks for no energy. The cost label is hidden and the single
		// image moves to the centre.
		if (needTili == -1) 
		{
			m_onceImage.transform.localPosition = Vector3.zero;
			m_energyGo.gameObject.SetActive(false);
			return;
		}
		m_needEnergyText.text = string.Format("-{0}" , needTili);
	}

    /// <summary>
    /// Res the ste scene.
    /// </summary>
    public void ReSetScene()
	{
		isPass  = false;
        GameStatistics.ResetData();
        int energy = level.Instance().getIntById(GlobalData.levelNum.ToString(), "energy");
        // Follows the same -1 rule as ShowNeedEnergy, and infinite mode is free, so a cost of 5 in
        // infinite mode becomes 0.
        energy = energy == -1 ? 0 : energy;

        if (GlobalData.CurModeType == EN_MODETYPE.E_Infinite)
        {
            energy = 0;
        }

        // The scene loads only if the energy could be taken. Otherwise the buy board opens and the
        // player stays on this screen.
        if (EnergyMgr.Instance.UseEnergy(energy))
        {
			//是否扣除了体力
            Application.LoadLevel("loading");
            PauseGameManager.Instance().ResumeGame();
        }
        else
        {
            //弹出购买提示框
            EnergyMgr.Instance.ShowBuyBoard("Insufficient motivation");
        }
        // Runs whether or not the restart succeeded.
        GuideFinish();      
    }

    /// <summary>
    /// Returns the choose.
    /// </summary>
    public void ReturnChoose()
    {
        isPass = false;
        ReturnAdventure();
    }
    /// <summary>
    /// Sucesses the return choose.
    /// </summary>
    public void SucessReturnChoose()
    {
        isPass = true;
		vp_GlobalEvent<int>.Send ("GUIDE_FINISH" , 56);
        ReturnAdventure();
    }
    /// <summary>
    /// Pauses the return choose.
    /// </summary>
    public void PauseReturnChoose()
    {
        isPass = false;
		AudioMusicManager.isPause = false;
		AudioMusicManager.RecoverAllEffect();
        ReturnAdventure();
        
        if (GlobalData.CurModeType == EN_MODETYPE.E_Infinite)
        {
            SucessBoardManager2.LevelEnd();
        }
    }
    
    /// <summary>
    /// Directors the return.
    /// </summary>
    public void DirectorReturn()
    {
        isPass = false;
        ReturnAdventure();
    }

    /// <summary>
    /// Shared by all return buttons. It clears battle statistics, flags the exit from battle,
    /// routes the loading scene to MenuScene, and closes out the battle in audio and player data.
    /// </summary>
    void ReturnAdventure()
    {
        GameStatistics.ResetData();
        GlobalData.m_nextScene = "MenuScene";
        GlobalData.m_isExitFormBattle = true;
        Application.LoadLevel("loading");
        PauseGameManager.Instance().ResumeGame();
        AudioMusicManager.ClearPool();
        PlayerDataManager.GetInstance().BattleOver();
        GuideFinish();  
    }

    /// <summary>
    /// Returns the weapon intensify.
    /// </summary>
    public void ReturnWeaponIntensify()
    {
        // Unlike ReturnAdventure, this sets no exit flag, does not end the battle in player data
        // and leaves guide progress alone.
        GameStatistics.ResetData();
        GlobalData.m_nextScene = "MenuScene";
        Application.LoadLevel("loading");
        PauseGameManager.Instance().ResumeGame();	
    }

    /// <summary>
    /// Guides the finish.
    /// </summary>
    void GuideFinish()
    {
        // Applies only in normal mode on the level the guide currently points to. If several guide
        // steps share the level, the guide jumps to the next level's step. Otherwise a passed
        // level advances to the next step and any other exit stays on the current one, and the
        // choice is saved either way.
        if (GlobalData.CurModeType == EN_MODETYPE.E_Normal && GlobalData.levelNum == GuideManager.Instance().GetCurrentIDByLevel()) 
        {
            if (GuideManager.Instance().isMoreTogether())
            {
                GuideManager.Instance().SetCurrentID(GuideManager.Instance().GetNextLevelCurrentID());
                GuideManager.Instance().SaveGuide();
            }
            else
            {
                if(isPass)
                {
                    GuideManager.Instance().SetCurrentID(GuideManager.Instance().GetNextOrderCurrentID());
                }
                else
                {
                    GuideManager.Instance().SetCurrentID(GuideManager.Instance().GetCurrentOrderCurrentID());
                }
                GuideManager.Instance().SaveGuide();
            }
           
        }

    }
}
