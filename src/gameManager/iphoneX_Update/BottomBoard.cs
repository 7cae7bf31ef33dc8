/*
 * Switches a shop's bottom tab between four boards, Board1 to Board4 under bottmBg, and tells the
 * shared GoodScollManager which goods type to list. Tabs change on the SCOLLCLICK event, which
 * also plays a click sound, or on LOCATIONGOODS, which opens a tab and then centres on one item.
 * Enabling the panel always opens tab 4. Opening tabs 3 and 4 also fires tutorial guide events.
 */
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 底部面板，每一个按钮对应不同的功能面板
/// </summary>
public class BottomBoard : MonoBehaviour
{
    private GameObject m_scoll;
    private GoodScollManager m_scollMgr;

    void Awake()
    {
        m_scoll = transform.Find("allScoll").gameObject;
        m_scollMgr = m_scoll.GetComponent<GoodScollManager>();

        // Both handlers are registered in Awake and removed in OnDestroy, so they keep working
        // while the object is disabled.
        vp_GlobalEvent<int>.Register(EventName.SCOLLCLICK, ClickIcon);

        vp_GlobalEvent<int, BuyManager.EN_KindType>.Register(EventName.LOCATIONGOODS, OnLocationGoods);
    }

    void OnLocationGoods(int type, BuyManager.EN_KindType kindID)
    {
        ShowCurrentScoll(type);//先选择面板
        // Tab ids are 1-based and Center takes a 0-based index, hence type - 1.
        m_scollMgr.Center(type - 1, kindID);//在定位到指定商品
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }

    void OnEnable()
    {
        ShowCurrentScoll(4);
    }
    /// <summary>
    /// 显示商品
    /// </summary>
    /// <param name="iconId">传入按钮的ID</param>
    public void ShowCurrentScoll(int iconId)
    {
        //显示选中的ScroView,隐藏其他的ScrollView
        for (int i = 1; i < 5; i++)
        {
            // An iconId outside 1 to 4 hides all four boards.
            if (i == iconId)
            {
                transform.Find("bottmBg/Board" + i).gameObject.SetActive(true);

                if (iconId == 1)
                {
                    if (SaveManager.Instance.CheckFirstBuyDiamond())
                    {
                        PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_FirstBuyDiamond, true);
                    }
                }
            }
            else
                transform.Find("bottmBg/Board" + i).gameObject.SetActive(false);
        }

        // iconId is cast straight to EN_GoodType, so tab numbers and that enum's values must line
        // up.
        m_scollMgr.ShowCurrentScoll((GameDefine.EN_GoodType)iconId);

        if (iconId == 3)
        {
            vp_GlobalEvent<int>.Send("GUIDE_FINISH", 31);
            // Finishes guide step 31 at once and starts step 37 after 0.8 seconds; tab 4 instead
            // starts step 36 after 0.5 seconds.
            TimerUtil.In(0.8f, guideBuy);
        }
        if (iconId == 4)
        {
            TimerUtil.In(0.5f, ()=> {
                vp_GlobalEvent<int>.Send("GUIDE_START", 36);
            });
        }
    }

    void guideBuy()
    {
        vp_GlobalEvent<int>.Send("GUIDE_START", 37);
    }

    /// <summary>
    /// 按钮点击事件，先选择指定的按钮，然后再打开对应的商店
    /// </summary>
    public void ClickIcon(int iconId)
    {
        AudioMusicManager.PlayEffectByID("UI_button");
        ShowCurrentScoll(iconId);
    }

    private void OnDestroy()
    {
        vp_GlobalEvent<int>.Unregister(EventName.SCOLLCLICK, ClickIcon);

        vp_GlobalEvent<int, BuyManager.EN_KindType>.Unregister(EventName.LOCATIONGOODS, OnLocationGoods);
    }
}
