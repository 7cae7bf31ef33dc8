/*
 * Drives the game's menus end to end: each test starts the program through the title's start tap,
 * taps host objects by path, then checks on-screen texts against the player, weapon, item and save
 * managers. NewGame begins a new game and Start runs an optional seed action before the menu
 * loads; Restart starts again on the same saved data, which is how the saving tests check
 * persistence. Many tests chain purchases, so their diamond and gold checks depend on the order of
 * taps and on the starting balance the checks imply, 100 diamonds and 5000 gold. Battle tests also
 * advance EngineLoop frames so the battle scene can load.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The menus as a player reaches them: the program started as the host starts it, and taps on the host's objects.
public class MenuTests
{
    /// <summary>
    /// Expression-bodied, so GetInstance is called again on every use and the tests follow whatever
    /// it returns after a Restart rather than holding an earlier reference.
    /// </summary>
    static PlayerDataManager Pdm => PlayerDataManager.GetInstance();

    // The title, its start tap, the menu; saved is what the player's earlier games left (before the menu loads).
    static void Start(Action saved = null)
    {
        // The seed action is passed through with the title's tap, so anything it stores is already
        // in place when the menu first reads the save.
        TestSupport.Start(saved, "EnterGame");
    }

    /// <summary>
    /// TestSupport.NewGame runs before Start, so the seed action writes onto the new game's data
    /// and not onto whatever an earlier test left.
    /// </summary>
    static void NewGame(Action saved = null)
    {
        TestSupport.NewGame();
        Start(saved);
    }

    // The program ended and started again on the same saved data.
    static void Restart()
    {
        // No seed here: the restarted program must find everything the test did before it, from
        // the saved data alone.
        TestSupport.Restart();
        Start();
    }

    /// <summary>
    /// Paths are tapped in the order given, so each later path may name an object that only an
    /// earlier tap brought up.
    /// </summary>
    static void Tap(params string[] paths) { TestSupport.Tap(paths); }

    /// <summary>
    /// Shown treats a null from Program.Find as absent, so calling Text on an absent path fails
    /// with a NullReferenceException.
    /// </summary>
    static string Text(string path) => Program.Find(path).GetComponent<Text>().text;
    static bool Shown(string path) => Program.Find(path) != null;

    // The shop's diamond pack (paid through the game's SdkManager), then the M4A1 for 120 of them.
    static void BuyM4A1()
    {
        // The diamond pack is bought before the M4A1 because its 120-diamond price is more than
        // the starting 100; BackBtn leaves the caller on the main screen.
        Tap("Imagefuc5", "bottmBg/Button1", "scoll1/content/goodCell(Clone)/buy", "bottmBg/Button3", "scoll3/content/goodCell(Clone)/buy", "BackBtn");
    }

    [Fact]
    public void MainScreenOpensEachScreenAndBackReturns()
    {
        NewGame();
        GameObject main = GameObject.Find("MainCanvas");
        // Each pair is a main-screen button and the screen it opens; StartsWith lets the opened
        // object's name carry more after the canvas name.
        foreach (var (button, screen) in new[] { ("Imagefuc1", "WeaponCanvas"), ("Imagefuc2", "EquipCanvas"), ("Imagefuc3", "ItemCanvas"), ("Imagefuc5", "ShopCanvas"), ("Imagefuc6", "RoleCanvas") })
        {
            Tap(button);
            Assert.StartsWith(screen, MainFunc.m_currentMenu.name);
            Assert.True(MainFunc.m_currentMenu.activeSelf);
            Assert.False(main.activeSelf);
            // Back must both show the main canvas again and make it the current menu, or the next
            // button in the loop would start from the wrong screen.
            Tap("BackBtn");
            Assert.True(main.activeSelf);
            Assert.Same(main, MainFunc.m_currentMenu);
        }
    }

    [Fact]
    public void ShopTabsPagesBuysAndRefuses()
    {
        NewGame();
        // Button3 is the tab whose list is scoll3; showing it must leave scoll4 hidden.
        Tap("Imagefuc5", "bottmBg/Button3");
        Assert.True(Shown("allScoll/scoll3"));
        Assert.False(Shown("allScoll/scoll4"));
        DragEvent drag = UnityEngine.Object.FindObjectOfType<DragEvent>();
        // Two pages: the right arrow moves to page 2 and shifts the content one page, 1920 units,
        // to x = -1920 (compared to one decimal place).
        Assert.Equal(2, drag.GetCurrentContentMaxPage());
        Tap("shopRightButton");
        Assert.Equal(2, drag.GetCurrentContentPage());
        Assert.Equal(-1920f, Program.Find("scoll3/content").transform.localPosition.x, 1);
        Tap("shopLeftButton");
        Assert.Equal(1, drag.GetCurrentContentPage());

        // 100 diamonds do not buy the 120-diamond M4A1; the diamond pack and the gold bag are bought.
        Tap("scoll3/content/goodCell(Clone)/buy");
        // Refused: the balance stays 100 and IsNoHaveGunById still reports 1102 as not owned.
        Assert.Equal(100, (int)Pdm.Diamonds);
        Assert.True(WeaponDataManager.instance.IsNoHaveGunById(1102));
        Tap("bottmBg/Button1", "scoll1/content/goodCell(Clone)/buy", "bottmBg/Button2", "scoll2/content/goodCell(Clone)/buy");
        // From 100 diamonds, the pack adds 60 (the part-upgrade test counts 60 a pack) and the
        // gold bag takes 20 for 2000 gold: 100 + 60 - 20 = 140 diamonds and 5000 + 2000 = 7000
        // gold.
        Assert.Equal(140, (int)Pdm.Diamonds);
        Assert.Equal(7000, (int)Pdm.GoldMoney);
        // The top bar's texts must follow the balances, not only the stored values.
        Assert.Equal("140", Text("TextDiamond"));
        Assert.Equal("7000", Text("TextGold"));
        Tap("bottmBg/Button3", "scoll3/content/goodCell(Clone)/buy");
        // Now affordable: 140 - 120 = 20, and the card changes to its owned label.
        Assert.Equal(20, (int)Pdm.Diamonds);
        Assert.False(WeaponDataManager.instance.IsNoHaveGunById(1102));
        Assert.Equal("Already Owned", Text("scoll3/content/goodCell(Clone)/haveImg/haveText"));
    }

    [Fact]
    public void BagTypeButtonsSellBoardAndWhereToGet()
    {
        NewGame();
        // Two grenades from the item choice before a battle, then back to the bag.
        Tap("SceneButton", "level_1", "battleStart", "itemChooseBoard_1/buy", "itemChooseBoard_1/buy", "BackBtn", "BackBtn", "Imagefuc3");
        // The itemBtn3 tab holds nothing in a new game, so no item is current (id 0); itemBtn2
        // then shows the two bought items.
        Tap("itemBtn3");
        Assert.Equal(0, ItemManager.instance.getCurrentItemId());
        Tap("itemBtn2");
        Assert.Equal("手雷", Text("PanelItemDes/TextItemName1"));
        Assert.Equal("2", Text("PanelItemDes/TextItemNum1"));

        // Two adds reach 2 and one minus returns to 1; the shown price is for that one item, 10
        // gold.
        Tap("ButtonSellShow", "ButtonAdd", "ButtonAdd");
        Assert.Equal("2", Text("TextSellNum"));
        Tap("ButtonMinus");
        Assert.Equal("1", Text("TextSellNum"));
        Assert.Equal("10", Text("TextItemPrice"));
        Tap("ButtonSell");
        // Selling one adds its 10 gold: 5000 + 10 = 5010, leaves one of item 401, updates the
        // bag's count and closes the sell board.
        Assert.Equal(5010, (int)Pdm.GoldMoney);
        Assert.Equal(1, ItemManager.instance.getItemNumById(401));
        Assert.Equal("1", Text("PanelItemDes/TextItemNum1"));
        Assert.False(Shown("ItemSellUi"));

        // The where-to-get board lists one row here, whose level text is level 1's name from the
        // level table.
        Tap("ButtonItemGet");
        ItemSingleGet[] rows = Program.Find("PanelItemGet").GetComponentsInChildren<ItemSingleGet>();
        Assert.Single(rows);
        Assert.Equal(level.Instance().getById("1", "name"), rows[0].transform.Find("TextGetLevel").GetComponent<Text>().text);
    }

    // A where-to-get row's go opens the map on its level when that level is open (then its battle), else does nothing.
    [Fact]
    public void WhereToGetRowGoesToItsLevelOnlyWhenItIsOpen()
    {
        // Item 3001 is seeded so its board has several rows; #2 picks the second same-named go
        // button, whose level is not open in a new game, so the bag stays current.
        NewGame(() => ItemManager.instance.AddItem(3001, 1));
        Tap("Imagefuc3", "ButtonItemGet", "PanelItemGet/itemGetRow(Clone)/ButtonGet#2");
        Assert.StartsWith("ItemCanvas", MainFunc.m_currentMenu.name);
        // The first row's level is open, so its go switches to the map with that level's info
        // shown and its battle can start.
        Tap("PanelItemGet/itemGetRow(Clone)/ButtonGet");
        Assert.StartsWith("LevelCanvas", MainFunc.m_currentMenu.name);
        Assert.Equal(level.Instance().getById("1", "name"), Text("infoBoard/Image/info_text"));
        Tap("battleStart", "itemBattleButton");
        EngineLoop.RunFrames(120);
        Assert.Equal("PlayScene_1", EngineLoop.CurrentScene);
    }

    // The bag's use sends a part material to the weapon screen; an item the bag sends nowhere greys it.
    [Fact]
    public void BagUseSendsPartsToTheWeaponScreen()
    {
        // With both items seeded the bag opens on 401, whose use is greyed; the itemBtn3 tab
        // selects 3001, whose use opens the weapon screen.
        NewGame(() => { ItemManager.instance.AddItem(401, 1); ItemManager.instance.AddItem(3001, 1); });
        Tap("Imagefuc3");
        Assert.Equal(401, ItemManager.instance.getCurrentItemId());
        Assert.False(Program.Find("ButtonItemUse").GetComponent<Button>().interactable);
        Tap("itemBtn3", "ButtonItemUse");
        Assert.StartsWith("WeaponCanvas", MainFunc.m_currentMenu.name);
    }

    [Fact]
    public void ItemChoiceBeforeABattleBuysItemsAndABuff()
    {
        NewGame();
        // The first board's buy costs 10 (100 to 90), adds one item 401 and updates the battle
        // item's count on screen.
        Tap("SceneButton", "level_1", "battleStart", "itemChooseBoard_1/buy");
        Assert.Equal(90, (int)Pdm.Diamonds);
        Assert.Equal(1, ItemManager.instance.getItemNumById(401));
        Assert.Equal("1", Text("battleItem_1/itemNumBoard/Text"));
        // The fourth board is the buff: 30 more diamonds (90 to 60) and the day's buff-use counter
        // reaches 1.
        Tap("itemChooseBoard_4/buy");
        Assert.Equal(60, (int)Pdm.Diamonds);
        Assert.Equal(1, SaveManager.Instance.loadDailyDataByType(GameDefine.DailyDataType.e_useBuff));
        // Read before the battle tap, since the battle scene replaces these objects.
        string buff = Text("itemBattleButton/bufferBoard/bufferText");
        Tap("itemBattleButton");
        Assert.InRange(Pdm.m_battlebuffID, 601, 609);
        // Its value (item_use's item_damage_lower..upper), shown in its name, is what the battle's PlayerData.AddBattlebuff adds.
        Assert.True(Pdm.m_battlebuffValue > 0);
        // The value is a fraction shown as a whole percent, for example 0.15 gives "+15%".
        Assert.EndsWith("+" + (Pdm.m_battlebuffValue * 100).ToString("f0") + "%", buff);
        Assert.NotEqual("MenuScene", EngineLoop.CurrentScene);
    }

    // The weapon screen writes the weapon's name into its typeNameText (WeaponCanvasUI.SetUiData).
    static string WeaponName => Text("weaponInfoPanel/name/typeNameText");
    /// <summary>
    /// The buy button's diamond price, present only while the weapon shown is not owned.
    /// </summary>
    static string WeaponPrice => Text("weaponInfoPanel/nohave/buyButton/diamond/numText");

    // The main screen's cards show the equipped weapons (name, power with its parts, level, stars), an empty slot its
    // cover; back from equipping on the weapon screen, card 0 shows the new weapon.
    [Fact]
    public void WeaponScreenBrowsesAndEquipsWhatTheMainScreensCardsShow()
    {
        NewGame();
        // A new game's first card holds the AK47 at power 155 and level 1 with two stars lit; the
        // other slots show their covers and an empty name.
        Assert.Equal("AK47 155 Lv.1", Text("Weapon0/gunName") + " " + Text("Weapon0/TextWpower2") + " " + Text("Weapon0/lvText"));
        Assert.Equal(2, Array.FindAll(Program.Find("Weapon0/ImageStar").GetComponentsInChildren<Image>(), i => i.enabled).Length);
        Assert.True(Shown("Weapon1/PanelCover") && Shown("Weapon2/PanelCover"));
        Assert.Equal("", Text("Weapon1/gunName"));
        // The M4A1 is bought first so that it is in the list; the right arrow reaches it and dress
        // equips it in the first slot.
        BuyM4A1();
        Tap("Imagefuc1");
        Assert.Equal("AK47", WeaponName);
        Tap("ButtonWpRight");
        Assert.Equal("M4A1", WeaponName);
        Tap("dress/dressButton");
        // Integer division drops the last three digits of the weapon id, so any id from 1102000 to
        // 1102999 compares as 1102.
        Assert.Equal(1102, Pdm.GetFirstWeaponIDs() / 1000);
        Tap("ButtonWpLeft");
        Assert.Equal("AK47", WeaponName);
        Tap("BackBtn");
        // The card is redrawn on return: the new weapon and its power, 175.
        Assert.Equal("M4A1 175", Text("Weapon0/gunName") + " " + Text("Weapon0/TextWpower2"));
    }

    // The AWP and the M200 from earlier games (the first sniper owned is put in the second slot).
    static void Snipers() { WeaponDataManager.instance.weaponUnLock(1202); WeaponDataManager.instance.weaponUnLock(1203); }

    [Fact]
    public void WeaponTypeTabsBrowseTheSniperListAndEquipOne()
    {
        NewGame(Snipers);
        // The sniper tab opens on the SVD; two right steps reach the M200, and dress puts it in
        // the second slot.
        Tap("Imagefuc1", "ImageWep2");
        Assert.Equal("SVD", WeaponName);
        Tap("ButtonWpRight", "ButtonWpRight", "dress/dressButton");
        Assert.Equal("M200", WeaponName);
        Assert.Equal(1203, Pdm.GetSecondWeaponIDs() / 1000);
        // The first tab switches the list back to the one that opens on the AK47.
        Tap("ImageWep1");
        Assert.Equal("AK47", WeaponName);
    }

    // Each weapon the screen offers has its price; too few diamonds are refused, then two diamond packs buy the SCAR.
    [Fact]
    public void WeaponScreenSellsTheWeaponShownForItsPrice()
    {
        NewGame();
        Tap("Imagefuc1");
        foreach (string tab in new[] { "ImageWep1", "ImageWep2", "ImageWep3" })
        {
            Tap(tab);
            // The loop's step taps the right arrow, so each tab is walked WEAPONNUM times; only
            // weapons not owned show a buy button, and none of those prices may read "-1".
            for (int i = 0; i < WeaponDataManager.WEAPONNUM; i++, Tap("ButtonWpRight"))
                if (Shown("weaponInfoPanel/nohave/buyButton"))
                    Assert.NotEqual("-1", WeaponPrice);
        }
        // The SCAR is two steps right of the AK47 and costs 200, more than the starting 100.
        Tap("ImageWep1", "ButtonWpRight", "ButtonWpRight");
        Assert.Equal("SCAR", WeaponName);
        Assert.Equal("200", WeaponPrice);
        Tap("weaponInfoPanel/nohave/buyButton");
        // Refused: balance unchanged, the gun still not owned, and the diamond gift offer comes
        // up.
        Assert.Equal(100, (int)Pdm.Diamonds);
        Assert.True(WeaponDataManager.instance.IsNoHaveGunById(1103));
        // Refused, it offers the diamond gift, whose close returns to the weapon screen.
        Assert.True(Shown("PresentModel(Clone)"));
        // The gift closes, then two diamond packs raise 100 to 220, and back returns to the main
        // screen.
        Tap("CurUi/PreBoard/CloseButton", "BackBtn", "Imagefuc5", "bottmBg/Button1", "scoll1/content/goodCell(Clone)/buy", "scoll1/content/goodCell(Clone)/buy", "BackBtn");
        // 220 - 200 = 20 diamonds left, and dress puts the SCAR in the first slot.
        Tap("Imagefuc1", "ImageWep1", "ButtonWpRight", "ButtonWpRight", "weaponInfoPanel/nohave/buyButton", "dress/dressButton");
        Assert.Equal(20, (int)Pdm.Diamonds);
        Assert.Equal(1103, Pdm.GetFirstWeaponIDs() / 1000);
    }

    [Fact]
    public void MainScreenWeaponSlotsOpenTheirWeaponOrTheShop()
    {
        NewGame(Snipers);
        // With the snipers seeded, the second card holds the AWP and opens the weapon screen on
        // it; the empty third slot opens the shop instead.
        Tap("PanelWeapon/Weapon1");
        Assert.StartsWith("WeaponCanvas", MainFunc.m_currentMenu.name);
        Assert.Equal("AWP", WeaponName);
        Tap("BackBtn", "PanelWeapon/Weapon2");
        Assert.StartsWith("ShopCanvas", MainFunc.m_currentMenu.name);
    }

    [Fact]
    public void PartMaterialShowsWhereToGetIt()
    {
        NewGame();
        // The part upgrade's material cell opens the weapon screen's where-to-get board, titled
        // with the material's name.
        Tap("Imagefuc1", "upgrade/upgradeButton", "partInfo/grid/materItem(Clone)");
        Assert.Equal("枪械零件", Text("WeaponCanvas/ItemGetUi/Panel/TextItemNameGet"));
    }

    [Fact]
    public void EquipmentMaterialShowsWhereToGetIt()
    {
        NewGame();
        // The same material from the equipment upgrade opens the equipment screen's own board,
        // under EquipCanvas/Panel.
        Tap("Imagefuc2", "equipBg/buttonGrid/upgradeButton", "equipBg/grid/materItem(Clone)");
        Assert.Equal("枪械零件", Text("EquipCanvas/Panel/ItemGetUi/Panel/TextItemNameGet"));
    }

    [Fact]
    public void EquipmentChoiceUpgradeAndDiamondUpgradeAreSaved()
    {
        NewGame();
        // The gold upgrade costs 500 (5000 to 4500) and reaches level 2; the diamond upgrade then
        // costs 40 (100 to 60) and shows level 3 going to 4.
        Tap("Imagefuc2", "equipSingleNormal_1");
        Assert.Equal("防弹衣", Text("equipBg/equipName"));
        Assert.Equal("500", Text("upgradeButton/gold/costGoldNumber"));
        Tap("equipBg/buttonGrid/upgradeButton");
        Assert.Equal(4500, (int)Pdm.GoldMoney);
        Assert.Equal("2", Text("equipBg/levelText/levelOldText"));
        Assert.Equal("40", Text("diamondUpgrade/numText"));
        Tap("equipBg/buttonGrid/diamondUpgrade");
        Assert.Equal(60, (int)Pdm.Diamonds);
        Assert.Equal("3", Text("equipBg/levelText/levelOldText"));
        Assert.Equal("4", Text("equipBg/levelText/levelNewText"));

        // After the restart the equipped piece in slot index 1 reads back as 20203 and its screen
        // still shows level 3.
        Restart();
        Assert.Equal(20203, (int)Pdm.P_playerData.m_equipID[1]);
        Tap("Imagefuc2", "equipSingleNormal_1");
        Assert.Equal("3", Text("equipBg/levelText/levelOldText"));
    }

    [Fact]
    public void PartUpgradesToTheTopLevelAndNoFurther()
    {
        NewGame();
        // The 39 diamond upgrades to level 40 cost 10 + 20 + ... + 390 = 7800 diamonds: 130 packs.
        Tap("Imagefuc5", "bottmBg/Button1");
        for (int i = 0; i < 130; i++) Assert.True(Program.Tap("scoll1/content/goodCell(Clone)/buy"));
        Tap("BackBtn", "Imagefuc1", "upgrade/upgradeButton");
        Assert.Equal("1", Text("partInfo/level/curText"));
        for (int i = 1; i < 40; i++)
        {
            // At level i the next upgrade costs i × 10, for example 390 diamonds from level 39.
            Assert.Equal((i * 10).ToString(), Text("diamondUpgrade/numText"));
            Tap("partInfo/buttonGrid/diamondUpgrade");
        }
        Assert.Equal(100 + 130 * 60 - 7800, (int)Pdm.Diamonds);
        Assert.Equal("40", Text("partInfo/level/curText"));
        Assert.Equal("200", Text("partInfo/fire/curText"));
        // At level 40 the max marker shows and both upgrade buttons refuse the tap.
        Assert.True(Shown("partInfo/max"));
        Assert.False(Program.Tap("partInfo/buttonGrid/diamondUpgrade"));
        Assert.False(Program.Tap("partInfo/buttonGrid/upgradeButton"));
        Assert.Equal(1101140, WeaponDataManager.instance.GetPartTrueID(1));
    }

    // Each of the map's 40 level buttons shows its level's name and reward, of levels 1-40 and, switched to the
    // hard ones, 41-80 (their battles: HostTests).
    [Fact]
    public void EveryLevelOnTheMapShowsItsNameAndReward()
    {
        // All 80 levels saved as passed, so every button on both difficulties opens.
        NewGame(() => { for (int i = 1; i <= 80; i++) SaveManager.Instance.saveLevelStatus(i, 2); });
        Tap("SceneButton");
        for (int n = 1; n <= 80; n++)
        {
            if (n == 41) Tap("difficulty/hardButton");
            // Buttons run 1 to 40 on each difficulty: n = 41 taps level_1 on the hard map and n =
            // 80 taps level_40.
            Assert.True(Program.Tap("level_" + ((n - 1) % 40 + 1)));
            Assert.Equal(n, (int)GlobalData.levelNum);
            Assert.Equal(level.Instance().getById(n.ToString(), "name"), Text("infoBoard/Image/info_text"));
            Assert.NotEqual("-1", Text("infoBoard/Image/info_text"));
            // The coin text must equal the table's reward_coin and parse to a positive number.
            Assert.Equal(level.Instance().getById(n.ToString(), "reward_coin"), Text("coinBoard/coinNumber"));
            Assert.True(int.Parse(Text("coinBoard/coinNumber")) > 0, "level " + n);
        }
    }

    [Fact]
    public void ChapterPagesAndStarChest()
    {
        NewGame(() =>
        {
            // Five levels at three stars each make the chapter's 15/15, which opens its chest.
            for (int i = 1; i <= 5; i++)
            {
                SaveManager.Instance.saveLevelStatus(i, 2);
                SaveManager.Instance.saveLevelStar(i, 3);
            }
        });
        Tap("SceneButton", "level_1");
        Assert.Equal("15/15", Text("StarAward/StarCount"));
        Tap("StarAward/Box");
        Assert.Equal("X30", Text("StarAwardPg/Diamond/count"));
        // The chest's 30 diamonds: 100 + 30 = 130, the chapter's flag becomes 2 and the button
        // changes to received.
        Tap("BtnStatus/BeReceive");
        Assert.Equal(130, (int)Pdm.Diamonds);
        Assert.Equal(2, SaveManager.Instance.GetChapterDimandFlag(1));
        Assert.True(Shown("BtnStatus/AlReadyReceive"));
        Tap("StarAwardPg/closeButton");

        DirectionButtonEvent pages = UnityEngine.Object.FindObjectOfType<DirectionButtonEvent>();
        // Pages count from 0; page 1 shows title 2 from the level_title table, and the left arrow
        // returns to page 0.
        Tap("directionButton/rightButton");
        Assert.Equal(1, pages.getCurrentPage());
        Assert.Equal(level_title.Instance().getById("2", "level_name"), Text("infoBoard/Image/info_text"));
        Tap("directionButton/leftButton");
        Assert.Equal(0, pages.getCurrentPage());
    }

    // The map opens on the page of the last level reached; back from a passed level played again, on that level's page.
    [Fact]
    public void TheMapOpensOnTheLastLevelsPageOrTheReplayedOnes()
    {
        // With levels 1 to 40 passed, the map opens on page 7.
        NewGame(() => { for (int i = 1; i <= 40; i++) SaveManager.Instance.saveLevelStatus(i, 2); });
        Tap("SceneButton");
        Assert.Equal(7, UnityEngine.Object.FindObjectOfType<DirectionButtonEvent>().getCurrentPage());
        // Replaying level 12 and quitting through pause returns to the map on page 2, that level's
        // page.
        Tap("level_12", "battleStart", "itemBattleButton", "pauseButton", "returnButton");
        EngineLoop.RunFrames(30);
        Assert.Equal(2, UnityEngine.Object.FindObjectOfType<DirectionButtonEvent>().getCurrentPage());
    }

    [Fact]
    public void VipOfferBoughtOpensTheSignInBoardAtTheNextStart()
    {
        NewGame();
        Assert.False(Shown("attendanceSystem"));
        // Buying the VIP offer closes it, saves its flag and grants gun 1102.
        Tap("PanelPresent/VipButton");
        Assert.True(Shown("PresentModel(Clone)"));
        Tap("PreBoard/BuyButton");
        Assert.False(Shown("PresentModel(Clone)"));
        Assert.True(SaveManager.loadVIPPresent());
        Assert.False(WeaponDataManager.instance.IsNoHaveGunById(1102));

        // At the next start the sign-in board shows, and the shop's weapon tab shows the card's
        // VIP price, 240.
        Restart();
        Assert.True(VipManage.GetInstance().GetIsBuyVip());
        Assert.True(Shown("attendanceSystem"));
        Tap("Imagefuc5", "bottmBg/Button3");
        Assert.Equal("240", Text("scoll3/content/goodCell(Clone)/vipmoneyNum"));
    }

    [Fact]
    public void SettingsSwitchesAreSavedAndEffectsStayOffAfterARestart()
    {
        NewGame();
        AudioSource effects = GameObject.Find(FunctionSwitch.AUDIOMGR).GetComponent<AudioSource>();
        // Opening settings plays an effect on the audio manager's source; 30 frames pass before
        // its texts are read.
        Assert.True(Program.Tap("SettingButton"));
        Assert.True(effects.isPlaying);
        EngineLoop.RunFrames(30);
        Assert.Equal("ON", Text("musicEffect/Text"));
        bool aim = Pdm.IsAssistAim;
        // Music and effects are switched off and saved as 1; the aim switch inverts the flag read
        // before it.
        Tap("musicVol", "musicEffect", "aimSwitch", "SettingPanel/closeButton");
        Assert.Equal(1, PlayerPrefs.GetInt("PlayerInfo_m_IsMusicClose"));
        Assert.Equal(1, PlayerPrefs.GetInt("PlayerInfo_m_IsEffectclose"));
        Assert.Equal(aim ? 0 : 1, PlayerPrefs.GetInt("AssistAim"));

        Restart();
        effects = GameObject.Find(FunctionSwitch.AUDIOMGR).GetComponent<AudioSource>();
        // Two seconds pass after the restart before settings open, so the check covers the
        // settings tap alone.
        EngineLoop.RunSeconds(2);
        Assert.True(Program.Tap("SettingButton"));
        Assert.False(effects.isPlaying);
        EngineLoop.RunFrames(30);
        Assert.Equal("OFF", Text("musicEffect/Text"));
        Assert.Equal("OFF", Text("musicVol/Text"));
        Assert.Equal(aim, !Pdm.IsAssistAim);
    }

    // The settings panel's help and about switch to their panels (the about with the version) and back.
    [Fact]
    public void SettingsHelpAndAboutOpenTheirPanelsAndReturn()
    {
        NewGame();
        Tap("SettingButton", "helpButton");
        Assert.True(Shown("MainCanvas/HelpPanel") && !Shown("MainCanvas/SettingPanel"));
        Tap("HelpPanel/backButton", "aboutButton");
        Assert.True(Shown("MainCanvas/AboutPanel") && !Shown("MainCanvas/HelpPanel"));
        Assert.Equal("Version: " + FunctionSwitch.VERSION, Text("AboutPanel/aboutInfo"));
        Tap("AboutPanel/backButton");
        Assert.True(Shown("MainCanvas/SettingPanel") && !Shown("MainCanvas/AboutPanel"));
    }

    [Fact]
    public void MusicPlaysInTheMenuAndTheBattleAndItsSwitchHoldsAfterARestart()
    {
        NewGame();
        // The menu plays the out-of-battle clip on the audio manager's Music child; the music
        // switch stops it.
        AudioSource music = GameObject.Find(FunctionSwitch.AUDIOMGR).transform.Find("Music").GetComponent<AudioSource>();
        Assert.Equal(GameDefine.BG_out_music, music.clip.name);
        Assert.True(music.isPlaying);
        Tap("SettingButton", "musicVol");
        Assert.False(music.isPlaying);

        Restart();
        music = GameObject.Find(FunctionSwitch.AUDIOMGR).transform.Find("Music").GetComponent<AudioSource>();
        Assert.False(music.isPlaying);
        // Switched back on it plays again, and entering a battle changes the clip to the battle's.
        Tap("SettingButton", "musicVol", "SettingPanel/closeButton");
        Assert.True(music.isPlaying);
        Tap("SceneButton", "level_1", "battleStart", "itemBattleButton");
        Assert.Equal(GameDefine.BG_in_music, music.clip.name);
        Assert.True(music.isPlaying);
    }

    [Fact]
    public void BattlePausePanelSensitivitySliderIsSaved()
    {
        NewGame();
        Tap("SceneButton", "level_1", "battleStart", "itemBattleButton");
        EngineLoop.RunFrames(60);
        Assert.Equal("PlayScene_1", EngineLoop.CurrentScene);
        Tap("pauseButton");
        // Pausing sets timeScale to 0; the slider starts at 0.8.
        Assert.Equal(0, Time.timeScale);
        Slider touch = Program.Find("PausePanel/touchSlider").GetComponent<Slider>();
        Assert.Equal(0.8f, touch.value, 3);
        // One add gives 0.81, saved as 81 (value × 100); two mins give 79, which is also the
        // camera's move speed.
        Tap("touchSlider/addButton");
        Assert.Equal(0.81f, touch.value, 3);
        Assert.Equal(81, PlayerPrefs.GetInt("PlayerInfo_m_TouchSen"));
        Tap("touchSlider/minButton", "touchSlider/minButton");
        Assert.Equal(79, PlayerPrefs.GetInt("PlayerInfo_m_TouchSen"));
        Assert.Equal(79f, GameObject.Find("CameraRoot").GetComponent<CameraRootController>().CameraMoveSpeed, 1);
        // Resume hides the panel and sets timeScale back to 1.
        Tap("PausePanel/resumeButton");
        Assert.False(Shown("PausePanel"));
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void RoleDetailAndLevelUpBoardClose()
    {
        NewGame();
        // The detail view swaps the bottom panel for the info panel, whose HP text is the player
        // data's total HP.
        Tap("PlayerDetailButton");
        Assert.True(Shown("MainCanvas/PanelInfo"));
        Assert.False(Shown("MainCanvas/PanelBtm"));
        Assert.Equal(Pdm.m_playerData.hero_total_HP.ToString(), Text("TextHp/hpInfoPanel/greenInfo"));

        // The board a won battle's result shows on a level-up (SucessBoardManager), closed by its button.
        PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_LevelUp, false);
        // Two frames let the popup appear before its close button is tapped.
        EngineLoop.RunFrames(2);
        Tap("lvUp/closeButton");
        Assert.False(Shown("PlayerLvUpUi(Clone)"));
    }

    // The weapon screen's where-to-get board holds its rows in its own PanelItemGet, and its Panel/Button closes it,
    // again after the screen's own listener on that button (the gun model's return) removed the listeners once.
    [Fact]
    public void WhereToGetBoardHoldsItsRowsAndItsButtonClosesIt()
    {
        NewGame();
        Tap("Imagefuc1", "upgrade/upgradeButton");
        // The second pass checks that the board still fills its two rows and that its button still
        // closes it.
        for (int i = 0; i < 2; i++)
        {
            Tap("partInfo/grid/materItem(Clone)");
            Assert.Equal(2, Program.Find("WeaponCanvas/ItemGetUi/Panel/Panel/PanelItemGet").GetComponentsInChildren<ItemSingleGet>().Length);
            Tap("WeaponCanvas/ItemGetUi/Panel/Button");
            Assert.False(Shown("WeaponCanvas/ItemGetUi"));
        }
    }
}
