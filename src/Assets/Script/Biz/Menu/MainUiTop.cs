/*
 * Shows the player's energy, gold, diamonds, level and experience at the top of the main menu.
 * Start caches the text and image components, draws them once and redraws on each player-data
 * change event until OnDestroy unsubscribes. Update only advances the energy recovery timer while
 * it is visible. BuyBut opens the purchase popup for the tapped currency.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 主界面顶部，显示体力、金币、钻石和等级
/// </summary>
public class MainUiTop : MonoBehaviour 
{
    private Text m_textVit;
    private Text m_textGold;
    private Text m_textDiamond;
    private Text m_textLvl;
    private Image m_barExp;
    private Text m_energyTimeText;
    private Image m_energyTimeSlider;
    protected AudioSource m_Audio;

    void Start()
    {
        m_textVit = transform.Find("PanelTop/Energy/TextVit").GetComponent <Text>();
        m_textGold = GameObject.Find("TextGold").GetComponent <Text>();
        m_textDiamond = GameObject.Find("TextDiamond").GetComponent <Text>();

        m_textLvl = GameObject.Find("TextLvl").GetComponent <Text>();
        m_barExp = GameObject.Find("ImagePlayerExp").GetComponent <Image>();
        m_energyTimeText = transform.Find("PanelTop/Energy/timeText").GetComponent <Text>();
        m_energyTimeSlider = transform.Find("PanelTop/Energy/timeSlider/Foreground").GetComponent <Image>();

        m_Audio = transform.gameObject.GetComponent<AudioSource>();
        UpdateUi();
        
        vp_GlobalEvent.Register(EventName.PLAYERDATACHANGE, UpdateUi);
    }
    
    /// <summary>
    /// 刷新UI
    /// </summary>
    private void UpdateUi()
    {
        // The recovery timer text is shown only while energy is still recovering. Once energy is
        // full, the slider is pinned full and Update stops refreshing it, because the text is
        // inactive.
        m_energyTimeText.gameObject.SetActive (!EnergyMgr.Instance.IsRecoverOver());
        if (EnergyMgr.Instance.IsRecoverOver ()) {
            this.m_energyTimeSlider.fillAmount = 1f;
        }
        m_textVit.text = string.Format("{0} / {1}", EnergyMgr.Instance.m_myData.m_curEnergy , EnergyMgr.Instance.m_myData.m_recoverLimit);
        m_textGold.text = PlayerDataManager.GetInstance().GoldMoney.ToString();
        m_textDiamond.text = PlayerDataManager.GetInstance().Diamonds.ToString();
        
        m_textLvl.text = PlayerDataManager.GetInstance().GetPlayerLevel().ToString();
        // Current experience is truncated to an int and divided as a float; for example, 30 of 120
        // gives a fill of 0.25.
        m_barExp.fillAmount = (int)PlayerDataManager.GetInstance().m_playerData.hero_cur_EXP / (float)PlayerDataManager.GetInstance().m_playerData.hero_MaxEXP;
    }
    
	/// <summary>
	/// 界面商店按钮
	/// </summary>
	/// <param name="buyId">Buy identifier.</param>
    public void BuyBut(int buyId)
    {
		AudioMusicManager.PlayEffectByID("UI_button", m_Audio, 0f, false);
        // 0 opens the diamond store, plus the first-buy offer on top when SaveManager's check
        // passes. 1 opens gold and 2 opens the energy board. Other values only play the click
        // sound.
        switch (buyId)
        {
        case 0://Diamond
            PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_ABigDiamond, true);
            if(SaveManager.Instance.CheckFirstBuyDiamond())
            {
                PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_FirstBuyDiamond, true);
            }
            break;
        case 1://Gold
            PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_ABigGold, true);
			break;
        case 2://Vit
            EnergyMgr.Instance.ShowBuyBoard("行 动");
			break;
        }
    }
    
    void OnDestroy()
    {
        vp_GlobalEvent.Unregister(EventName.PLAYERDATACHANGE, UpdateUi);
    }

    /// <summary>
    /// Runs every frame, but only while the timer text is active, which UpdateUi decides.
    /// </summary>
    private void Update()
    {
        if (m_energyTimeText.gameObject.activeSelf == true)
        {
            m_energyTimeText.text = string.Format ("{0}:{1}", EnergyMgr.Instance.GetMinute(), EnergyMgr.Instance.GetSecond().ToString("00"));
            m_energyTimeSlider.fillAmount = EnergyMgr.Instance.GetPercent ();
        }
    }
}
