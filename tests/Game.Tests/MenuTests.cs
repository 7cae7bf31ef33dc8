using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    static PlayerDataManager Pdm => PlayerDataManager.GetInstance();

    // A player past the guide, as the title scene starts the game.
    static void Boot()
    {
        new GameObject("Title").AddComponent<TitleMain>();
        EngineLoop.RunFrames(2);
        GuideManager.Instance().SetCurrentID(GlobalData.ENTERENCE_GUIDE_END + 1);
        GuideManager.is_guideing = false;
        VipManage.GetInstance().SetIsBuyVip(false);
    }

    static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).SetValue(target, value);

    // A prefab as Resources gives it (an asset: no lifecycle until instantiated), with a script on it.
    static T Prefab<T>(string path) where T : Component => Resources.Load<GameObject>(path).AddComponent<T>();

    static GameObject Open(string path) => Object.Instantiate(Resources.Load<GameObject>(path));

    // The screen prefabs MainSceneControl loads, holding the game's scripts as the prefabs would.
    static void Screens()
    {
        var cell = Prefab<GoodModel>("test/goodCell");
        Set(cell, "m_spriteUnit", new Sprite[4]);
        Set(cell, "m_spriteBuyNum", new Sprite[8]);
        EngineLoop.Assets["mainUI/ShopCanvas"] = g =>
        {
            g.AddComponent<ShopManager>();
            g.transform.Find("allScoll").gameObject.AddComponent<GoodScollManager>().m_goodPrefab = cell.gameObject;
            g.transform.Find("dragEvent").gameObject.AddComponent<DragEvent>();
        };
        var itemCell = Prefab<ItemSingleControl>("test/itemCell");
        var getRow = Prefab<ItemSingleGet>("test/itemGetRow");
        EngineLoop.Assets["mainUI/ItemCanvas"] = g =>
        {
            g.AddComponent<ItemUiControl>().m_itemPrefab = itemCell.gameObject;
            g.transform.Find("ItemGetUi").gameObject.AddComponent<ItemGet>().m_itemGetPrefab = getRow.gameObject;
            g.transform.Find("ItemSellUi").gameObject.AddComponent<ItemSell>();
        };
        EngineLoop.Assets["mainUI/RoleCanvas"] = g => g.AddComponent<RoleUI>();
        EngineLoop.Assets["mainUI/WeaponCanvas"] = g =>
        {
            Set(g.AddComponent<WeaponMainUi>(), "m_sprite", new Sprite[10]);
            g.transform.Find("ImagePowerUp").GetComponent<Image>().sprite = new Sprite();
            var part = g.transform.Find("partUI");
            for (int i = 1; i <= 6; i++) part.Find("start/star" + i);
            part.Find("partInfo/grid/materItem").gameObject.AddComponent<EquipMaterItem>();
            part.gameObject.AddComponent<WeaponPartUI>().UpgradeEffectPrefab = Resources.Load<GameObject>("effect/upgrade");
        };
    }

    static GoodModel Cell(GameObject shop, int tab, int i) =>
        shop.transform.Find("allScoll/scoll" + tab + "/content").GetChild(i).GetComponent<GoodModel>();

    static Text TextAt(Component c, string path) => c.transform.Find(path).GetComponent<Text>();

    static Text Named(string name) => GameObject.Find(name).GetComponent<Text>();

    static readonly Sprite Passed = new Sprite(), Current = new Sprite(), Locked = new Sprite();

    // The level select canvas of the menu scene (children made before those that find them when enabled).
    static void Levels()
    {
        EngineLoop.Assets["mainUI/StarAward"] = g => g.AddComponent<StarAwardManager>().m_sprites = new Sprite[2];
        EngineLoop.Assets["mainUI/StarAwardPg"] = g => g.transform.Find("StarAwardPg").gameObject.AddComponent<StarAwardPg>();
        var canvas = new GameObject("LevelCanvas");
        canvas.AddComponent<LevelCanvasManager>();
        var bg = canvas.transform.Find("background");
        bg.Find("chapterPoint").gameObject.AddComponent<LevelPointManager>();
        bg.Find("infoBoard").gameObject.AddComponent<InfoBoardManager>();
        bg.Find("infoBoard/itemBattleButton").gameObject.AddComponent<StartBattle>();
        var level = bg.Find("scollNode/allMap/level").gameObject.AddComponent<LevelManager>();
        level.m_nornalImage = Passed;
        level.m_pressImage = Current;
        level.m_disableImage = Locked;
        bg.Find("directionButton").gameObject.AddComponent<DirectionButtonEvent>();
    }

    // The menu scene's root objects with their scripts.
    static GameObject Menu()
    {
        Screens();
        EngineLoop.Scenes["MenuTestScene"] = () =>
        {
            var main = new GameObject("MainCanvas");
            Set(main.AddComponent<MainUiControl>(), "m_sprite", new Sprite[6]);
            main.AddComponent<AnimationPosition>();
            for (int i = 1; i <= 6; i++) main.transform.Find("PanelBtm/Imagefuc" + i).gameObject.AddComponent<MainFunc>();
            main.transform.Find("PanelInfo").gameObject.AddComponent<PlayerDetail>();
            new GameObject("MainSceneControl").AddComponent<MainSceneControl>();
            new GameObject("ActivityCanvas").AddComponent<UIActivity>();
            new GameObject("SelectModeCanvas").AddComponent<SelectModeUI>();
            Levels();
            var top = new GameObject("TopCanvas");
            top.AddComponent<MainUiTop>();
            top.transform.Find("BackBtn").gameObject.AddComponent<MenuBack>();
        };
        EngineLoop.LoadSceneNow("MenuTestScene");
        EngineLoop.RunFrames(2);
        return GameObject.Find("MainCanvas");
    }

    [Fact]
    public void ShopListsTabsPagesBuysAndRefuses()
    {
        TestSupport.NewGame();
        Boot();
        Screens();
        var shop = Open("mainUI/ShopCanvas");
        var scoll = shop.GetComponentInChildren<GoodScollManager>();
        Assert.Equal(5, shop.transform.Find("allScoll/scoll3/content").childCount);
        var m4 = Cell(shop, 3, 0);
        Assert.Equal(BuyManager.EN_KindType.e_M4A1, m4.m_goodInfo.kindsId);
        Assert.Equal("120", m4.transform.Find("moneyNum").GetComponent<Text>().text);
        Assert.Equal("赠送 1888 金币", Cell(shop, 2, 0).transform.Find("songboard/songnum").GetComponent<Text>().text);

        // paging: 5 weapons make 2 pages of 4
        var drag = shop.transform.Find("dragEvent");
        var right = drag.Find("shopRightButton").GetComponent<Button>();
        scoll.ShowCurrentScoll(GameDefine.EN_GoodType.GoodWeapen);
        Assert.True(right.interactable);
        drag.GetComponent<DragEvent>().rightButtonClick();
        EngineLoop.RunSeconds(1f);
        Assert.Equal(2, drag.GetComponent<DragEvent>().GetCurrentContentPage());
        Assert.Equal(-1920f, shop.transform.Find("allScoll/scoll3/content").localPosition.x, 1);
        Assert.False(right.interactable);
        Assert.True(drag.Find("shopLeftButton").GetComponent<Button>().interactable);
        scoll.ShowCurrentScoll(GameDefine.EN_GoodType.GoodGold);
        Assert.False(shop.transform.Find("allScoll/scoll3").gameObject.activeSelf);
        Assert.False(right.gameObject.activeSelf);

        // 100 diamonds do not buy the 120-diamond M4A1
        m4.BuyGood();
        Assert.Equal(100, (int)Pdm.Diamonds);
        Assert.True(WeaponDataManager.instance.IsNoHaveGunById(1102));

        Pdm.DiamondsChange(100);
        m4.BuyGood();
        Assert.Equal(80, (int)Pdm.Diamonds);
        Assert.False(WeaponDataManager.instance.IsNoHaveGunById(1102));
        var ak = Cell(shop, 3, 0);
        Assert.True(ak.transform.Find("starPanel/z_star5").gameObject.activeSelf);
        ak.BuyGood();
        Assert.Equal(2000, (int)Pdm.GoldMoney);
        Assert.False(WeaponDataManager.instance.IsNoHaveGunById(1106));
        Assert.Equal(BuyManager.EN_KindType.e_AWP, Cell(shop, 3, 0).m_goodInfo.kindsId);
        Assert.Equal(BuyManager.EN_KindType.e_YellowAK46, Cell(shop, 3, 3).m_goodInfo.kindsId);
        var last = Cell(shop, 3, 4);
        Assert.Equal(BuyManager.EN_KindType.e_M4A1, last.m_goodInfo.kindsId);
        Assert.Equal("Already Owned", last.transform.Find("haveImg/haveText").GetComponent<Text>().text);
        Assert.False(last.transform.Find("buy").GetComponent<Button>().interactable);
    }

    [Fact]
    public void VipPaysFourFifthsOfDiamondPrices()
    {
        TestSupport.NewGame();
        Boot();
        VipManage.GetInstance().SetIsBuyVip(true);
        Screens();
        var m4 = Cell(Open("mainUI/ShopCanvas"), 3, 0);
        Assert.Equal("96", m4.transform.Find("vipmoneyNum").GetComponent<Text>().text);
        m4.BuyGood();
        Assert.Equal(4, (int)Pdm.Diamonds);
        Assert.False(WeaponDataManager.instance.IsNoHaveGunById(1102));
    }

    [Fact]
    public void ItemBagLoadsListsSellsAndShowsWhereToGet()
    {
        TestSupport.NewGame();
        Boot();
        ItemManager.instance.AddItem(3001, 4);
        ItemManager.instance.initItems();
        Assert.Equal(4, ItemManager.instance.getItemNumById(3001));

        Screens();
        var bag = Open("mainUI/ItemCanvas").GetComponent<ItemUiControl>();
        bag.changeShowType(2);
        Assert.Equal(3001, ItemManager.instance.getCurrentItemId());
        Assert.Equal("枪械零件", TextAt(bag, "Panel/Panel/PanelItemDes/TextItemName1").text);
        Assert.Equal("4", TextAt(bag, "Panel/Panel/PanelItemDes/TextItemNum1").text);

        vp_GlobalEvent.Send(EventName.ITEMSHOWSELL);
        var sell = bag.GetComponentInChildren<ItemSell>();
        sell.changeSellNum(1);
        sell.sell();
        Assert.Equal(5010, (int)Pdm.GoldMoney);
        Assert.Equal(2, ItemManager.instance.getItemNumById(3001));
        Assert.Equal("2", TextAt(bag, "Panel/Panel/PanelItemDes/TextItemNum1").text);
        ItemManager.instance.initItems();
        Assert.Equal(2, ItemManager.instance.getItemNumById(3001));

        vp_GlobalEvent.Send(EventName.ITEMSHOWGET);
        var rows = GameObject.Find("PanelItemGet").GetComponentsInChildren<ItemSingleGet>();
        Assert.Equal(2, rows.Length);
        Assert.Equal("1-1 第一关", TextAt(rows[0], "TextGetLevel").text);
        Assert.Equal("<color=#00ff00>[一般]</color>", TextAt(rows[0], "TypeText").text);
    }

    [Fact]
    public void WeaponScreenAndPartUpgrade()
    {
        TestSupport.NewGame();
        Boot();
        WeaponDataManager.instance.weponChangeType(0);
        WeaponDataManager.instance.weaponGotoIndex(0);
        Screens();
        var screen = Open("mainUI/WeaponCanvas");
        Assert.Equal("AK47", GameObject.Find("TextWpName").GetComponent<Text>().text);
        Assert.Equal("120", GameObject.Find("TextPower").GetComponent<Text>().text);

        var part = screen.transform.Find("partUI");
        Assert.Equal("1", TextAt(part, "partInfo/level/curText").text);
        Assert.Equal("2", TextAt(part, "partInfo/level/nextText").text);
        Assert.Equal("5", TextAt(part, "partInfo/fire/curText").text);
        Assert.Equal("10", TextAt(part, "partInfo/fire/nextText").text);
        Assert.Equal("<color=#ffffff>100</color>", TextAt(part, "partInfo/buttonGrid/upgradeButton/gold/costGoldNumber").text);
        var mater = part.Find("partInfo/grid").GetComponentsInChildren<EquipMaterItem>()[1];
        Assert.Equal("0/1", TextAt(mater, "count").text);

        var upgrade = part.Find("partInfo/buttonGrid/upgradeButton").GetComponent<Button>();
        upgrade.onClick.Invoke();
        Assert.Equal("1", TextAt(part, "partInfo/level/curText").text);
        Assert.Equal("升级材料不足，请去关卡获取！", GameObject.Find("DialogBoard(Clone)").transform.Find("CurUi/PanelBg/shopSuccess/buySuccessText").GetComponent<Text>().text);

        ItemManager.instance.AddItem(3001, 1);
        upgrade.onClick.Invoke();
        Assert.Equal("2", TextAt(part, "partInfo/level/curText").text);
        Assert.Equal("10", TextAt(part, "partInfo/fire/curText").text);
        Assert.Equal(4900, (int)Pdm.GoldMoney);
        Assert.Equal(0, ItemManager.instance.getItemNumById(3001));

        Assert.Equal("20", TextAt(part, "partInfo/buttonGrid/diamondUpgrade/numText").text);
        part.Find("partInfo/buttonGrid/diamondUpgrade").GetComponent<Button>().onClick.Invoke();
        Assert.Equal("3", TextAt(part, "partInfo/level/curText").text);
        Assert.Equal(80, (int)Pdm.Diamonds);
    }

    [Fact]
    public void MainScreenNavigatesBackAndShowsTopBarAndRedDots()
    {
        TestSupport.NewGame();
        Boot();
        var main = Menu();
        Assert.Equal("5000", Named("TextGold").text);
        Assert.Equal("100", Named("TextDiamond").text);
        Assert.Equal("1", Named("TextLvl").text);
        Assert.Equal("30 / 30", TextAt(GameObject.Find("TopCanvas").transform, "PanelTop/Energy/TextVit").text);
        Pdm.AddExp(50);
        Pdm.DiamondsChange(-10);
        Assert.Equal("90", Named("TextDiamond").text);
        Assert.Equal(0.5f, GameObject.Find("ImagePlayerExp").GetComponent<Image>().fillAmount, 3);

        var weaponRed = main.transform.Find("PanelBtm/Imagefuc1/weaponRedState").gameObject;
        Assert.False(weaponRed.activeSelf);
        ItemManager.instance.AddItem(3001, 1);
        Pdm.MoneyChange(1);
        Assert.True(weaponRed.activeSelf);

        foreach (var (button, screen) in new[] { ("Imagefuc1", "WeaponCanvas"), ("Imagefuc3", "ItemCanvas"), ("Imagefuc5", "ShopCanvas"), ("Imagefuc6", "RoleCanvas") })
        {
            Program.Tap(button);
            EngineLoop.RunSeconds(0.5f);
            var opened = MainFunc.m_currentMenu;
            Assert.Equal(screen, opened.name);
            Assert.True(opened.activeSelf);
            Assert.False(main.activeSelf);
            Program.Tap("BackBtn");
            Assert.True(main.activeSelf);
            Assert.False(opened.activeSelf);
            Assert.Same(main, MainFunc.m_currentMenu);
        }
    }

    [Fact]
    public void RoleDetailAndLevelUpBoard()
    {
        TestSupport.NewGame();
        Boot();
        var main = Menu();
        main.GetComponent<MainUiControl>().ShowPlayerDetail();
        EngineLoop.RunSeconds(0.5f);
        var info = main.transform.Find("PanelInfo");
        Assert.True(info.gameObject.activeSelf);
        Assert.Equal(Pdm.m_playerData.hero_total_HP.ToString(), TextAt(info, "roleInfoBoard/PanelPropertyInfo/TextHp/hpInfoPanel/greenInfo").text);
        Assert.Equal("1-1", TextAt(info, "roleInfoBoard/PanelStatisInfo/TextMaxLevel/maxLevelPanel/greenInfo").text);
        Assert.False(main.transform.Find("PanelBtm").gameObject.activeSelf);

        EngineLoop.Assets["common/PlayerLvUpUi"] = g => Set(g.transform.Find("lvUp").gameObject.AddComponent<PlayLvUp>(), "m_effect", Resources.Load<GameObject>("effect/lvup"));
        PopUiManager.GetInstance().m_exeLv = 1;
        Pdm.AddExp(150);
        PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_LevelUp);
        EngineLoop.RunFrames(1);
        var board = GameObject.Find("PlayerLvUpUi(Clone)").GetComponentInChildren<PlayLvUp>();
        Assert.Equal("1", TextAt(board, "lvUpBg/lvUpMatel/bmBeforeLvup").text);
        Assert.Equal("2", TextAt(board, "lvUpBg/lvUpMatel/bmAfterLvup").text);
        int before = Pdm.GetHeroDataByLevel(1).hero_total_HP, after = Pdm.GetHeroDataByLevel(2).hero_total_HP;
        Assert.True(after > before);
        Assert.Equal(before.ToString(), TextAt(board, "lvUpBg/lvUpInfoBg/hpbeforfText").text);
        Assert.Equal(after.ToString(), TextAt(board, "lvUpBg/lvUpInfoBg/hpafterText").text);
        var root = board.transform.parent.gameObject;
        board.RemoveSelf();
        Assert.True(root == null);
    }

    [Fact]
    public void LevelSelectPagesInfoStarChestAndBattleStart()
    {
        TestSupport.NewGame();
        Boot();
        SaveManager.Instance.saveLevelStatus(1, 2);
        SaveManager.Instance.saveLevelStar(1, 3);
        SaveManager.Instance.saveLevelStatus(2, 1);
        Menu();
        EngineLoop.Assets["common/BuyEnergyBoard"] = g => g.transform.Find("board").gameObject.AddComponent<UIBuyEnergy>();
        Program.Tap("SceneButton");
        EngineLoop.RunSeconds(0.5f);
        var bg = GameObject.Find("LevelCanvas").transform.Find("background");
        Assert.True(bg.gameObject.activeInHierarchy);
        var map = bg.Find("scollNode/allMap/level");
        Assert.Same(Passed, map.Find("level_1").GetComponent<Image>().sprite);
        Assert.True(map.Find("level_1/starUnderboard_3/star_3").gameObject.activeSelf);
        Assert.Same(Current, map.Find("level_2").GetComponent<Image>().sprite);
        Assert.True(map.Find("level_2").GetComponent<Button>().interactable);
        Assert.Same(Locked, map.Find("level_3").GetComponent<Image>().sprite);
        Assert.False(map.Find("level_3").GetComponent<Button>().interactable);
        Assert.False(bg.Find("scollNode/allMap/lock/lockImage1").gameObject.activeSelf);
        Assert.True(bg.Find("scollNode/allMap/lock/lockImage2").gameObject.activeSelf);
        Assert.Equal(2, (int)GlobalData.levelNum);
        Assert.Equal("1-2 第二关", TextAt(bg, "infoBoard/Image/info_text").text);
        Assert.Equal("120", TextAt(bg, "infoBoard/unlockInfo/award/coinBoard/coinNumber").text);

        var pages = bg.Find("directionButton").GetComponent<DirectionButtonEvent>();
        pages.rightButtonClick();
        EngineLoop.RunSeconds(0.6f);
        Assert.Equal(1, pages.getCurrentPage());
        Assert.True(bg.Find("infoBoard/lockInfo").gameObject.activeSelf);
        Assert.Equal("第二章 港口争夺", TextAt(bg, "infoBoard/Image/info_text").text);
        Assert.Equal("通关第一章\n解锁本章", TextAt(bg, "infoBoard/lockInfo/lock_tips").text);
        pages.leftButtonClick();
        EngineLoop.RunSeconds(0.6f);

        for (int i = 2; i <= 5; i++)
        {
            SaveManager.Instance.saveLevelStatus(i, 2);
            SaveManager.Instance.saveLevelStar(i, 3);
        }
        map.GetComponent<LevelManager>().ChooseLevel(1);
        Assert.Equal("15/15", TextAt(bg, "StarAward/StarCount").text);
        bg.Find("StarAward").GetComponent<StarAwardManager>().BoxBtnClick();
        var chest = bg.Find("StarAwardPg/StarAwardPg").GetComponent<StarAwardPg>();
        Assert.Equal("X30", TextAt(chest, "Diamond/count").text);
        chest.GetDiamond();
        Assert.Equal(130, (int)Pdm.Diamonds);
        Assert.Equal(2, SaveManager.Instance.GetChapterDimandFlag(1));

        var start = bg.Find("infoBoard/itemBattleButton").GetComponent<StartBattle>();
        EnergyMgr.Instance.UseEnergy(EnergyMgr.Instance.getCurrentEnergy() - 2);
        start.StartLoading();
        EngineLoop.RunFrames(1);
        Assert.Equal(2, EnergyMgr.Instance.getCurrentEnergy());
        Assert.NotNull(Object.FindObjectOfType<UIBuyEnergy>());
        Assert.Equal("MenuTestScene", EngineLoop.CurrentScene);
        EnergyMgr.Instance.AddEnergy(10);
        start.StartLoading();
        EngineLoop.RunFrames(1);
        Assert.Equal(7, EnergyMgr.Instance.getCurrentEnergy());
        Assert.Equal(EN_MODETYPE.E_Adventure, GlobalData.CurModeType);
        Assert.Equal("loading", EngineLoop.CurrentScene);
    }

    [Fact]
    public void PreBattleItemShopBuysItemsAndBuff()
    {
        TestSupport.NewGame();
        Boot();
        EngineLoop.Assets["test/infoBoard"] = g =>
        {
            var items = g.transform.Find("itemChoose/board/items");
            items.Find("itemChooseBoard_4/buffEffect").gameObject.AddComponent<BufferEffect>();
            items.gameObject.AddComponent<ItemChooseManager>();
        };
        var board = Open("test/infoBoard");
        EngineLoop.RunFrames(1);
        var shop = board.GetComponentInChildren<ItemChooseManager>();
        var grenade = shop.transform.Find("itemChooseBoard_1");
        Assert.Equal("手雷", TextAt(grenade, "name").text);
        Assert.Equal("10", TextAt(grenade, "buy/Text").text);
        Assert.False(grenade.Find("greyShader").gameObject.activeSelf);
        int grenades = ItemManager.instance.getItemNumById(401), rpgs = ItemManager.instance.getItemNumById(402);

        shop.addItemNum(1);
        Assert.Equal(90, (int)Pdm.Diamonds);
        Assert.Equal(grenades + 1, ItemManager.instance.getItemNumById(401));
        Assert.Equal((grenades + 1).ToString(), TextAt(board.transform, "itemChoose/battleItem/battleItem_1/itemNumBoard/Text").text);
        Pdm.DiamondsChange(-85);
        shop.addItemNum(2);
        Assert.Equal(5, (int)Pdm.Diamonds);
        Assert.Equal(rpgs, ItemManager.instance.getItemNumById(402));

        Pdm.DiamondsChange(100);
        shop.buyBuff();
        EngineLoop.RunSeconds(1f);
        Assert.Equal(75, (int)Pdm.Diamonds);
        Assert.Equal(1, SaveManager.Instance.loadDailyDataByType(GameDefine.DailyDataType.e_useBuff));
        Assert.True(board.transform.Find("itemBattleButton/bufferBoard").gameObject.activeSelf);
        shop.setPlayerBuffStatus();
        Assert.InRange(Pdm.m_battlebuffID, 601, 609);
        Assert.Equal(item_use.Instance().getById(Pdm.m_battlebuffID.ToString(), "item_name"), TextAt(board.transform, "itemBattleButton/bufferBoard/bufferText").text);
    }

    [Fact]
    public void SettingsSwitchesAndTouchSensitivityAreSaved()
    {
        TestSupport.NewGame();
        Boot();
        var pause = new GameObject("PausePanel").transform;
        foreach (var name in new[] { "musicVol", "musicEffect", "aimSwitch" }) pause.Find(name).gameObject.AddComponent<SwitchManager>();
        var touch = pause.Find("touchSlider").gameObject.AddComponent<PauseSliderManager>();
        new GameObject("CameraRoot").AddComponent<CameraRootController>().enabled = false;
        EngineLoop.RunFrames(1);
        Assert.Equal("ON", TextAt(pause, "musicVol/Text").text);

        Program.Tap("musicVol");
        Program.Tap("musicEffect");
        Assert.Equal("OFF", TextAt(pause, "musicVol/Text").text);
        Assert.True(GlobalData.isCloseMusic);
        Assert.Equal(1, PlayerPrefs.GetInt("PlayerInfo_m_IsMusicClose"));
        Assert.Equal(1, PlayerPrefs.GetInt("PlayerInfo_m_IsEffectclose"));
        bool aim = Pdm.IsAssistAim;
        Program.Tap("aimSwitch");
        Assert.Equal(aim ? 0 : 1, PlayerPrefs.GetInt("AssistAim"));

        Assert.Equal(0.8f, touch.GetComponent<Slider>().value, 3);
        touch.AddButtonPress();
        Assert.Equal(81, PlayerPrefs.GetInt("PlayerInfo_m_TouchSen"));
    }
}
