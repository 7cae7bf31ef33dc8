/*
 * A lazily created singleton that opens shop popups and gift offers by instantiating prefabs from
 * Resources. ShowPopUI routes a popup type to a show method, which checks ownership or saved
 * counters before calling CreatePopUI. CreatePopUI pauses the game when m_isPause is set,
 * instantiates the prefab and, for a purchasable kind, lets PresentModel fill it from BuyManager's
 * kind data. m_isPause is raised only for the length of one ShowPopUI call, so popups opened
 * through other entry points depend on its current value. RemovePopUI is the closing counterpart:
 * it resumes the game and destroys the popup.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class PopUiManager
{
    /// <summary>
    /// Types with no branch in ShowPopUI or ShowPresentPopUI open nothing, and e_CustomDialog works
    /// only through the overload that takes a dialog string.
    /// </summary>
    public enum EN_PopType
    {
        e_LevelUp = 1,                  //1级升级礼包
        e_NewBie,                       //新手礼包
        e_ReBorn,                       //复活礼包
        e_TJGod,                        //突击步枪礼包
        e_JJGod,                        //狙击步枪礼包
        e_BestGod,                      //终极火力礼包
        e_Vip,                          //vip礼包
        e_Item,                         //三个道具礼包
        e_Antitank,                     //反坦克礼包
        e_AntitankProfesser,            //反坦克导弹礼包
        e_Rocket,                       //火箭弹礼包
        e_RocketProfesser,              //火箭弹专业礼包
        e_ABigGold,                     //大金币礼包
        e_ABigDiamond,                  //大钻石礼包
        e_OldMan,                       //老玩家礼包(有条件限制)
        e_SuccessBuyBoard,              //成功购买面板
        e_FailBuyBoard,                 //失败购买面板
        e_AntitankProAndItem,           //反坦克导弹礼包或道具
        e_RocketProAntItem,             //火箭弹礼包或道具
        e_BuybulletBoard,               //子弹购买面板
        e_BuyAvatarBombBoard,           //破片弹购买面板
        e_NetError,                     //网络连接错误
        e_CustomDialog,                 //根据传入对话窗口
        e_XunZhang,                     //徽章购买
        e_ZhiZunXunZhang,               //至尊勋章购买
        e_TooBigDiamond,                //超大钻石礼包   
        e_VeryBigDiamond,                  //巨大钻石礼包
        e_CheapGift,                //超级便宜礼包
        e_CureBag,                  //救急礼包
        e_FirstBuyDiamond,          //玩家第一次购买钻石礼包
        e_SmallXunZhang,            //小型勋章购买按钮

        e_BuyCommomBoard,
        e_EliteGift,                    //精英礼包
    }

    static PopUiManager m_popUiManager = null;

    /// <summary>
    /// Snapshot of the player level, taken once when the singleton is built.
    /// </summary>
    public int m_exeLv;
    /// <summary>
    /// Decides whether the old-player offer shows e_TJPre or e_JJPre next when neither is owned; it
    /// starts true.
    /// </summary>
    public bool m_isAssadult;
    /// <summary>
    /// Baseline fail count that IsFailTwice compares the saved count against and moves forward when
    /// it fires.
    /// </summary>
    public int m_extFailNum;

    /// <summary>
    /// Set by ShowPopUI for the length of one call, so CreatePopUI knows whether to pause.
    /// </summary>
    public bool m_isPause;

    public bool m_isReborn;
    /// <summary>
    /// Each of these flips on every combined-offer call, so the item pack and the professional pack
    /// alternate.
    /// </summary>
    public bool m_isAntitank;
    public bool m_isRocket;


    /// <summary>
    /// The constructor reads player data and the saved fail count only once, at the first
    /// GetInstance call.
    /// </summary>
    PopUiManager()
    {
        m_exeLv = (int)PlayerDataManager.GetInstance().P_playerData.m_level;
        m_isAssadult = true;
        m_extFailNum = (int)SaveManager.loadFailNum();
        m_isReborn = false;
        m_isAntitank = false;
        m_isRocket = false;
    }

    public static PopUiManager GetInstance()
    {
        if (m_popUiManager == null)
        {
            // Created on the first call and then kept in the static field.
            m_popUiManager = new PopUiManager();
        }
        return m_popUiManager;
    }

    /// <summary>
    /// 显示礼包系统
    /// </summary>
    /// <param name="type"></param>
    /// <param name="isPause">是否暂停</param>
    public void ShowPopUI(EN_PopType type, bool isPause = true)
    {
        // The choice applies to every CreatePopUI reached during this call, including calls from
        // nested helpers, and is cleared to false afterwards.
        m_isPause = isPause;
        switch (type)
        {
            case EN_PopType.e_LevelUp:
                ShowPlayerLevelUp();
                break;
            // The buy result boards, the net error board and the first diamond purchase open
            // nothing through this switch.
            case EN_PopType.e_SuccessBuyBoard:
                break;
            case EN_PopType.e_ReBorn:
                ShowReBornPresent();
                break;
            case EN_PopType.e_FailBuyBoard:
                break;
            case EN_PopType.e_NetError:
                break;
            case EN_PopType.e_BuybulletBoard:
                ShowBulletClipBuyBoard();
                break;
            case EN_PopType.e_BuyAvatarBombBoard:
                ShowAvatarBombBuyBoard();
                break;
            // The common buy board reuses the avatar bomb board prefab.
            case EN_PopType.e_BuyCommomBoard:
                ShowAvatarBombBuyBoard();
                break;
            case EN_PopType.e_FirstBuyDiamond:
                break;
            case EN_PopType.e_Vip:
                ShowPresentPopUI(type);
                break;
            // Every other type, e_Vip included, goes to the gift offer switch.
            default:
                ShowPresentPopUI(type);
                break;

        }
        m_isPause = false;
    }

    /// <summary>
    /// 显示礼包
    /// </summary>
    /// <param name="type"></param>
    private void ShowPresentPopUI(EN_PopType type)
    {
        switch (type)
        {
            case EN_PopType.e_NewBie:
                ShowNewBiePresent();
                break;
            case EN_PopType.e_TJGod:
                ShowTJPresent();
                break;
            case EN_PopType.e_JJGod:
                ShowJJPresent();
                break;
            case EN_PopType.e_OldMan:
                ShowOldManPresentByClick();
                break;
            case EN_PopType.e_BestGod:
                ShowBestPowerPresentByClick();
                break;
            case EN_PopType.e_Vip:
                ShowVIPPresentByClick();
                break;
            case EN_PopType.e_Item:
                ShowItemPresent();
                break;
            case EN_PopType.e_Antitank:
                ShowAntitankPresent();
                break;
            case EN_PopType.e_AntitankProfesser:
                ShowAntitankProfesserPresent();
                break;
            case EN_PopType.e_Rocket:
                ShowRocketPresent();
                break;
            case EN_PopType.e_RocketProfesser:
                ShowRocketProfesserPresent();
                break;
            case EN_PopType.e_ABigGold:
                ShowABigGold();
                break;
            case EN_PopType.e_ABigDiamond:
                ShowABigDiamond();
                break;
            case EN_PopType.e_AntitankProAndItem:
                ShowAntitankProAndItem();
                break;
            case EN_PopType.e_RocketProAntItem:
                ShowRocketProAndItem();
                break;
            // These offers skip any ownership check and go straight to the shared gift prefab with
            // their kind.
            case EN_PopType.e_XunZhang:
                CreatePopUI("common/PresentModel", BuyManager.EN_KindType.e_XunZhang);
                break;
            case EN_PopType.e_ZhiZunXunZhang:
                CreatePopUI("common/PresentModel", BuyManager.EN_KindType.e_ZhiZunXunZhang);
                break;
            case EN_PopType.e_TooBigDiamond:
                CreatePopUI("common/PresentModel", BuyManager.EN_KindType.e_BigBigDiamond);
                break;
            case EN_PopType.e_VeryBigDiamond:
                CreatePopUI("common/PresentModel", BuyManager.EN_KindType.e_VeryBigDiamond);
                break;
            case EN_PopType.e_SmallXunZhang:
                CreatePopUI("common/PresentModel", BuyManager.EN_KindType.e_SmallXunZhang);
                break;
            case EN_PopType.e_CheapGift:
                CreatePopUI("common/PresentModel", BuyManager.EN_KindType.e_CheapGift);
                break;
            case EN_PopType.e_CureBag:
                CreatePopUI("common/PresentModel", BuyManager.EN_KindType.e_CureBag);
                break;

            case EN_PopType.e_EliteGift:
                CreatePopUI("common/PresentModel", BuyManager.EN_KindType.e_ELITE);
                break;
            // Types with no gift branch here open nothing.
            default:
                break;
        }
    }


    /// <summary>
    /// 显示礼包
    /// </summary>
    /// <param name="type"></param>
    public void ShowPresentPopUI(EN_PopType type, string dialog)
    {
        // Only the custom dialog uses the text, writing it into the board's nested success text;
        // any other type ignores dialog.
        if( type == EN_PopType.e_CustomDialog )
        {
            GameObject resource = CreatePopUI("common/DialogBoard");
            resource.transform.Find("CurUi/PanelBg/shopSuccess/buySuccessText").GetComponent<Text>().text = dialog;
        }
        else
        {
            ShowPresentPopUI(type);
        }
    }
    /// <summary>
    /// 移除弹框
    /// </summary>
    /// <param name="popObj"></param>
    public void RemovePopUI(GameObject popObj)
    {
        // The game is resumed whether or not this popup paused it, and the object is destroyed at
        // once rather than at the end of the frame.
        PauseGameManager.Instance().ResumeGame();
        GameObject.DestroyImmediate(popObj);
    }

    public GameObject CreatePopUI(string popName, BuyManager.EN_KindType type = BuyManager.EN_KindType.e_Null)
    {
        if(m_isPause)
        {
            PauseGameManager.Instance().PauseGame();
        }

        // e_Null, the default, means a plain board with no kind data to apply.
        if( type != BuyManager.EN_KindType.e_Null)
        {
            GameObject resource = GameObject.Instantiate(Resources.Load(popName)) as GameObject;
            BuyManager.KindsInfo info = BuyManager.GetInstance().GetKindsById(type);
            // showType 1 sets a single preview image and showType 2 builds a gift list; 0 and any
            // other value leave the prefab as loaded.
            switch (info.showType)
            {
                case 0:
                    break;
                case 1:
                    resource.GetComponent<PresentModel>().CreateSingleModel(info);
                    break;
                case 2:
                    resource.GetComponent<PresentModel>().ShowGift(info);
                    break;
                default:
                    break;
            }
            return resource;
        }
        else
        {
            GameObject resource = GameObject.Instantiate(Resources.Load(popName)) as GameObject;
            return resource;
        }
    }

    public void ShowDiamondGift(float count)
    {
        // Picks a diamond pack by amount, with both bounds inclusive: 500 gives e_ABigDiamond,
        // 1000 gives e_TooBigDiamond and 2000 gives e_VeryBigDiamond. Each goes through ShowPopUI
        // and so pauses the game.
        if( count <= 660f)
        {
            ShowPopUI(EN_PopType.e_ABigDiamond);
        }
        else if (count <= 1875f )
        {
            ShowPopUI(EN_PopType.e_TooBigDiamond);
        }
        else
        {
            ShowPopUI(EN_PopType.e_VeryBigDiamond);
        }
    }

    /// <summary>
    /// 直接购买钻石礼包
    /// </summary>
    /// <param name="goods"></param>
    /// <param name="action"></param>
    public void ShowDiamondGift(ref BuyManager.KindsInfo goods, System.Action action)
    {
        // goods is passed by ref, so goodPrice is read after ReturnSuccessBuy has run and carries
        // whatever value that call leaves.
        BuyManager.GetInstance().ReturnSuccessBuy(ref goods, action);
        ShowDiamondGift(goods.goodPrice);
    }

    #region levelupUI


    bool IsLevelUp()
    {
        return true;
    }


    void ShowPlayerLevelUp()
    {
        if (IsLevelUp())
        {
            // The level-up event is sent before the board is created; IsLevelUp is always true, so
            // both happen on every request.
            vp_GlobalEvent.Send(EventName.LEVELUPMESSAGE);
            CreatePopUI("common/PlayerLvUpUi");
        }
    }
    #endregion

    #region NewBieUI


    bool IsShowNewBie()
    {
        // The newbie pack is offered only until its kind is owned.
        return !BuyManager.GetInstance().IsHavedByKindId(BuyManager.EN_KindType.e_NewBiePre);
    }

    void ShowNewBiePresent()
    {
        if (IsShowNewBie())
        {
            CreatePopUI("common/PresentModel", BuyManager.EN_KindType.e_NewBiePre);
        }
    }
    #endregion

    #region RebornUI


    /// <summary>
    /// Always true, like the other gates here that return a constant, so the reborn offer shows on
    /// every request.
    /// </summary>
    bool IsShowReBorn()
    {
        return true;
    }

    void ShowReBornPresent()
    {
        if (IsShowReBorn())
        {
            CreatePopUI("common/ReBornPresent");
        }
    }
    #endregion 

    #region Antitank


    bool IsShowAntitank()
    {
        return true;
    }

    void ShowAntitankPresent()
    {
        if (IsShowAntitank())
        {
           CreatePopUI("common/PresentModel", BuyManager.EN_KindType.e_AntitankPre);
        }
    }

    void ShowAntitankProfesserPresent()
    {
        // The professional pack is shown with no ownership check.
        CreatePopUI("common/PresentModel", BuyManager.EN_KindType.e_AntitankeProfesser);
    }

    void ShowAntitankProAndItem()
    {
        // Starting from false, the first call shows the item pack, the second the professional
        // pack, and so on.
        if (m_isAntitank)
        {
            ShowAntitankProfesserPresent();
        }
        else
        {
            ShowItemPresent();
        }
        m_isAntitank = !m_isAntitank;
    }
    #endregion 


    #region RocketUI

    bool IsShowRocket()
    {
        return true;
    }

    void ShowRocketPresent()
    {
        if (IsShowRocket())
        {
            CreatePopUI("common/PresentModel", BuyManager.EN_KindType.e_rocketPre);
        }
    }

    void ShowRocketProfesserPresent()
    {
        CreatePopUI("common/PresentModel", BuyManager.EN_KindType.e_RocketProfesser);
    }

    void ShowRocketProAndItem()
    {
        // Alternates in the same way as the antitank pair, starting with the item pack.
        if (m_isRocket)
        {
            ShowRocketProfesserPresent();
        }
        else
        {
            ShowItemPresent();
        }
        m_isRocket = !m_isRocket;
    }

    #endregion

    #region godAndOldMan

    /// <summary>
    /// Each of these three gates is true while the matching pack is not owned.
    /// </summary>
    bool IsShowAssault()
    {
        bool showAssault = false;
        showAssault = !BuyManager.GetInstance().IsHavedByKindId(BuyManager.EN_KindType.e_TJPre);
        return showAssault;
    }

    bool IsShowAWP()
    {
        bool showAWP = false;
        showAWP = !BuyManager.GetInstance().IsHavedByKindId(BuyManager.EN_KindType.e_JJPre);
        return showAWP;
    }

    bool IsShowBestPower()
    {
        bool showBest = false;
        showBest = !BuyManager.GetInstance().IsHavedByKindId(BuyManager.EN_KindType.e_BestPre);
        return showBest;
    }

    bool IsFailTwice()
    {
        bool failTwice = false;
        int failNum = (int)SaveManager.loadFailNum();
        // Fires when at least two failures were saved since the baseline, then moves the baseline
        // to the current count. With a baseline of 3 and a saved 5 it returns true and stores 5,
        // so a following count of 6 returns false. Each call can therefore use up the trigger.
        if (failNum - m_extFailNum >= 2)
        {
            m_extFailNum = (int)SaveManager.loadFailNum();
            failTwice = true;
        }
        return failTwice;
    }

    void ShowTJPresent()
    {
        if (IsShowAssault())
        {
            CreatePopUI("common/PresentModel", BuyManager.EN_KindType.e_TJPre);
        }
    }

    void ShowJJPresent()
    {
        if (IsShowAWP())
        {
            CreatePopUI("common/PresentModel", BuyManager.EN_KindType.e_JJPre);
        }
    }
    /// <summary>
    /// 点击按钮显示老玩家礼包
    /// </summary>
    void ShowOldManPresentByClick()
    {
        // When both packs are unowned the offers alternate, starting from e_TJPre; with one owned
        // only the other shows; with both owned nothing opens.
        if (IsShowAssault() && IsShowAWP())
        {
            if (m_isAssadult)
            {
                CreatePopUI("common/PresentModel", BuyManager.EN_KindType.e_TJPre);
            }
            else
            {
                CreatePopUI("common/PresentModel", BuyManager.EN_KindType.e_JJPre);
            }
            m_isAssadult = !m_isAssadult;
        }
        else
        {
            if (IsShowAssault())
            {
                CreatePopUI("common/PresentModel", BuyManager.EN_KindType.e_TJPre);
            }
            if (IsShowAWP())
            {
                CreatePopUI("common/PresentModel", BuyManager.EN_KindType.e_JJPre);
            }
        }
    }
    /// <summary>
    /// 点击按钮显示终极火力礼包
    /// </summary>
    void ShowBestPowerPresentByClick()
    {
        if (IsShowBestPower())
        {
            CreatePopUI("common/PresentModel", BuyManager.EN_KindType.e_BestPre);
        }
    }
    /// <summary>
    /// 自动弹出终极、精英礼包
    /// </summary>
    public void ShowOldManAndBestPowerPresentByAuto()
    {
        // A locked interface 11 stops the automatic offers entirely.
        if(LevelLockManager.Instance().GetInterfaceIsLock(11))
            return;

        // One elite offer when today's fail count reads exactly 1, guarded by gift counter 43. The
        // counter is set before the ownership check, so it is spent even when elite is already
        // owned.
        if (SaveManager.Instance.LoadTodayFaileNum() == 1 &&
            SaveManager.Instance.LoadGiftPopCount(43) == 0 )
        {
            SaveManager.Instance.SaveGiftPopCount(43, 1);
            if (!BuyManager.GetInstance().IsHavedByKindId(BuyManager.EN_KindType.e_ELITE))
            {
                // Returning here also skips IsFailTwice, so its baseline does not move on this
                // call.
                ShowPopUI(EN_PopType.e_EliteGift);
                return;
            }
        }
        // If elite was already owned, the first branch falls through to this check.
        if (IsFailTwice())
        {
            if (!BuyManager.GetInstance().IsHavedByKindId(BuyManager.EN_KindType.e_ELITE))
            {
                // Elite comes first; the best-power pack is offered only once elite is owned.
                ShowPopUI(EN_PopType.e_EliteGift);
            }
            else if (!BuyManager.GetInstance().IsHavedByKindId(BuyManager.EN_KindType.e_BestPre))
            {
                ShowPopUI(EN_PopType.e_BestGod);
            }
            
        }
    }

    #endregion

    #region VIPUI

    bool IsNewDay()
    {
        // A zero e_showVip daily value means no VIP offer has been recorded in the current daily
        // data.
        bool result = SaveManager.Instance.loadDailyDataByType(GameDefine.DailyDataType.e_showVip) == 0 ? true : false; 
        return result;
    }

    public bool IsShowVIP()
    {
        return !BuyManager.GetInstance().IsHavedByKindId(BuyManager.EN_KindType.e_VIPPre);
    }
    /// <summary>
    /// 点击按钮显示vip礼包
    /// </summary>
    void ShowVIPPresentByClick()
    {
        if (IsShowVIP())
        {
            CreatePopUI("common/PresentModel", BuyManager.EN_KindType.e_VIPPre);
        }
    }
    /// <summary>
    /// 自动弹出vip礼包或者钻石
    /// </summary>
    public void ShowVIPPresentOrDiamondByAuto()
    {
        if (LevelLockManager.Instance().GetInterfaceIsLock(11))
            return;

        // Shows at most once while the daily value stays nonzero; players who own the VIP pack get
        // the big diamond pack instead.
        if (IsNewDay())
        {
            if (IsShowVIP())
            {
                // These calls go straight to CreatePopUI, so pausing depends on m_isPause, which
                // ShowPopUI leaves false.
                CreatePopUI("common/PresentModel", BuyManager.EN_KindType.e_VIPPre);
            }
            else
            {
                CreatePopUI("common/PresentModel", BuyManager.EN_KindType.e_BigDiamond);
            }
            // The counter rises whichever pack was shown.
            SaveManager.Instance.addDailyDataByType(GameDefine.DailyDataType.e_showVip, 1);
        }

    }

    #endregion

    #region Item

    bool IsShowItem()
    {
        return true;
    }

    void ShowItemPresent()
    {
        if (IsShowItem())
        {
            CreatePopUI("common/PresentModel", BuyManager.EN_KindType.e_ItemPre);
        }
    }

    #endregion

    #region ABigGold

    bool IsShowABigGold()
    {
        return true;
    }

    void ShowABigGold()
    {
        if (IsShowABigGold())
        {
            CreatePopUI("common/PresentModel", BuyManager.EN_KindType.e_BigGOld);
        }
    }
    #endregion 

    #region ABigDiamond


    bool IsShowABigDiamond()
    {
        return true;
    }

    void ShowABigDiamond()
    {
        if (IsShowABigDiamond())
        {
            CreatePopUI("common/PresentModel", BuyManager.EN_KindType.e_BigDiamond);
        }
    }
#endregion

    #region AvatarBombBuyBoard


    /// <summary>
    /// Plain boards pass no kind, so CreatePopUI skips the kind lookup.
    /// </summary>
    private void ShowAvatarBombBuyBoard()
    {
        CreatePopUI("common/AvatarBombBuyBoard");
    }
    #endregion 

    #region BulletClipBuyBoard

    private void ShowBulletClipBuyBoard()
    {
        CreatePopUI("common/BulletclipBuyBoard");
    }
    #endregion

    #region SuccessandFailbuyBoard 

    void ShowSuccessBuyBoard()
    {
        CreatePopUI("common/SuccessBuyBoard");
    }

    void ShowFailBuyBoard()
    {
        CreatePopUI("common/FailBuyBoard");
    }

    #endregion

    #region NetErrorBoard

    void ShowNetErrorBoard()
    {
        CreatePopUI("common/NetErrorBoard");
    }

    #endregion

}
