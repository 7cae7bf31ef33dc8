/*
 * Fills one shop slot from a ShopManager.GoodInfor and handles buying it. Awake finds the child
 * widgets by fixed paths, plus six star objects. CreateGood first switches on the full for-sale
 * layout. Goods with kind -1 then stop early and may switch to the not-for-sale layout. Other
 * goods get their price, VIP discount, owned state, stars, first-buy badge and bonus board.
 * BuyGood sends gift packs to a popup through ShowDetail and everything else to ShopBuy, which
 * goes straight to BuyManager for RMB goods or checks the diamond or gold balance first.
 * m_goodInfo is the shared state that CreateGood and ShopBuy set and the other methods read.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using static GameDefine;

public class GoodModel : MonoBehaviour {

    /// <summary>
    /// 商品名
    /// </summary>
    Text m_goodName;
    /// <summary>
    /// 商品类型
    /// </summary>
    Text m_typeName;
    /// <summary>
    /// 商品图片
    /// </summary>
    Image m_goodIcon;
    /// <summary>
    /// 商品单位
    /// </summary>
    Image m_money;
    /// <summary>
    /// 商品金钱数目
    /// </summary>
    Text m_moneyNum;
    /// <summary>
    /// 直线
    /// </summary>
    Image m_xiexian;
    /// <summary>
    /// VIP折扣金钱数目
    /// </summary>
    Text m_vipMoneyNum;
    /// <summary>
    /// 购买
    /// </summary>
    Button m_buy;
    /// <summary>
    /// 购买按钮的文字
    /// </summary>
    Button m_buyText;
    /// <summary>
    /// 购买后图片
    /// </summary>
    Image m_haveImg;
    /// <summary>
    /// Child of haveImg; CreateGood puts the owned message here.
    /// </summary>
    Text m_haveText;
    /// <summary>
    /// 枪 不排序的等级
    /// </summary>
    Image m_lvImg;
    /// <summary>
    /// Child of lvImg, holding "Lv" plus the level for weapons with a level above 0.
    /// </summary>
    Text m_lvText;
    /// <summary>
    /// vip折扣图片显示
    /// </summary>
    Image m_discountImg;
    /// <summary>
    /// Child of the discount image, holding the VIP discount label.
    /// </summary>
    Text m_discountText;
    /// <summary>
    /// 星星评级，武器类型
    /// </summary>
    GameObject m_starPanel;
    /// <summary>
    /// 赠言板
    /// </summary>
    GameObject m_songboard;
    /// <summary>
    /// Bonus-amount text on the songboard.
    /// </summary>
    Text m_songNum;
    /// <summary>
    /// 购买数目显示采用
    /// </summary>
    GameObject m_buyNum;
    /// <summary>
    /// 暂无出售商品保留
    /// </summary>
    GameObject m_nosell;
    /// <summary>
    /// Found as a sibling at "nosellText", not under nosell, so it is toggled separately in ForSell
    /// and NotForSell.
    /// </summary>
    Text m_nosellText;
    /// <summary>
    /// 物品当前武器不可买
    /// </summary>
    GameObject m_double;
    /// <summary>
    /// 最大武器星级数
    /// </summary>
	int m_starmax=6;


    //购买钻石送多少钱
    string[] m_jinsong=new string[]{"1888","8888","18888","28888","8","60","375","1000"};

    /// <summary>
    /// Holds z_star1 to z_star6 in order, so index i is shown when i is below the weapon's star
    /// level.
    /// </summary>
    List<GameObject> objectList;
    /// <summary>
    /// 此物品的一些具体信息
    /// </summary>
    public ShopManager.GoodInfor m_goodInfo;
    /// <summary>
    /// 此物品所放在的位置从0开始(0,1,2....)
    /// </summary>
    public int m_sortId;

    /// <summary>
    /// 单位货币图片库
    /// </summary>
    [SerializeField]
    Sprite[] m_spriteUnit;
    /// <summary>
    /// 商店购买数字图片
    /// </summary>
    [SerializeField]
    Sprite[] m_spriteBuyNum;

    // Use this for initialization
    void Awake () {
        // Each path must exist under this slot. Find returning null makes the following
        // GetComponent or gameObject access throw.
        m_goodName = transform.Find("goodName").GetComponent<Text>();
        m_typeName = transform.Find("typeName").GetComponent<Text>();
        m_goodIcon = transform.Find("goodIcon").GetComponent<Image>();
        m_money = transform.Find("money").GetComponent<Image>();
        m_moneyNum = transform.Find("moneyNum").GetComponent<Text>();
        m_xiexian = transform.Find("moneyNum/Image").GetComponent<Image>();
        m_vipMoneyNum = transform.Find("vipmoneyNum").GetComponent<Text>();
        m_buy = transform.Find("buy").GetComponent<Button>();
        m_buyText = transform.Find("buy/text").GetComponent<Button>();
        m_haveImg = transform.Find("haveImg").GetComponent<Image>();
        m_haveText = m_haveImg.transform.Find("haveText").GetComponent<Text>();
        m_lvImg = transform.Find("lvImg").GetComponent<Image>();
        m_lvText = m_lvImg.transform.Find("lvText").GetComponent<Text>();
        m_discountImg = transform.Find("discount").GetComponent<Image>();

        m_discountText = m_discountImg.transform.Find("discountText").GetComponent<Text>();
        m_songboard = transform.Find("songboard").gameObject;
        m_songNum = transform.Find("songboard/songnum").GetComponent<Text>();
        m_buyNum = transform.Find("buyName").gameObject;
        m_nosell = transform.Find("nosell").gameObject;
        m_nosellText = transform.Find("nosellText").GetComponent<Text>();
        // Starts hidden; only NotForSell turns it on.
        m_nosell.SetActive(false);

        m_double = transform.Find("double").gameObject;

        m_starPanel = transform.Find("starPanel").gameObject;

        objectList = new List<GameObject>();
        // Runs m_starmax times, so exactly six star children are expected.
        for (int i = 1; i <= m_starmax ; i++)
        {
            GameObject star = transform.Find("starPanel/z_star" + i.ToString()).gameObject;
            objectList.Add(star);
        }


	}
    /// <summary>
    /// 可售东西
    /// </summary>
    public void ForSell()
    {
        // Undoes everything NotForSell hides. CreateGood calls this first so a reused slot drops
        // an earlier not-for-sale state.
        m_money.gameObject.SetActive(true);
        m_moneyNum.gameObject.SetActive(true);
        m_vipMoneyNum.gameObject.SetActive(true);
        m_buy.gameObject.SetActive(true);
        m_haveImg.gameObject.SetActive(true);
        m_lvImg.gameObject.SetActive(true);
        m_lvText.gameObject.SetActive(true);
        m_discountImg.gameObject.SetActive(true);
        m_songboard.SetActive(true);
        m_buyNum.gameObject.SetActive(true);
        m_starPanel.SetActive(true);

        m_nosell.SetActive(false);
        m_nosellText.gameObject.SetActive(false);
        m_double.SetActive(false);

    }
    /// <summary>
    /// 非可售东西
    /// </summary>
    public void NotForSell()
    {
        // Hides every price and buy widget and shows only the not-for-sale text.
        m_money.gameObject.SetActive(false);
        m_moneyNum.gameObject.SetActive(false);
        m_vipMoneyNum.gameObject.SetActive(false);
        m_buy.gameObject.SetActive(false);
        m_haveImg.gameObject.SetActive(false);
        m_lvImg.gameObject.SetActive(false);
        m_lvText.gameObject.SetActive(false);
        m_discountImg.gameObject.SetActive(false);
        m_songboard.SetActive(false);
        m_buyNum.gameObject.SetActive(false);
        m_starPanel.SetActive(false);
        m_double.SetActive(false);

        m_nosell.SetActive(true);
        m_nosellText.gameObject.SetActive(true);
    }
    /// <summary>
    /// 通过信息创建
    /// </summary>
    /// <param name="goodInfor">信息</param>
    public void CreateGood(ShopManager.GoodInfor goodInfor)
    {
        m_goodInfo = goodInfor;
        ForSell();
        // The tag is only ever set here, never reset, so a slot that once held the AWP keeps it.
        if (m_goodInfo.kindsId == BuyManager.EN_KindType.e_AWP)
        {
            m_buy.gameObject.tag = "AWP_Buy_Icon";
        }
        m_goodName.text = m_goodInfo.goodName;
        // A type name of "-1" means no type label.
        if (m_goodInfo.typeName.Equals("-1"))
        {
            m_typeName.text = string .Empty ;
        }
        else
        {
            m_typeName.text = m_goodInfo.typeName;
        }
        m_goodIcon.GetComponent<Image>().sprite = IconManager.Instance.GetSpriteByImgName(m_goodInfo.goodIcon);
        m_goodIcon.GetComponent<Image>().SetNativeSize();

        //判断售卖
        if (m_goodInfo.kindsId == (BuyManager.EN_KindType)(-1))
        {
            // Kind -1 marks goods with no BuyManager kind. A sell_icon of 1 swaps to the
            // not-for-sale layout with sell_describe text. Otherwise only name, type and icon are
            // filled.
            int isSell = shop.Instance().getIntById(m_goodInfo.goodId.ToString(), "sell_icon");
            if (isSell == 1)
            {
                NotForSell();
                m_nosellText.text = shop.Instance().getById(m_goodInfo.goodId.ToString(), "sell_describe");
            }
            // Returns before any kind lookup, since the code below reads the kind's unit, price
            // and objects.
            return;
        }

        //本界面出售的东西
        m_money.GetComponent<Image>().sprite = m_spriteUnit[(int)BuyManager.GetInstance().GetKindsById(m_goodInfo.kindsId).goodUnit];
        m_money.GetComponent<Image>().SetNativeSize();
        // The listed price, shown before any discount.
        m_moneyNum.text = BuyManager.GetInstance().GetKindsById(m_goodInfo.kindsId).goodPrice.ToString();
        // The discount widgets appear only for a VIP buying a diamond-priced good. The label is
        // always "20%", whatever factor GetDiamondDiscount returns. The shown price is the raw
        // float product: if the factor were 0.8, a price of 100 shows "80".
        if (VipManage.GetInstance().GetIsBuyVip())
        {
            if (BuyManager.GetInstance().GetKindsById(m_goodInfo.kindsId).goodUnit == EN_UnitType.UnitDiamond)
            {
                m_vipMoneyNum.text = (((float)BuyManager.GetInstance().GetKindsById(m_goodInfo.kindsId).goodPrice) * VipManage.GetInstance().GetDiamondDiscount()).ToString();
                m_discountText.text = string.Format("{0}{1}{2}", 20, "%", " 折扣");
                m_xiexian.gameObject.SetActive(true);
                m_discountImg.gameObject.SetActive(true);
                m_vipMoneyNum.gameObject.SetActive(true);
            }
            else
            {
                m_xiexian.gameObject.SetActive(false);
                m_discountImg.gameObject.SetActive(false);
                m_vipMoneyNum.gameObject.SetActive(false);
            }
        }
        else
        {
            m_xiexian.gameObject.SetActive(false);
            m_discountImg.gameObject.SetActive(false);
            m_vipMoneyNum.gameObject.SetActive(false);
        }

        // Ownership is written back into m_goodInfo. Owned goods disable both buy buttons and
        // leave haveImg showing; unowned goods hide haveImg.
        m_goodInfo.goodHaveNum = BuyManager.GetInstance().IsHavedByKindId(m_goodInfo.kindsId);
        if (m_goodInfo.goodHaveNum)
        {
            m_haveText.text = string.Format("{0}", "Already Owned");
            m_buy.interactable = false;
            m_buyText.interactable = false;
        }
        else
        {
            m_buy.interactable = true;
            m_buyText.interactable = true;
            m_haveImg.gameObject.SetActive(false);
        }

        // Both branches hide lvImg. Only the text is still set for levelled weapons.
        if ((m_goodInfo.goodLv > 0) && m_goodInfo.goodType == EN_GoodType.GoodWeapen)
        {
            m_lvImg.gameObject.SetActive(false); //武器不再显示等级
            m_lvText.text = string.Format("{0}{1}", "Lv", m_goodInfo.goodLv);
        }
        else
        {
            m_lvImg.gameObject.SetActive(false);
        }
        if (m_goodInfo.goodType == EN_GoodType.GoodWeapen)
        {
            // The star level is read from the first object in the kind's objList. With level 4,
            // stars 0 to 3 show and 4 and 5 hide; any level of 6 or more shows all six.
            int starLevel = WeaponDataManager.instance.getWeaponStarLevel(BuyManager.GetInstance().GetKindsById(m_goodInfo.kindsId).objList[0].objectId);
            for (int i = 0; i < m_starmax;i++ )
            {
                objectList[i].SetActive(true);
                if (i >= starLevel)
                {
                    objectList[i].SetActive(false);
                }
            }
        }
        else
        {
            m_starPanel.SetActive(false);
        }

        if (m_goodInfo.goodType == EN_GoodType.GoodDiamond)
        {
            // The double badge shows only while the first diamond purchase check holds.
            if (SaveManager.Instance.CheckFirstBuyDiamond())
            {
                m_double.SetActive(true);
            }
            else
            {
                m_double.SetActive(false);
            }
        }

        // Gold and diamond share m_jinsong and m_spriteBuyNum, both indexed by goodId-1, so goodId
        // must be 1 to 8 and within the sprite array. For example, goodId 3 reads "18888".
        if (m_goodInfo.goodType == EN_GoodType.GoodGold || m_goodInfo.goodType == EN_GoodType.GoodDiamond)
        {
            if (m_goodInfo.goodType == EN_GoodType.GoodGold)
            {
                m_songNum.text = string.Format("赠送 {0} 金币", m_jinsong[m_goodInfo.goodId - 1]);
            }
            else
            {
                m_songNum.text = string.Format("赠送 {0} 钻石", m_jinsong[m_goodInfo.goodId - 1]);
                // Small diamond packs get their text set but the board hidden.
                if (m_goodInfo.kindsId == BuyManager.EN_KindType.e_SmallDiamond)
                {
                    m_songboard.SetActive(false);
                }
            }

            //处理购买数额
            m_buyNum.GetComponent<Image>().sprite = m_spriteBuyNum[m_goodInfo.goodId - 1];
        }
        else
        {
            // Other types show neither the bonus board nor the buy-amount image.
            m_songboard.SetActive(false);
            m_buyNum.SetActive(false);
        }
        
    }

    /// <summary>
    /// 购买物品,具体描述由物品类型;
    /// 购买物品的类型有:商品，道具，我购买方法分开
    /// </summary>
    public void BuyGood()
    {   
        //播放按钮音效
        AudioMusicManager.PlayEffectByID("UI_button");
        // Buying the AWP sends guide step 32 before the purchase starts.
        if (m_goodInfo.kindsId == BuyManager.EN_KindType.e_AWP)
        {
            vp_GlobalEvent<int>.Send("GUIDE_FINISH", 32);
        }
        //礼包弹出界面
        if (m_goodInfo.goodType == EN_GoodType.GoodPresent)
        {
            // Gift packs open a detail popup instead of buying directly.
            ShowDetail();
        }
        else
        {
            ShopBuy(m_goodInfo);
        }
    }
    /// <summary>
    /// 礼包，道具需要弹窗显示
    /// </summary>
    private void ShowDetail()
    {
        // Nothing opens for a kind already owned. Kinds with no case below also do nothing.
        if (BuyManager.GetInstance().IsHavedByKindId(m_goodInfo.kindsId))
        {
            return;
        }
        switch (m_goodInfo.kindsId)
        {
            case BuyManager.EN_KindType.e_NewBiePre:
                PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_NewBie, true);
                break;
            case BuyManager.EN_KindType.e_BestPre:
                PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_BestGod, true);
                break;
            case BuyManager.EN_KindType.e_ItemPre:
                PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_Item, true);
                break;
            case BuyManager.EN_KindType.e_JJPre:
                PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_JJGod, true);
                break;
            case BuyManager.EN_KindType.e_TJPre:
                PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_TJGod, true);
                break;
                //武器
            case BuyManager.EN_KindType.e_rocketPre:
                PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_Rocket, true);
                break;
            case BuyManager.EN_KindType.e_RocketProfesser:
                PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_RocketProfesser, true);
                break;
            case BuyManager.EN_KindType.e_AntitankPre:
                PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_Antitank, true);
                break;
            case BuyManager.EN_KindType.e_AntitankeProfesser:
                PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_AntitankProfesser, true);
                break;
            //VIP
            case BuyManager.EN_KindType.e_VIPPre:
                PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_Vip, true);
                break;
            case BuyManager.EN_KindType.e_XunZhang:
                PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_XunZhang, true);
                break;
            case BuyManager.EN_KindType.e_ZhiZunXunZhang:
                PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_ZhiZunXunZhang, true);
                break;
            case BuyManager.EN_KindType.e_SmallXunZhang:
                PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_SmallXunZhang, true);
                break;
            case BuyManager.EN_KindType.e_CheapGift:
                PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_CheapGift, true);
                break;
            case BuyManager.EN_KindType.e_CureBag:
                PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_CureBag, true);
                break;
            case BuyManager.EN_KindType.e_ELITE:
                PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_EliteGift, true);
                break;
            default:
                break;
        }
    }

    void OnDestroy()
    {
    }
    /// <summary>
    /// 是否需要sdk
    /// </summary>
    /// <returns></returns>
    public bool IsNeedSdk()
    {
        // RMB-priced goods go through the one-argument BuyManager.ShopBuy overload.
        return BuyManager.GetInstance().GetKindsById(m_goodInfo.kindsId).goodUnit == EN_UnitType.UnitRMB;
    }
    /// <summary>
    /// RMB and any unit not listed leave false. For diamonds, the VIP price is truncated to int:
    /// price 99 at 0.8 gives 79.2, then 79, so 79 diamonds are enough.
    /// </summary>
    private bool IsCanBuy()
    {
        bool isCan = false;
        switch (BuyManager.GetInstance().GetKindsById(m_goodInfo.kindsId).goodUnit)
        {
            case EN_UnitType.UnitRMB:
                break;
            case EN_UnitType.UnitDiamond:
                float a = (float)BuyManager.GetInstance().GetKindsById(m_goodInfo.kindsId).goodPrice;
                if (VipManage.GetInstance().GetIsBuyVip())
                {
                    a = (int)(a * VipManage.GetInstance().GetDiamondDiscount());
                }
                isCan = ((int)PlayerDataManager.GetInstance().Diamonds) >= a;
                break;
            case EN_UnitType.UnitGold:
                isCan = ((int)PlayerDataManager.GetInstance().GoldMoney) >= BuyManager.GetInstance().GetKindsById(m_goodInfo.kindsId).goodPrice;
                break;
        }
        return isCan;
    }
    public void ShopBuy(ShopManager.GoodInfor goodInfo)
    {
        // Must be assigned before IsNeedSdk and IsCanBuy, because both read m_goodInfo rather than
        // the argument.
        m_goodInfo = goodInfo;
        if (!IsNeedSdk())
        {
            if (IsCanBuy())
            {

                // Passes the kind's listed unit and price to BuyManager.
                BuyManager.GetInstance().ShopBuy(goodInfo.kindsId, BuyManager.GetInstance().GetKindsById(m_goodInfo.kindsId).goodUnit, BuyManager.GetInstance().GetKindsById(m_goodInfo.kindsId).goodPrice);
            }
            else
            {
                // Any balance shortfall, gold included, opens the diamond gift popup with the
                // listed price.
                PopUiManager.GetInstance().ShowDiamondGift(BuyManager.GetInstance().GetKindsById(m_goodInfo.kindsId).goodPrice);
            }

        }
        else
        {

            BuyManager.GetInstance().ShopBuy(goodInfo.kindsId);
        }
    }
}
