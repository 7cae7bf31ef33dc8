/*
 * Drives one gift or purchase popup prefab. The popup is filled either as a single preview image
 * or as a gift list, and its buy and close buttons act on the stored kind. Awake caches child
 * elements by path, hides the gift board and wires listeners; OnDestroy undoes the listeners and
 * the event registration. A BUYSTATE event only sets a flag, and the popup removes itself through
 * PopUiManager in the next Update. Instantiate runs Awake before PopUiManager calls
 * CreateSingleModel or ShowGift, so the cached fields are ready when those run.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class PresentModel : MonoBehaviour {


    /// <summary>
    /// Set by the BUYSTATE event; once it is true, each Update asks PopUiManager to remove this
    /// popup.
    /// </summary>
    bool m_isRemove;

    Image m_preBoard;

    /// <summary>
    /// Kind info stored by the fill methods and read by ShopBuy.
    /// </summary>
    BuyManager.KindsInfo m_kindInfo;

    GameObject m_giftBoard;
    Text m_titleText;
    Button m_closeButton;
    Button m_buyButton;
    HorizontalLayoutGroup m_grid;
    AwardItem m_itemPrefab;
    Text m_desText;

    void Awake()
    {
        m_preBoard = transform.Find("CurUi/PreBoard").GetComponent<Image>();
        m_giftBoard = transform.Find("CurUi/GiftBoard").gameObject;
        m_titleText = m_giftBoard.transform.Find("TitleText").GetComponent<Text>();
        m_closeButton = m_giftBoard.transform.Find("CloseButton").GetComponent<Button>();
        m_buyButton = m_giftBoard.transform.Find("BuyButton").GetComponent<Button>();
        m_grid = m_giftBoard.transform.Find("Grid").GetComponent<HorizontalLayoutGroup>();
        // The grid's awardItem child is the template for gift entries and stays hidden itself.
        m_itemPrefab = m_giftBoard.transform.Find("Grid/awardItem").GetComponent<AwardItem>();
        m_desText = m_giftBoard.transform.Find("DesText").GetComponent<Text>();
        m_giftBoard.SetActive(false);
        m_buyButton.onClick.AddListener(ShopBuy);
        m_closeButton.onClick.AddListener(ClickButton);
        vp_GlobalEvent.Register(EventName.BUYSTATE, SetBuyState);
    }

    void OnDestroy()
    {
        vp_GlobalEvent.Unregister(EventName.BUYSTATE, SetBuyState);
        // ClearReturnBuy is called on every destruction, whichever path closed the popup.
        BuyManager.GetInstance().ClearReturnBuy();
        m_buyButton.onClick.RemoveAllListeners();
        m_closeButton.onClick.RemoveAllListeners();
    }

    
    void Update()
    {
        if (m_isRemove)
        {
            PopUiManager.GetInstance().RemovePopUI(this.gameObject);
        }
    }
    /// <summary>
    /// 设置为可删除状态
    /// </summary>
    public void SetBuyState()
    {
        m_isRemove = true;
    }

    /// <summary>
    /// 通过按钮关闭弹窗
    /// </summary>
    public void ClickButton()
    {
        PopUiManager.GetInstance().RemovePopUI(this.gameObject);
        AudioMusicManager.PlayEffectByID("UI_button");
    }

    /// <summary>
    /// 商店购买
    /// </summary>
    public void ShopBuy()
    {
        // Real-money kinds go to BuyManager.ShopBuy and diamond kinds are charged here; any other
        // unit only plays the sound.
        if (m_kindInfo.goodUnit == GameDefine.EN_UnitType.UnitRMB)
        {
            BuyManager.GetInstance().ShopBuy(m_kindInfo.kindId);
        }
        else if (m_kindInfo.goodUnit == GameDefine.EN_UnitType.UnitDiamond)
        {
            // The price is truncated to an int, and a VIP buyer pays the price times the discount.
            // For example, 100 at 0.8 costs 80, and 99 at 0.5 truncates 49.5 to 49.
            ObscuredInt price = (ObscuredInt)(int)(float)m_kindInfo.goodPrice;
            if (VipManage.GetInstance().GetIsBuyVip())
            {
                price = (ObscuredInt)(int)((float)m_kindInfo.goodPrice * VipManage.GetInstance().GetDiamondDiscount());
            }
            // DiamondsChange gets the negative price. On success the data change event reaches
            // listeners such as the shop tabs, the popup closes and the kind is added.
            if (PlayerDataManager.GetInstance().DiamondsChange((ObscuredInt)(-(int)price)))
            {
                vp_GlobalEvent.Send(EventName.PLAYERDATACHANGE);
                PopUiManager.GetInstance().RemovePopUI(this.gameObject);
                BuyManager.GetInstance().AddObject(m_kindInfo.kindId);
            }
            else
            {
                // On failure, a diamond offer sized by the attempted price opens and this popup
                // closes.
                PopUiManager.GetInstance().ShowDiamondGift((float)(int)price);
                PopUiManager.GetInstance().RemovePopUI(this.gameObject);
            }
        }

        AudioMusicManager.PlayEffectByID("UI_button");
    }

    public void CreateSingleModel(BuyManager.KindsInfo kindInfo)
    {
        m_kindInfo = kindInfo;
        m_preBoard.sprite = IconManager.Instance.GetSpriteByImgName(m_kindInfo.preName);
        // SetNativeSize resizes the image to the sprite's pixel size.
        m_preBoard.SetNativeSize();
    }

    public void ShowGift(BuyManager.KindsInfo kindInfo)
    {
        m_kindInfo = kindInfo;
        m_preBoard.gameObject.SetActive(false);
        m_giftBoard.SetActive(true);
        m_titleText.text = m_kindInfo.decribe;
        int objCount = m_kindInfo.objList.Count;
        // The template is hidden before cloning, so each clone is switched on after it is
        // instantiated while the template stays inactive.
        m_itemPrefab.gameObject.SetActive(false);
        m_desText.text = m_kindInfo.goodDes;

        GameObject tempAward = null;
        for(int i = 0; i < objCount; i++)
        {
            tempAward = GameObject.Instantiate(m_itemPrefab.gameObject) as GameObject;
            tempAward.SetActive(true);
            // Local position, rotation and scale are reset after reparenting, so each clone enters
            // the grid without inherited offsets.
            tempAward.transform.SetParent(m_grid.transform);
            tempAward.transform.localPosition = Vector3.zero;
            tempAward.transform.localEulerAngles = Vector3.zero;
            tempAward.transform.localScale = Vector3.one;

            tempAward.GetComponent<AwardItem>().UpdateUI(m_kindInfo.objList[i]);
        }
    }
}
