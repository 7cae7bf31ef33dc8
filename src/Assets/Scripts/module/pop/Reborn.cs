/*
 * Runs a revive countdown popup. It counts down from 9 once per real-time second and shows the
 * count; at zero it closes the popup and ends the run. The player can decline with code 0, or buy
 * a revive with the regular button (code 18) or the first-time button (code 33). While a purchase
 * is pending, the countdown pauses until the BUYSTATE event calls SetBuyState. A completed revive
 * arrives through PopUiManager.m_isReborn, which Update consumes.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 复活倒计时
/// </summary>
public class ReBornManager : MonoBehaviour {
    private Text m_rebornTime;
    //已经过时间
    private float m_exeTime;
    //持续时间
    private int m_duringTime = 9;
    private Button m_button;
    private Button m_firstButton;
    private Text m_desText;
    public bool m_isBuyIng = false;
    /// <summary>
    /// True while PlayerPrefs "GameFirstReBorn" is still 0, its default; this class reads the key
    /// only once, in Awake, and never writes it.
    /// </summary>
    private bool m_first;

	void Awake()
    {
        vp_GlobalEvent.Register(EventName.BUYSTATE, SetBuyState);
        m_rebornTime = transform.Find("PanelBg/ImageBg/rebornClock/clockTime").GetComponent<Text>();
        m_button = transform.Find("PanelBg/ImageBg/ButtonReborn").GetComponent<Button>();
        m_firstButton = transform.Find("PanelBg/ImageBg/ButtonFirstReborn").GetComponent<Button>();
        m_first = PlayerPrefs.GetInt("GameFirstReBorn", 0) == 0 ? true : false;
        m_desText = transform.Find("PanelBg/ImageBg/curebag/TextIntro").GetComponent<Text>();
    }
    void OnEnable()
    {
        // Both buttons are hidden first, so exactly one of them ends up visible depending on
        // m_first.
        m_button.gameObject.SetActive(false);
        m_firstButton.gameObject.SetActive(false);
        if (m_first)
        {
            m_desText.text = "复活一次，另加两个医疗包";
            m_firstButton.gameObject.SetActive(true);
        }
        else
        {
            m_desText.text = "复活一次，另加两个医疗包";
            m_button.gameObject.SetActive(true);
        }
    }
    void OnDestroy()
    {
        vp_GlobalEvent.Unregister(EventName.BUYSTATE, SetBuyState);
    }
    void Start () {
        m_rebornTime.text = "0 0 : 0 " + m_duringTime + " 结束";
        // Real time since startup keeps the countdown running even when Time.timeScale is 0.
        m_exeTime = Time.realtimeSinceStartup;
        BattleUIManager.Instance.HideEventMask(false, BattleUIManager.HideMaskType.E_commom);
    }
	
	// Update is called once per frame
	void Update () {
        // The revive flag is checked before the timer and reset, so each revive is handled once
        // and sends RESURGENCE.
        if (PopUiManager.GetInstance().m_isReborn)
        {
            RemoveSelf();
            PopUiManager.GetInstance().m_isReborn = false;
            vp_GlobalEvent.Send(EventName.RESURGENCE);
            return;
        }
        var timeNow = Time.realtimeSinceStartup;
        // At most one tick happens per Update. For example, with m_exeTime at 10.0 and a frame at
        // 11.05, the count goes from 9 to 8 and m_exeTime becomes 11.05. The text format fits only
        // one-digit counts.
        if (timeNow >= m_exeTime+1 && m_duringTime > 0 && !m_isBuyIng)
        {
            m_exeTime = timeNow;
            m_duringTime--;
            m_rebornTime.text = "0 0 : 0 " + m_duringTime + " 结束";
            if (m_duringTime <= 0)
            {
                RemoveSelf();
                AfterReborn();
            }
        }
	}
    public void AfterReborn()
    {
            // Endless mode opens its board. Other modes add one to the failure count, push
            // "failPush" with the level number, and open the fail board.
            if (GlobalData.CurModeType == EN_MODETYPE.E_Infinite)
            {
                vp_GlobalEvent.Send(EventName.ENDLESS_BOARD);
            }
            else
            {
                GlobalData.m_totalBattleFaile++;
                PushManager.Instance.PushPoint("failPush",GlobalData.levelNum.ToString(),true);
                vp_GlobalEvent.Send(EventName.POPFAILBOARD);   
            }
    }
    public void ClickButton(int isBuy)
    {
        // isBuy is the button code; values other than 0, 18 and 33 only play the click sound.
        switch (isBuy)
        {
            case 0:
                {
                    PlayerDataManager.GetInstance().BattleOver();
                    RemoveSelf(); 
                    AfterReborn();
                    PlayerDataManager.GetInstance().m_IsGameOver = true;
                }
                break;
            case 18:
                // Under the local test SDK, m_isBuyIng stays false, so the countdown keeps running
                // during the purchase.
                if (FunctionSwitch.SDK != EN_TestSDK.E_LOCALTEST)
                {
                    m_isBuyIng = true;
                }   
                PlayerDataManager.GetInstance().m_IsGameOver = false;
                BuyManager.GetInstance().ShopBuy(BuyManager.EN_KindType.e_ReBornPre);
                // The button stays disabled until SetBuyState runs, which blocks repeated purchase
                // clicks.
                m_button.enabled = false;
                BattleUIManager.Instance.HideEventMask(true, BattleUIManager.HideMaskType.E_commom);
                break;
            case 33:
                if (FunctionSwitch.SDK != EN_TestSDK.E_LOCALTEST)
                {
                    m_isBuyIng = true;
                }  
                PlayerDataManager.GetInstance().m_IsGameOver = false;
                BuyManager.GetInstance().ShopBuy(BuyManager.EN_KindType.e_CheapReborn);
                m_firstButton.enabled = false;
                BattleUIManager.Instance.HideEventMask(true, BattleUIManager.HideMaskType.E_commom);
                break;
        }
        AudioMusicManager.PlayEffectByID("UI_button");
    }
    public void RemoveSelf()
    {
        // Removes the parent object, which is the popup's root.
        PopUiManager.GetInstance().RemovePopUI(transform.parent.gameObject);
    }
    public void SetBuyState()
    {
        // Resumes the countdown and re-enables both buttons, whichever one was in use.
        m_isBuyIng = false;
        m_button.enabled = true;
        m_firstButton.enabled = true;
    }
}
