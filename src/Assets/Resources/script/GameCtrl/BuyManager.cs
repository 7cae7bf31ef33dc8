/*
 * Handles purchases of shop goods keyed by EN_KindType, whose integer value is both the goods
 * table row id and the buy id passed to the SDK. GetKindsById builds a KindsInfo from that row.
 * GoodBuy routes by price unit: it checks the balance for diamond or gold goods and hands
 * real-money goods to the SDK through ShopBuy. AddObject grants the contents, records the purchase
 * count, settles any diamond purchases queued through ReturnSuccessBuy and applies side effects
 * for some kinds. The static OnceUpgrade must be set before an e_OnceMaxLevel grant, and AddObject
 * resets it afterward.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using static GameDefine;
using CodeStage.AntiCheat.ObscuredTypes;

public class BuyManager
{
    /// <summary>
    /// Values are goods table ids. e_Max is not the largest value, because the kinds numbered from
    /// 60 upward come after it.
    /// </summary>
    public enum EN_KindType
    {
        e_Null                  = 0,
        e_SmallGold             = 1,      // 小袋金币
        e_BigGOld               = 2,      // 大袋金币
        e_VeryBigGold           = 3,      // 巨大锦囊
        e_SmallDiamond          = 4,      // 一包钻石
        e_BigDiamond            = 5,      // 一盒钻石
        e_VeryBigDiamond        = 6,      // 一箱钻石
        e_AWP                   = 7,      // AWP
        e_M4A1                  = 8,      // M4A1
        e_YellowAK46            = 9,      // 黄AK
        e_FRF2                  = 10,     // FRF2
        e_YellowM82A1           = 11,     // 黄M82A1
        e_NewBiePre             = 12,     // 新手补给礼包
        e_BestPre               = 13,     // 极品补给
        e_VIPPre                = 14,     // 超级VIP
        e_ItemPre               = 15,     // 战术道具
        e_JJPre                 = 16,     // 精英礼包
        e_TJPre                 = 17,     // 特价礼包
        e_ReBornPre             = 18,     // 一元拯救
        e_AntitankPre           = 19,     // 反坦克礼包
        e_rocketPre             = 20,     // 火箭筒礼包
        e_MG4                   = 21,     // MG4
        e_MG3                   = 22,     // MG3
        e_XingHang95            = 23,     // 95步枪
        e_BigBigGold            = 24,     // 巨大锦囊（小）
        e_BigBigDiamond         = 25,     // 一大桶钻石
        e_AntitankeProfesser    = 26,     // 反坦克专家
        e_RocketProfesser       = 27,     // 火箭筒专家
        e_XunZhang              = 28,     // 荣耀勋章
        e_ZhiZunXunZhang        = 29,     // 至尊勋章
        e_OnceMaxLevel          = 30,     // 直升满级
        e_KAC                   = 31,     // KAC-M11
        e_CheapGift             = 32,     // 折扣礼包
        e_CheapReborn           = 33,     // 重生折扣礼包
        e_CureBag               = 34,     // 急救包
        e_SCAR                  = 35,     // SCAR
        e_DRAGON                = 36,     // Dragon
        e_SVD                   = 37,     // SVD
        e_QBU                   = 38,     // QBU
        e_JTL                   = 39,     // JTL
        e_RPK                   = 40,     // RPK
        e_SmallXunZhang         = 41,     // 勇气勋章
        e_FAL                   = 42,     // Fal
        e_ELITE                 = 43,     // Elite
        e_WEAPONALLMAX          = 44,     // 武器全满级
        e_EQUIPALLMAX           = 45,     // 装备全满级
        e_Max                   = 46,
        e_szBUFF                = 60,     // 十字道具--攻击增幅
        e_szCure                = 61,     // 十字道具--生命恢复
        e_szRPG                 = 62,     // 十字道具--RPG发射器
        e_szGrenda              = 63,     // 十字道具-GrendaShow
        e_EQUIPPART             = 64,     // 装备部位解锁

        e_WEAPONPARTUP = 65,     // 武器部位解锁
        e_Skill1		 = 66,//购买奇迹
    }

    /// <summary>
    /// One goods row read into memory. objList keeps only the grant slots whose count is positive,
    /// so it holds at most five entries.
    /// </summary>
    public struct KindsInfo
    {
        public EN_KindType kindId;
        public int showType;
        public bool reBuy;
        public string preName;
        public string decribe;
        public string goodDes;
        public EN_UnitType goodUnit;
        public ObscuredFloat goodPrice;
        public List<ObjectInfo> objList;
    }

    /// <summary>
    /// ShopBuy(EN_KindType) sets this before the currency cap check, so it holds the last attempted
    /// kind even when that attempt is blocked.
    /// </summary>
    public EN_KindType CurBuyKindType;

    private static BuyManager m_buyManager;

    /// <summary>
    /// ReturnSuccessBuy fills these, BuyReturn consumes them, and ClearReturnBuy resets them.
    /// </summary>
    private Action m_successBack;
    private List<KindsInfo> m_goodList = new List<KindsInfo>();
    private int m_from = -1;

	//一键升级的类型 1为武器 2为装备
	public static int OnceUpgrade = 0;
    /// <summary>
    /// Lazy singleton with no locking. The instance is created on the first call.
    /// </summary>
    public static BuyManager GetInstance()
    {
        if (m_buyManager == null)
        {
            m_buyManager = new BuyManager();
        }
        return m_buyManager;
    }

    /// <summary>
    /// Returns whether a non-rebuyable kind is already owned, and rebuyable kinds always give
    /// false. Single weapons check the weapon id in the first grant entry. Bundles count as owned
    /// once any weapon they contain is owned. The new-player and VIP packs read saved flags, and
    /// kinds with an empty or default case give false.
    /// </summary>
    public bool IsHavedByKindId(EN_KindType kindId)
    {
        bool haved = false;
        if (GetKindsById(kindId).reBuy)
        {
            haved = false;
        }
        else
        {
            switch (kindId)
            {
                case EN_KindType.e_AWP:
                case EN_KindType.e_M4A1:
                case EN_KindType.e_YellowAK46:
                case EN_KindType.e_FRF2:
                case EN_KindType.e_YellowM82A1:
                case EN_KindType.e_MG4:
                case EN_KindType.e_MG3:
                case EN_KindType.e_XingHang95:
                case EN_KindType.e_KAC:
                case EN_KindType.e_SCAR:
                case EN_KindType.e_DRAGON:
                case EN_KindType.e_SVD:
                case EN_KindType.e_QBU:
                case EN_KindType.e_JTL:
                case EN_KindType.e_RPK:
                case EN_KindType.e_FAL:
                    // Assumes the weapon is the first grant entry, so a weapon row with no
                    // positive slot would throw here.
                    int weaponId = GetKindsById(kindId).objList[0].objectId;
                    haved = !WeaponDataManager.instance.IsNoHaveGunById(weaponId);
                    break;
                case EN_KindType.e_NewBiePre:
                    haved = SaveManager.loadNewBiePresent();
                    break;
				case  EN_KindType.e_BestPre:
					// The inner break leaves only the for loop, and the break after the loop
					// leaves the switch.
					List<GameDefine.ObjectInfo>bestObjList = GetKindsById(kindId).objList;
					for(int i =0;i<bestObjList.Count;i++)
					{
						if(bestObjList[i].objectType == GameDefine.EN_ObjectType.ObjectWeapen)
						{
							haved = !WeaponDataManager.instance.IsNoHaveGunById(bestObjList[i].objectId);
							if(haved)
							{
								break;
							}
						}
					}
					break;
                case EN_KindType.e_VIPPre:
                    haved = SaveManager.loadVIPPresent();
                    break;
                case EN_KindType.e_ItemPre:
                    break;
                case EN_KindType.e_TJPre:
				List<GameDefine.ObjectInfo>tjObjList= GetKindsById(kindId).objList;
					for(int i =0;i<tjObjList.Count;i++)
					{
						if(tjObjList[i].objectType == GameDefine.EN_ObjectType.ObjectWeapen)
						{
							haved = !WeaponDataManager.instance.IsNoHaveGunById(tjObjList[i].objectId);
							if(haved)
							{
								break;
							}
						}
					}

                    break;
                case EN_KindType.e_JJPre:
				List<GameDefine.ObjectInfo>jjObjList = GetKindsById(kindId).objList;
					for(int i =0;i<jjObjList.Count;i++)
					{
						if(jjObjList[i].objectType == GameDefine.EN_ObjectType.ObjectWeapen)
						{
							haved = !WeaponDataManager.instance.IsNoHaveGunById(jjObjList[i].objectId);
							if(haved)
							{
								break;
							}
						}
					}
                    break;
                case EN_KindType.e_ReBornPre:
                    break;
                case EN_KindType.e_AntitankPre:
                    break;
                case EN_KindType.e_rocketPre:
                    break;
                case EN_KindType.e_AntitankeProfesser:
                    break;
                case EN_KindType.e_RocketProfesser:
                    break;
                case EN_KindType.e_ZhiZunXunZhang:
                    break;
                case EN_KindType.e_CheapGift:
                    // Owned once the saved purchase count for this kind is above zero.
                    int cheapGiftCount = SaveManager.Instance.LoadSGoodById((int)kindId).m_count;
                    haved = cheapGiftCount > 0;
                    break;
				case EN_KindType.e_ELITE:
					List<GameDefine.ObjectInfo>eliteObjList = GetKindsById(kindId).objList;
					for(int i =0;i<eliteObjList.Count;i++)
					{
						if(eliteObjList[i].objectType == GameDefine.EN_ObjectType.ObjectWeapen)
						{
							haved = !WeaponDataManager.instance.IsNoHaveGunById(eliteObjList[i].objectId);
							if(haved)
							{
								break;
							}
						}
					}
					break;
                default:
                    break;
            }
        }
        return haved;
    }

    /// <summary>
    /// Every field is read by string key from the goods row whose id is the kind's integer value,
    /// so each call reads the table again. For example, kind 7 reads row "7", and preName becomes
    /// "presentUI/" followed by that row's pre_name.
    /// </summary>
    public KindsInfo GetKindsById(EN_KindType kindId)
    {
        KindsInfo goodInfo = new KindsInfo();
        // kindId comes from the row's goods_ID column, not from the argument.
        goodInfo.kindId = (EN_KindType)goods.Instance().getIntById(((int)kindId).ToString(), "goods_ID");
        goodInfo.showType = goods.Instance().getIntById(((int)kindId).ToString(), "show_type");

        goodInfo.reBuy = goods.Instance().getIntById(((int)kindId).ToString(), "rebuy") > 0;
        goodInfo.preName = "presentUI/" + goods.Instance().getById(((int)kindId).ToString(), "pre_name");
        goodInfo.decribe = goods.Instance().getById(((int)kindId).ToString(), "describe");
        goodInfo.goodDes = goods.Instance().getById(((int)kindId).ToString(), "word_describe");

        goodInfo.goodUnit = (EN_UnitType)goods.Instance().getIntById(((int)kindId).ToString(), "unit");
        goodInfo.goodPrice = goods.Instance().getFloatById(((int)kindId).ToString(), "price");

        goodInfo.objList = new List<ObjectInfo>();

        // Slots 1 to 5 use the columns object_type_N, object_ID_N and object_nub_N. A slot whose
        // count is zero or less is dropped, so a row with two filled slots gives a list of two.
        for (int i = 1; i <= 5; i++)
        {
            ObjectInfo var = new ObjectInfo();
            var.objectType = (EN_ObjectType)goods.Instance().getIntById(((int)kindId).ToString(), "object_type_" + i.ToString());
            var.objectId = goods.Instance().getIntById(((int)kindId).ToString(), "object_ID_" + i.ToString());
            var.objectNum = goods.Instance().getIntById(((int)kindId).ToString(), "object_nub_" + i.ToString());

            if (var.objectNum > 0)
                goodInfo.objList.Add(var);
        }

        return goodInfo;
    }

    /// <summary>
    /// int.Parse throws on non-numeric text. A number that is not a defined kind still casts
    /// without error.
    /// </summary>
    public EN_KindType GetKindIdByBuyId(string buyId)
    {
        EN_KindType kindType = (EN_KindType)(int.Parse(buyId));
        return kindType;
    }

    public string GetBuyIdBuKindId(EN_KindType kindId)
    {
        string buyId = ((int)kindId).ToString();
        return buyId;
    }

	/// <summary>
	/// Despite its name, this grants rather than tests. For the four diamond packs, when the
	/// first-diamond check passes, it grants every reward entry of the row and then marks the first
	/// purchase as done, so the bonus is given only once.
	/// </summary>
	public void IsFirstBuyDiamond(BuyManager.KindsInfo kindInfo)
	{
		if (kindInfo.kindId == BuyManager.EN_KindType.e_BigBigDiamond
		    ||kindInfo.kindId == BuyManager.EN_KindType.e_BigDiamond
		    ||kindInfo.kindId == BuyManager.EN_KindType.e_SmallDiamond
		    ||kindInfo.kindId == BuyManager.EN_KindType.e_VeryBigDiamond) 
		{
			if (SaveManager.Instance.CheckFirstBuyDiamond()) 
			{
				string rewardGood = goods.Instance().getById(((int)kindInfo.kindId).ToString(), "reward_ID");
				// A reward_ID of "-1" means no bonus, but FirstBoughtDiamond below still runs and
				// uses up the first purchase.
				if(!rewardGood.Equals("-1"))
				{
					int rewardNub = reward.Instance().getIntById(rewardGood,"reward_nub");
					ObjectInfo rewardObj = new ObjectInfo();
					// Reward entries are numbered 1 to reward_nub in the columns reward_typeN,
					// reward_IDN and reward_numberN.
					for(int j=1; j<=rewardNub; j++)
					{
						rewardObj.objectType = (EN_ObjectType)reward.Instance().getIntById(rewardGood, string.Format("reward_type{0}", j));
						rewardObj.objectId = reward.Instance().getIntById(rewardGood, string.Format("reward_ID{0}", j));
						rewardObj.objectNum = reward.Instance().getIntById(rewardGood, string.Format("reward_number{0}", j));
						AddObjectManager.Instance.AddObjectByObjectInfo(rewardObj);
					}
				}

				SaveManager.Instance.FirstBoughtDiamond();
			}
		}

	}

    private void AddItem(KindsInfo kindInfo)
    {
        foreach (ObjectInfo objInfo in kindInfo.objList)
        {
            AddObjectManager.Instance.AddObjectByObjectInfo(objInfo);
        }
    }

    /// <summary>
    /// Grants a purchased kind and ignores e_Null. The saved record is loaded before anything is
    /// granted. The steps then run in this order: first-diamond bonus, contents, purchase count,
    /// queued diamond purchases, flags for some kinds, the data-changed event and the success
    /// popup.
    /// </summary>
    public void AddObject(EN_KindType kindId)
    {
        if (kindId == EN_KindType.e_Null)
            return;

        SGood buyInfo = SaveManager.Instance.LoadSGoodById((int)kindId);

        KindsInfo kindInfo = GetKindsById(kindId);

        //礼物是否存在微：首次购买钻石送礼物
		IsFirstBuyDiamond(kindInfo);

        AddItem(kindInfo);

        SaveManager.Instance.RecodeBuyCount(buyInfo, 1);

        BuyReturn();

        if (kindId == EN_KindType.e_NewBiePre)
        {
            SaveManager.saveNewBiePresent();
        }

        if (kindId == EN_KindType.e_VIPPre)
        {
            SaveManager.saveVIPPresent();
        }

        // Both rebirth kinds store the saved record's count under GameFirstReBorn and set the
        // popup manager's rebirth flag.
        if (kindId == EN_KindType.e_ReBornPre || kindId == EN_KindType.e_CheapReborn)
        {
            PlayerPrefs.SetInt("GameFirstReBorn", buyInfo.m_count);
            PopUiManager.GetInstance().m_isReborn = true;
        }
        // 直升满级
        if (kindId == EN_KindType.e_OnceMaxLevel)
        {
            // 武器
            if (OnceUpgrade == 1)
            {
                // With any other value, such as the 0 it is reset to, e_OnceMaxLevel grants its
                // contents but upgrades nothing.
                WeaponDataManager.instance.OnceUpgradeMax((int)WeaponDataManager.instance.CurPartIndex);
            }
            // 装备
            else if (OnceUpgrade == 2)
            {
                EquipManager.Instance.OnceUpgradeMax();
            }
        }
        vp_GlobalEvent.Send(EventName.PLAYERDATACHANGE);
		PopUiManager.GetInstance ().ShowPopUI (PopUiManager.EN_PopType.e_SuccessBuyBoard, false);
		// Reset after every grant, so the caller must set it again before each later one-step
		// upgrade purchase.
		OnceUpgrade = 0;
    }

    /// <summary>
    /// 特殊购买工具
    /// </summary>
    /// <param name="type"></param>
    /// <param name="id"></param>
    /// <param name="num"></param>
    public void AddObjByCdkey(EN_ObjectType type, int id, int num)
    {
        // Grants one object without a goods row. Diamonds, gold and items go through
        // AddObjectManager, energy goes straight to EnergyMgr, and a weapon is unlocked by id. A
        // VIP entry sets the VIP flag only when num is positive, and other types only send the
        // change event.
        ObjectInfo infoOne = new ObjectInfo();
        switch (type)
        {
            case EN_ObjectType.ObjectDiamond:
                infoOne.objectType = type;
                infoOne.objectNum = num;
                infoOne.objectId = id;
                AddObjectManager.Instance.AddObjectByObjectInfo(infoOne);
                break;
            case EN_ObjectType.ObjectGold:
                infoOne.objectType = type;
                infoOne.objectNum = num;
                infoOne.objectId = id;
                AddObjectManager.Instance.AddObjectByObjectInfo(infoOne);
                break;
            case EN_ObjectType.ObjectItem:
                infoOne.objectType = type;
                infoOne.objectNum = num;
                infoOne.objectId = id;
                AddObjectManager.Instance.AddObjectByObjectInfo(infoOne);
                break;

            case EN_ObjectType.ObjectEnergy:
                EnergyMgr.Instance.AddEnergy(num);
                break;
            case EN_ObjectType.ObjectWeapen:
                // Unlocking weapon 1201 also sets the guide mode status to 3 before the unlock.
                if (id == 1201)
                {
                    GuideManager.Instance().SetGuideModeStatus(3);
                }
                WeaponDataManager.instance.weaponUnLock(id);
                break;
            case EN_ObjectType.ObjectVip:
                if (num > 0)
                {
                    SaveManager.saveVIPPresent();
                }
                break;
            default:
                break;
        }
        vp_GlobalEvent.Send(EventName.PLAYERDATACHANGE);
    }

    /// <summary>
    /// String overload for buy ids; GetKindIdByBuyId does the parsing and may throw.
    /// </summary>
    public void AddObject(string buyId)
    {
        AddObject(GetKindIdByBuyId(buyId));
    }

    /// <summary>
    /// Deducts the price in the given currency. A price of zero or less does nothing, and
    /// real-money prices deduct nothing here. Diamonds with VIP are discounted and then truncated:
    /// 99 at 0.9 gives 89.1, so 89 are taken. Gold is truncated too, so a price of 49.9 takes 49.
    /// </summary>
    public void SubMoney(EN_KindType kindId, EN_UnitType type, float price)
    {
        if (price <= 0)
            return;

        int temp = 0;

        switch (type)
        {
            case EN_UnitType.UnitRMB:
                break;
            case EN_UnitType.UnitDiamond:
                if (VipManage.GetInstance().GetIsBuyVip())
                {
                    price =(int)( price * VipManage.GetInstance().GetDiamondDiscount());
                }
                temp = (int)price;
                PlayerDataManager.GetInstance().DiamondsChange(-1 * temp);
                break;
            case EN_UnitType.UnitGold:
                temp = (int)price;
                PlayerDataManager.GetInstance().MoneyChange(-1 * temp);
                break;
            default:
                break;
        }
    }


    /// <summary>
    /// Grants first and deducts second, with no balance check here; GoodBuy runs MoneyCheck before
    /// calling it.
    /// </summary>
    public void ShopBuy(EN_KindType kindId, EN_UnitType type, float price)
    {
        AddObject(kindId);
        SubMoney(kindId, type, price);
    }

    /// <summary>
    /// Real-money path. It checks the currency caps first. In the web-game SDK mode it calls
    /// BuyCallBack at once with the buy id; otherwise it opens the SDK purchase.
    /// </summary>
    public void ShopBuy(EN_KindType kindId)
    {
        CurBuyKindType = kindId;
        if (IsOutUpLine(kindId))
        {
            return;
        }
        if (SdkManager.GetInstance().m_type == BaseAdapter.EN_SdkType.O_WEBGAME)
        {
            SdkManager.GetInstance().BuyCallBack(GetBuyIdBuKindId(kindId), "1", "0", "free", string.Empty);
        }
        else
        {
			SdkManager.GetInstance().Buy(GetBuyIdBuKindId(kindId), true);
        }
    }

    /// <summary>
    /// Returns true and shows a dialog when any diamond or gold entry would push the balance past
    /// 9,999,999. For example, 9,999,990 diamonds plus a pack of 20 gives 10,000,010, so the
    /// purchase is blocked. The check at the top of the loop stops after the first hit, so only one
    /// dialog appears.
    /// </summary>
    public bool IsOutUpLine(EN_KindType kindId)
    {
        bool isOut = false;
        foreach (ObjectInfo info in GetKindsById(kindId).objList)
        {
            if (isOut)
                break;
            switch (info.objectType)
            {
                case EN_ObjectType.ObjectDiamond:
                    if (PlayerDataManager.GetInstance().Diamonds + (int)info.objectNum > 9999999)
                    {
                        isOut = true;
                        PopUiManager.GetInstance().ShowPresentPopUI(PopUiManager.EN_PopType.e_CustomDialog, "钻石已经达到极限，无法继续购买");
                    }
                    break;
                case EN_ObjectType.ObjectGold:
                    if (PlayerDataManager.GetInstance().GoldMoney + (int)info.objectNum > 9999999)
                    {
                        isOut = true;
                        PopUiManager.GetInstance().ShowPresentPopUI(PopUiManager.EN_PopType.e_CustomDialog, "金币已经达到极限，无法继续购买");
                    }
                    break;
                default:
                    break;
            }
        }
        return isOut;
    }

    /// <summary>
    /// Routes by the row's price unit, and units other than these three do nothing. The price
    /// passed on is the undiscounted goodPrice; SubMoney applies the VIP discount itself.
    /// </summary>
    public void GoodBuy(EN_KindType kindId)
    {
        KindsInfo goodInfo = BuyManager.GetInstance().GetKindsById(kindId);
        switch (goodInfo.goodUnit)
        {
            case EN_UnitType.UnitRMB:
                ShopBuy(goodInfo.kindId);
                break;
            case EN_UnitType.UnitDiamond:
                if (MoneyCheck(goodInfo)) ShopBuy(goodInfo.kindId, EN_UnitType.UnitDiamond, goodInfo.goodPrice);
                break;
            case EN_UnitType.UnitGold:
                if (MoneyCheck(goodInfo)) ShopBuy(goodInfo.kindId, EN_UnitType.UnitGold, goodInfo.goodPrice);
                break;
        }
    }

    /// <summary>
    /// Returns true only for diamond or gold goods the player can afford, and a real-money good
    /// returns false. On a shortfall it opens the diamond gift popup with the discounted price or
    /// the gold popup. For example, a price of 100 with a VIP discount of 0.8 gives 80, so 80
    /// diamonds is enough.
    /// </summary>
    public bool MoneyCheck(KindsInfo info)
    {
        switch (info.goodUnit)
        {
            case EN_UnitType.UnitRMB:
                break;
            case EN_UnitType.UnitDiamond:
                float temp = info.goodPrice;
                if (VipManage.GetInstance().GetIsBuyVip())
                {
                    temp = (int)(temp * VipManage.GetInstance().GetDiamondDiscount());
                }
                if (PlayerDataManager.GetInstance().Diamonds >= temp)
                    return true;
                else
                {
                    PopUiManager.GetInstance().ShowDiamondGift(temp);
                }
                break;
            case EN_UnitType.UnitGold:
                if (PlayerDataManager.GetInstance().GoldMoney >= info.goodPrice)
                    return true;
                else
                {
                    PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_ABigGold, true);
                }
                break;
        }
        return false;
    }

    /// <summary>
    /// Queues a good to be paid for and granted at the next AddObject. A later call replaces the
    /// stored callback but adds to the list, and info is stored by value.
    /// </summary>
    public void ReturnSuccessBuy(ref KindsInfo info, System.Action action)
    {
        m_successBack = action;
        m_goodList.Add(info);
    }

    /// <summary>
    /// For each queued good priced in diamonds, deducts the VIP-adjusted cost. Only when
    /// DiamondsChange reports success does it grant the contents and record the purchase count.
    /// Queued goods in other units are skipped. The callback then runs once, and the queue is
    /// cleared in every case.
    /// </summary>
    void BuyReturn()
    {
        for (int i = 0; i < m_goodList.Count; ++i)
        {
            if (m_goodList[i].goodUnit == EN_UnitType.UnitDiamond)
            {
                ObscuredInt cost = (int)m_goodList[i].goodPrice;
                if (VipManage.GetInstance().GetIsBuyVip())
                {
                    cost = (int)(m_goodList[i].goodPrice * VipManage.GetInstance().GetDiamondDiscount());
                }
                if (PlayerDataManager.GetInstance().DiamondsChange(-cost))
                {
                    AddItem(m_goodList[i]);

                    SGood temp = SaveManager.Instance.LoadSGoodById((int)m_goodList[i].kindId);
                    SaveManager.Instance.RecodeBuyCount(temp, 1);
                }
            }
        }
        if (m_successBack != null)
        {
            m_successBack();
        }
        ClearReturnBuy();
    }

    /// <summary>
    /// Returns the callback, the list and m_from to their initial values.
    /// </summary>
    public void ClearReturnBuy()
    {
        m_successBack = null;
        m_from = -1;
        m_goodList.Clear();
    }


}
