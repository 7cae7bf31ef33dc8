/*
 * A HUD healing-item button. It shows the count of item 403. Outside the cooldown, a click on a
 * visible button with items left raises SKILLADDHP, and with none left it opens one of two
 * purchase pop-ups at random. The item is actually spent when the UIADDHP global event comes back:
 * one item is removed, the use is counted, and a three-second cooldown starts. While the cooldown
 * flag is set, Update drains the progress image from full to empty, and an Invoke clears the flag.
 * SetButtonStatus hides the button by zeroing alpha, so the object stays active.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.EventSystems;

public class AddHpButton : MonoBehaviour, IPointerClickHandler
{
    //是否在冷却
    private bool m_isCoolingTime = false;
    //冷却时间
    private ObscuredFloat m_updateTime;
    //灰化图片
    private Image m_coolingProgress;
    //道具数量
    private ObscuredInt m_itemNum;
    //血量增加特效
    private Transform m_HpEffect;


    //是否显示按钮
    private bool m_isShowButton = true;

    void Awake()
    {
        // Each registration here is mirrored by an Unregister in OnDestroy, so the handlers stop
        // being called once this object is gone.
        vp_GlobalEvent.Register(EventName.PLAYERDATACHANGE, updateItemNum);
        vp_GlobalEvent.Register(EventName.UIADDHP, UIAddHp);
        vp_GlobalEvent<bool>.Register(EventName.UIHPEFEECT, ShowHPEffect);
        // Children are looked up by name; Transform.Find returns null for a missing child, so the
        // SetActive calls below would throw if the hierarchy is renamed.
        m_HpEffect = transform.Find("ef_yiliaobaotishi_item_3");

        m_coolingProgress = transform.Find("item3_progress").GetComponent<Image>();

        m_HpEffect.gameObject.SetActive(false);

        // The object named item_4 starts hidden; ShowHPEffect is what turns it back on, together
        // with the effect.
        if (transform.gameObject.name.Equals("item_4"))
        {
            gameObject.SetActive(false);
        }

    }

    void OnDestroy()
    {
        vp_GlobalEvent.Unregister(EventName.PLAYERDATACHANGE, updateItemNum);
        vp_GlobalEvent.Unregister(EventName.UIADDHP, UIAddHp);
        vp_GlobalEvent<bool>.Unregister(EventName.UIHPEFEECT, ShowHPEffect);
    }

    // Use this for initialization
    void Start()
    {
        m_isCoolingTime = false;
        m_updateTime = 0;
        // Battle buff 609 sets the count to 999 instead of the inventory count, and the click
        // check only tests m_itemNum. The button therefore stays usable until a PLAYERDATACHANGE
        // event overwrites the count from inventory.
        if (PlayerDataManager.GetInstance().m_battlebuffID == 609)
        {
            m_itemNum = 999;
        }
        else
        {
            m_itemNum = ItemManager.instance.getItemNumById(403);
        }
        
        refreshItemNum();

        // Interface lock 7 hides the button from the start; clicks are then blocked through
        // m_isShowButton.
        if (LevelLockManager.Instance().GetInterfaceIsLock(7))
        {
            SetButtonStatus(false);
        }
        else
        {
            SetButtonStatus(true);
        }
    }

    //显示HP恢复特效UI
    private void ShowHPEffect(bool _show)
    {
        // A hidden button ignores effect requests, so it never reveals item_4 or the effect.
        if (m_isShowButton) {
            if (transform.gameObject.name.Equals("item_4"))
            {
                gameObject.SetActive(_show);
            }
            m_HpEffect.gameObject.SetActive(_show);
        }
    }

    //减少道具数量
    private void minItemNum(ObscuredInt itemID)
    {
        // Inventory is only reduced when it holds at least one item, through an ObjectInfo with
        // objectNum -1. The local count is decremented either way, so with the 999 buff the
        // display counts down while inventory stays as it is.
        if (ItemManager.instance.getItemNumById(itemID) > 0)
        {
            GameDefine.ObjectInfo info = new GameDefine.ObjectInfo();
            info.objectType = GameDefine.EN_ObjectType.ObjectItem;
            info.objectNum = -1;
            info.objectId = itemID;
            AddObjectManager.Instance.AddObjectByObjectInfo(info);

            //添加当日道具的使用统计
            SaveManager.Instance.addDailyDataByType(GameDefine.DailyDataType.e_useItem, 1);
        }
        m_itemNum--;
        refreshItemNum();
    }

    //刷新道具数量
    private void refreshItemNum()
    {
        transform.Find("Text").GetComponent<Text>().text = m_itemNum.ToString();
    }

    //更新道具数量
    private void updateItemNum()
    {
        // Resyncs from inventory, replacing any 999 set in Start.
        m_itemNum = ItemManager.instance.getItemNumById(403);
        transform.Find("Text").GetComponent<Text>().text = m_itemNum.ToString();
    }

    //降温圈计算
    private void Update()
    {
        if (m_isCoolingTime == true)
        {
            coolingProgressAction();
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // Clicks on an inactive button are dropped; buttons that are active but hidden are
        // filtered by m_isShowButton below.
        if (!gameObject.activeInHierarchy)
        {
            return;
        }
        // During the cooldown neither branch runs, so the click does nothing.
        if (m_isCoolingTime == false && m_itemNum > 0 && m_isShowButton) //为false时不执行
        {
            vp_GlobalEvent.Send(EventName.SKILLADDHP);
        }
        else if (m_isCoolingTime == false && m_isShowButton)
        {
            // With no items left, an even coin flip picks which purchase pop-up opens.
            if (Random.Range(0f, 1f) > 0.5f)
            {
                PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_Item, true);
            }
            else
            {
                PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_CureBag, true);
            }
        }
    }

    private void UIAddHp()
    {
        vp_GlobalEvent<int>.Send("GUIDE_FINISH", 27);//血瓶引导结束
        minItemNum(403);
        GameStatistics.addHpItemCount(1);
        this.m_isCoolingTime = true;
        m_updateTime = 0;
        // The fill starts full, and Update lerps it to 0 over the same 3 seconds the Invoke waits;
        // for example, 1.5 s in gives fillAmount 0.5.
        m_coolingProgress.fillAmount = 1f;
        Invoke ("CoolingEnding", 3f);
    }

    private void coolingProgressAction()
    {
        m_updateTime += Time.deltaTime;
        // Mathf.Lerp clamps t to 0..1, so if the flag clears a frame late the fill stays at 0.
        ObscuredFloat amount = Mathf.Lerp(1, 0, m_updateTime / 3f);
        m_coolingProgress.fillAmount = amount;
    }

    /// <summary>
    /// Called by name through Invoke from UIAddHp; renaming it breaks that string reference without
    /// a compile error.
    /// </summary>
    public void CoolingEnding()
    {
        this.m_isCoolingTime = false;
    }

    public void SetButtonStatus(bool buttonStatus)
    {
        m_isShowButton = buttonStatus;
        Color _Color;
        if (m_isShowButton)
        {
            _Color = new Color(1.0f, 1.0f, 1.0f, 1f);
        }
        else
        {
            _Color = new Color(1.0f, 1.0f, 1.0f, 0f);
        }
        // Visibility is alpha only: all four graphics get alpha 1 or 0 while the object stays
        // active.
        GetComponent<Image>().color = _Color;
        transform.Find("Image").GetComponent<Image>().color = _Color;
        transform.Find("item3_progress").GetComponent<Image>().color = _Color;
        transform.Find("Text").GetComponent<Text>().color = _Color;


        
    }
}
