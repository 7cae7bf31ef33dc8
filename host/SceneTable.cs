// The host's scene table: for each scene the game loads, the game's root scripts that scene holds;
// and its asset table: for a prefab the game loads, the game's scripts it holds.
using System;
using System.Collections.Generic;
using System.Reflection;
using BehaviorDesigner.Runtime;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

public static partial class SceneTable
{
    public static void Register()
    {
        EngineLoop.Scenes["TitleScene"] = delegate
        {
            GameObject title = new GameObject("Title");
            title.AddComponent<TitleMain>();
            title.transform.Find("TitleCanvas/MainPanel/EnterGame").gameObject.AddComponent<EnterGame>();
            // The server-time asker, as in the menu: the focus the program gains at its start asks it for energy's time.
            new GameObject("GetNetTime").AddComponent<GetNetTime>();
        };
        EngineLoop.Scenes["loading"] = delegate
        {
            new GameObject("Loading").AddComponent<Loading>();
        };
        EngineLoop.Scenes["MenuScene"] = MenuScene;
        MenuAssets();
        // Every battle scene the level table names (GlobalData.levelNum), and the endless one (GetCurModeData).
        level levels = level.Instance();
        for (int i = 0; i < levels.num(); i++) EngineLoop.Scenes[GlobalData.PRE_BATTLESCENE_NAME + levels.get(i, "playscene")] = PlayScene;
        EngineLoop.Scenes[GlobalData.PRE_BATTLESCENE_NAME + "Base"] = PlayScene;
        BattleAssets();
    }

    // The menu: the main screen with its bottom buttons and mode select, the top bar, the level map, the
    // equipment, rank and activity screens, the UI cameras, and the managers MainFunc and others find.
    static void MenuScene()
    {
        Put("LevelCanvas", typeof(LevelCanvasManager));
        Transform info = Put("LevelCanvas/background/infoBoard", typeof(InfoBoardManager)).transform;
        ItemChooseManager shop = Put(info.gameObject, "itemChoose/chooseBoard/items", typeof(ItemChooseManager)).GetComponent<ItemChooseManager>();
        Put(shop.gameObject, "itemChooseBoard_4/buffEffect", typeof(BufferEffect));
        for (int i = 1; i <= 4; i++)
        {
            int n = i;
            Click(Put(shop.gameObject, "itemChooseBoard_" + n + "/buy"), g => { if (n < 4) shop.addItemNum(n); else shop.buyBuff(); });
        }
        GameObject fight = Put(info.gameObject, "itemBattleButton", typeof(StartBattle));
        Click(fight, g => { shop.setPlayerBuffStatus(); g.GetComponent<StartBattle>().StartLoading(); });
        // The level's start button opens the item choice (the reverse of LevelCanvasManager.ItemChooseReturn).
        Click(Put(info.gameObject, "unlockInfo/battleStart", typeof(EnterChoose)), g =>
        {
            g.GetComponent<EnterChoose>().EnterChooseItem();
            Show(info, true, "itemChoose", "itemBattleButton");
            Show(info, false, "info", "unlockInfo");
        });
        Show(info, false, "itemChoose", "itemBattleButton");
        Put("LevelCanvas/background/chapterPoint", typeof(LevelPointManager));
        Put("LevelCanvas/background/scollNode", typeof(LevelScollManager));
        LevelManager map = Put("LevelCanvas/background/scollNode/allMap/level", typeof(LevelManager)).GetComponent<LevelManager>();
        for (int i = 1; i <= 40; i++)
        {
            int n = i;
            Click(Put("LevelCanvas/background/scollNode/allMap/level/level_" + n), g => map.ChooseLevel(n));
        }
        // The page buttons over the map, after it: their OnEnable asks the map's LevelManager (awake) for the page.
        DirectionButtonEvent pages = Put("LevelCanvas/background/directionButton", typeof(DirectionButtonEvent)).GetComponent<DirectionButtonEvent>();
        Click(Put(pages.gameObject, "leftButton"), g => pages.leftButtonClick());
        Click(Put(pages.gameObject, "rightButton"), g => pages.rightButtonClick());
        // The map's difficulty switch: its 40 buttons are levels 1-40, or 41-80 (SetDifficulty).
        Click(Put("LevelCanvas/background/difficulty/simpleButton"), g => map.SetDifficulty(true));
        Click(Put("LevelCanvas/background/difficulty/hardButton"), g => map.SetDifficulty(false));

        Put("MainSceneControl", typeof(MainSceneControl));
        Put("AttendanceManager", typeof(AttendanceManager));
        Put("GetNetTime", typeof(GetNetTime));
        Set(Put("MainCanvas", typeof(AnimationPosition), typeof(MainUiControl)).GetComponent<MainUiControl>(), "m_sprite", new Sprite[6]);
        // The main screen's buttons: role detail, the VIP offer, the settings panel with its switches.
        Click(Put("MainCanvas/PlayerDetailButton"), g => g.GetComponentInParent<MainUiControl>().ShowPlayerDetail());
        Click(Put("MainCanvas/PanelPresent/VipButton"), g => g.GetComponentInParent<MainUiControl>().BuyVip());
        Click(Put("MainCanvas/SettingButton"), g => g.GetComponentInParent<MainUiControl>().GoSetting());
        Click(Put("MainCanvas/SettingPanel/closeButton"), g => g.GetComponentInParent<MainUiControl>().BackTitle());
        // Its help and about panels (blank: their content is art), each with its return to the settings; the about text
        // gets the version where it says gameversion.
        Click(Put("MainCanvas/SettingPanel/helpButton"), g => g.GetComponentInParent<MainUiControl>().GoHelp());
        Click(Put("MainCanvas/SettingPanel/aboutButton"), g => g.GetComponentInParent<MainUiControl>().GoAbout());
        Click(Put("MainCanvas/HelpPanel/backButton"), g => g.GetComponentInParent<MainUiControl>().BackSetting());
        Click(Put("MainCanvas/AboutPanel/backButton"), g => g.GetComponentInParent<MainUiControl>().BackSetting());
        Put("MainCanvas/AboutPanel/aboutInfo").GetComponent<Text>().text = "Version: gameversion";
        foreach (string s in new[] { "musicVol", "musicEffect", "aimSwitch" }) Put("MainCanvas/SettingPanel/" + s, typeof(SwitchManager));
        Click(Put("MainCanvas/PanelPresent/PresentCenter"), g => g.GetComponentInParent<MainUiControl>().OpenActCenter());
        for (int i = 1; i <= 6; i++) Put("MainCanvas/PanelBtm/Imagefuc" + i, typeof(MainFunc));
        // The main screen's weapon slots: each shows its equipped weapon (MainWeaponData) and opens the weapon screen on it
        // (or the shop's weapons).
        for (int i = 0; i < 3; i++)
        {
            GameObject slot = Put("MainCanvas/PanelWeapon/Weapon" + i, typeof(MianWeaponSwitch), typeof(MainWeaponData));
            slot.GetComponent<MianWeaponSwitch>().m_index = slot.GetComponent<MainWeaponData>().m_weaponIndexId = i;
        }
        Put("MainCanvas/PanelInfo", typeof(PlayerDetail));
        Put("MainCanvas/SelectMode", typeof(SelectModeUI));
        Put("MainCanvas/OnlineInfo/ActivityItem/awardItem", typeof(AwardItem));
        Put("MainCanvas/OnlineInfo/ActivityItem", typeof(ActivityItem));
        Put("MainCanvas/OnlineInfo", typeof(OnlineUI));
        Put("TopCanvas", typeof(MainUiTop));
        Click(Put("TopCanvas/PanelTop/Energy/AddButton"), g => g.GetComponentInParent<MainUiTop>().BuyBut(2));
        Put("TopCanvas/BackBtn", typeof(MenuBack));

        EquipManager equip = Put("EquipCanvas/Panel", typeof(AudioSource), typeof(EquipManager)).GetComponent<EquipManager>();
        Set(equip, "m_sprite", new Sprite[5]);
        Set(equip, "m_effect", Prefab("effect"));
        Set(equip, "m_effectSmall", Prefab("effect"));
        Put(equip.gameObject, "equipBg/grid/materItem", typeof(EquipMaterItem));
        ItemGetBoard(Put(equip.gameObject, "ItemGetUi"));
        for (int i = 0; i < 5; i++)
        {
            int n = i;
            Click(Put(equip.gameObject, "equipBg/equipSingleNormal_" + n), g => equip.SelectEquipFun(n));
        }
        Put("RankCanvas/root/notice/grid/rankItem", typeof(RankItem)).GetComponent<RankItem>().m_rankIcons = new Sprite[3];
        Put("RankCanvas/root/popAward/awardItem", typeof(AwardItem));
        Put("RankCanvas/root/getPowerAward/awardItem", typeof(AwardItem));
        Put("RankCanvas/root/powerStage/scrollrect/grid/powerStageItem", typeof(PowerStageItem));
        Put("RankCanvas/root/powerStage/scrollrect/grid/powerStageItem/grid/awardItem", typeof(AwardItem));
        Put("RankCanvas", typeof(RankUI));
        GameObject acts = Put("ActivityCanvas/Root/ActCenter");
        Type[] modes = { typeof(ActModeOne), typeof(ActModeTwo), typeof(ActModeThree), typeof(ActModeFour), typeof(ActModeFive), typeof(ActModeSix), typeof(ActModeSeven) };
        for (int i = 0; i < modes.Length; i++) Put(acts, "Mode" + (i + 1), modes[i]).SetActive(false);
        Put(acts, "Mode4/ScrollRect/Grid/TaskItem", typeof(UITaskItem));
        Put(acts, "ScrollRect/Grid/ActItem", typeof(UIActItem)).SetActive(false);
        Put(acts, "", typeof(UIActView)).SetActive(false);
        Put("ActivityCanvas/Root/GiftCenter/ScrollRect/Grid/GiftItem", typeof(UIGiftItem));
        Put("ActivityCanvas/Root/GiftCenter", typeof(UIGiftView));
        Put("ActivityCanvas/Root/NoticeCenter/ScrollRect/Grid/NoticeItem", typeof(UINoticeItem));
        Put("ActivityCanvas/Root/NoticeCenter", typeof(UINoticeView));
        Put("ActivityCanvas", typeof(UIActivity));
        Put("PlayerCamera", typeof(UIPlayercameracontroller));
        Put("PlayerCamera/UIPlayer/gun", typeof(PlayerGun));
        Put("PlayerCamera/UIPlayer", typeof(UIPlayerController));
        Put("GunCamera/gun", typeof(SelfRotataion));
    }

    static void MenuAssets()
    {
        // The weapons' pictures (wpnConfig's wpn_config), loaded as textures.
        for (int i = 0; i < wpnConfig.Instance().num(); i++) EngineLoop.AssetTypes[wpnConfig.Instance().get(i, "wpn_config")] = typeof(Texture2D);
        EngineLoop.Assets["mainUI/ShopCanvas"] = g =>
        {
            GoodModel cell = Prefab("goodCell", typeof(GoodModel)).GetComponent<GoodModel>();
            Set(cell, "m_spriteUnit", new Sprite[4]);
            Set(cell, "m_spriteBuyNum", new Sprite[8]);
            Click(Put(cell.gameObject, "buy"), b => b.GetComponentInParent<GoodModel>().BuyGood());
            Put(g, "allScoll", typeof(GoodScollManager)).GetComponent<GoodScollManager>().m_goodPrefab = cell.gameObject;
            Put(g, "dragEvent", typeof(DragEvent));
            Click(Put(g, "dragEvent/shopLeftButton"), b => b.GetComponentInParent<DragEvent>().leftButtonClick());
            Click(Put(g, "dragEvent/shopRightButton"), b => b.GetComponentInParent<DragEvent>().rightButtonClick());
            Put(g, "", typeof(ShopManager), typeof(BottomBoard));
            for (int i = 1; i <= 4; i++)
            {
                int n = i;
                Click(Put(g, "bottmBg/Button" + n), b => b.GetComponentInParent<BottomBoard>().ClickIcon(n));
            }
        };
        EngineLoop.Assets["mainUI/ItemCanvas"] = g =>
        {
            Put(g, "", typeof(ItemUiControl)).GetComponent<ItemUiControl>().m_itemPrefab = Prefab("itemCell", typeof(ItemSingleControl));
            ItemGetBoard(Put(g, "ItemGetUi"));
            Put(g, "ItemSellUi", typeof(ItemSell));
            for (int i = 0; i < 5; i++)
            {
                int n = i;
                Click(Put(g, "Panel/PanelItemBtm/itemBtn" + (n + 1)), b => b.GetComponentInParent<ItemUiControl>().changeShowType(n));
            }
            // The sell and where-to-get boards open on the events ItemUiControl registers for them.
            Click(Put(g, "Panel/Panel/ButtonSellShow"), b => vp_GlobalEvent.Send(EventName.ITEMSHOWSELL));
            Click(Put(g, "Panel/Panel/ButtonItemGet"), b => vp_GlobalEvent.Send(EventName.ITEMSHOWGET));
            Click(Put(g, "Panel/Panel/ButtonItemUse"), b => b.GetComponentInParent<ItemUiControl>().useGoto());
            Click(Put(g, "ItemSellUi/ButtonAdd"), b => b.GetComponentInParent<ItemSell>().changeSellNum(1));
            Click(Put(g, "ItemSellUi/ButtonMinus"), b => b.GetComponentInParent<ItemSell>().changeSellNum(2));
            Click(Put(g, "ItemSellUi/ButtonSell"), b =>
            {
                b.GetComponentInParent<ItemSell>().sell();
                b.transform.parent.gameObject.SetActive(false);
            });
        };
        // The where-to-get boards' row (one asset for the three boards): its go button opens the map on the row's level.
        EngineLoop.Assets["host/itemGetRow"] = g => Click(Put(Put(g, "", typeof(ItemSingleGet)), "ButtonGet"), b => b.GetComponentInParent<ItemSingleGet>().goLevel());
        EngineLoop.Assets["mainUI/RoleCanvas"] = g => Put(g, "", typeof(RoleUI));
        EngineLoop.Assets["mainUI/MissionCanvas"] = g =>
        {
            GameObject row = Prefab("missionRow", typeof(MissionModel));
            Click(Put(row, "StatePanel/State1"), b => b.GetComponentInParent<MissionModel>().ClickGetAward());
            Put(g, "", typeof(MissionUIManager)).GetComponent<MissionUIManager>().m_missionPrefab = row;
            // The daily and main-line tabs, and the close of the award pop-up.
            for (int i = 1; i <= 2; i++)
            {
                int n = i;
                Click(Put(g, "BottomBoard/Mission" + n), b => b.GetComponentInParent<MissionUIManager>().ClickButton(n));
            }
            Click(Put(g, "AwardPop/closeButton"), b => b.GetComponentInParent<MissionUIManager>().HideAwardPop());
        };
        // The weapon screen (WeaponCanvasUI): the weapon's info panel, its upgrade panel of parts, the where-to-get board;
        // the type tabs (WeaponchangeType: all, assault, sniper, shotgun, machine gun) and the arrows through a type.
        EngineLoop.Assets["mainUI/WeaponCanvas"] = g =>
        {
            Put(g, "", typeof(WeaponCanvasUI));
            for (int i = 1; i <= 6; i++) Put(g, "weaponInfoPanel/start/star" + i);
            foreach (string s in new[] { "ImageWep11", "ImageSniperGun", "ImageSanDangGun", "ImageMachineGun" }) Put(g, s);
            for (int i = 0; i <= 4; i++)
            {
                Put(g, "ImageWep" + i + "/UpIdentify");
                Put(g, "ImageWep" + i, typeof(WeaponchangeType)).GetComponent<WeaponchangeType>().m_typeId = Math.Max(i - 1, 0);
            }
            Put(g, "ButtonWpLeft", typeof(WeaponChange));
            Put(g, "ButtonWpRight", typeof(WeaponChange));
            for (int i = 1; i <= 6; i++) Put(g, "weaponUpgradePanel/start/star" + i);
            Put(g, "weaponUpgradePanel/partInfo/grid/materItem", typeof(EquipMaterItem));
            Put(g, "weaponUpgradePanel", typeof(WeaponPartUI)).GetComponent<WeaponPartUI>().UpgradeEffectPrefab = Prefab("effect");
            ItemGetBoard(Put(g, "ItemGetUi"));
        };
        EngineLoop.Assets["common/PresentModel"] = g =>
        {
            Put(g, "CurUi/GiftBoard/Grid/awardItem", typeof(AwardItem));
            Put(g, "", typeof(PresentModel));
            Click(Put(g, "CurUi/PreBoard/BuyButton"), b => b.GetComponentInParent<PresentModel>().ShopBuy());
            Click(Put(g, "CurUi/PreBoard/CloseButton"), b => b.GetComponentInParent<PresentModel>().ClickButton());
        };
        EngineLoop.Assets["common/BuyEnergyBoard"] = g => Put(g, "board", typeof(UIBuyEnergy));
        EngineLoop.Assets["common/PlayerLvUpUi"] = g =>
        {
            Set(Put(g, "lvUp", typeof(PlayLvUp)).GetComponent<PlayLvUp>(), "m_effect", Prefab("effect"));
            Click(Put(g, "lvUp/closeButton"), b => b.GetComponentInParent<PlayLvUp>().RemoveSelf());
        };
        EngineLoop.Assets["items/guideSystem"] = g => Put(g, "guideCanvas/guideSystem", typeof(GuideEffectManager));
        EngineLoop.Assets["mainUI/StarAward"] = g =>
        {
            Set(Put(g, "", typeof(StarAwardManager)).GetComponent<StarAwardManager>(), "m_sprites", new Sprite[2]);
            Click(Put(g, "Box"), b => b.GetComponentInParent<StarAwardManager>().BoxBtnClick());
        };
        EngineLoop.Assets["mainUI/StarAwardPg"] = g =>
        {
            Put(g, "StarAwardPg", typeof(StarAwardPg));
            Click(Put(g, "StarAwardPg/BtnStatus/BeReceive"), b => b.GetComponentInParent<StarAwardPg>().GetDiamond());
            Click(Put(g, "StarAwardPg/closeButton"), b => b.GetComponentInParent<StarAwardPg>().ClosePage());
        };
        EngineLoop.Assets["items/attendace/add_item"] = g => g.transform.Find("item");
        EngineLoop.Assets["items/attendace/attendanceSystem"] = g =>
        {
            Put(g, "board/rightBoard/scollAdd/allAddAward", typeof(AttendanceAdd)).GetComponent<AttendanceAdd>().m_awardPrefab = Prefab("attendace/addAward", typeof(AttendanceAddAward));
            Click(Put(g, "board/rightBoard/addGetAward/addGetAwardButton"), b => b.transform.root.GetComponentInChildren<AttendanceAdd>().GetAward());
            g.transform.Find("board/leftBoard/month/scroll");
            Put(g, "board/leftBoard/month", typeof(AttendanceMonth)).GetComponent<AttendanceMonth>().m_itemPrefab = Prefab("attendace/attItem", typeof(AttendanceItem));
            Click(Put(g, "board/closeButton"), b => b.transform.root.GetComponentInChildren<AttendanceMonth>().CloseAttendance());
        };
    }

    // A where-to-get board (ItemGet): its rows (the boards' one row asset), their panel (PanelItemGet, resized to them)
    // and its close button.
    static void ItemGetBoard(GameObject board)
    {
        Put(board, "", typeof(ItemGet)).GetComponent<ItemGet>().m_itemGetPrefab = Resources.Load<GameObject>("host/itemGetRow");
        Put(board, "Panel/Panel/PanelItemGet", typeof(Image));
        Click(Put(board, "Panel/Button"), b => b.GetComponentInParent<ItemGet>().gameObject.SetActive(false));
    }

    // A battle: the player's rig (Player/Police with the camera root), its covers and cannons, the enemies'
    // spawn points and covers, and the managers; the battle UI comes with EnemyBornManager's battleui/sceneUI.
    static void PlayScene()
    {
        Put("Player", typeof(NavMeshAgent), typeof(PlayerRootController)).transform.position = new Vector3(0, 0, -10);
        GameObject cam = Put("Player/CameraRoot/Main Camera", typeof(Camera), typeof(AudioSource), typeof(Shoot), typeof(FPSCameraController));
        cam.tag = "MainCamera";
        // Right of the root's middle: FPSCameraController moves it between here and 1.3 to the left, by the sign of where it goes.
        cam.transform.localPosition = new Vector3(0.65f, 0, 0);
        cam.GetComponent<Shoot>().MuzzleFlashPrefab = Prefab("muzzleFlash");
        cam.GetComponent<Shoot>().ProjectilePrefab = Resources.Load<GameObject>(ResoucesLoading.PLAYER_BULLET);
        CameraRootController root = Put("Player/CameraRoot", typeof(CameraRootController)).GetComponent<CameraRootController>();
        root.m_limitAnglesUp = root.m_limitAnglesDown = new Vector3(20, 40, 0);
        root.transform.localPosition = new Vector3(0, 1.6f, 0);
        Put(cam, "gun", typeof(MuzzleFlashOwer));
        GameObject police = Put("Player/Police", typeof(Animator), typeof(AudioSource), typeof(PlayerData), typeof(CoversManager), typeof(CannonsManager), typeof(RoleController), typeof(ActionManager));
        Put(police, "RightHand", typeof(RightHand));
        Put(police, "LeftHand", typeof(LeftHand));
        Put(police, "RightHand/PlayerGun", typeof(MeshFilter), typeof(Renderer), typeof(PlayerGun));
        Put(police, "RightHand/fire", typeof(MuzzleFireOwer), typeof(LaserOwer));
        police.GetComponent<RoleController>().m_RoleID = police.GetComponent<ActionManager>().m_RoleID = police.GetComponent<CoversManager>().m_RoleID = 11;
        Hitbox(police, "body", Layers.Police, 1, typeof(BodyPoint));
        Hitbox(police, "head", Layers.Police, 2, typeof(HitPoint));
        for (int i = 1; i <= 2; i++)
        {
            GameObject cover = Put("barrier/cover" + i, typeof(SceneCover));
            cover.GetComponent<SceneCover>().m_tag = i;
            cover.transform.position = new Vector3(i * 6 - 9, 0, 0);
        }
        GameObject cannon = Put("cannons/cannon1", typeof(SceneCannon), typeof(BehaviorTree), typeof(Cannon));
        cannon.GetComponent<SceneCannon>().m_tag = 1;
        cannon.transform.position = new Vector3(-6, 1, 10);
        // The turret the cannon's tasks turn: its down axis is the barrel (as the model's), the gun at its muzzle. The
        // model stands turned half round, so the turret rests at yaw 180 (as BackToNormal's) and its scan sweeps 30° to
        // either side of it.
        Put(cannon, "m010_cannon").transform.localRotation = Quaternion.Euler(0, 180, 0);
        GameObject turret = Put(cannon, "m010_cannon/up");
        turret.transform.localRotation = Quaternion.Euler(-90, 180, 0);
        cannon.GetComponent<Cannon>().m_ScanLimitLF = new Vector3(150, 210, 0);
        Put(turret, "hand", typeof(RightHand), typeof(AudioSource), typeof(Shooter));
        Put(turret, "hand/flash", typeof(MuzzleFlashOwer)).transform.localRotation = Quaternion.Euler(90, 0, 0);
        for (int i = 1; i <= 7; i++) Put("bornPoint/spawnPoint_" + i).transform.position = new Vector3(i * 4 - 16, 0, 30);
        for (int i = 1; i <= 3; i++) Put("blindage/blindage_" + i).transform.position = new Vector3(i * 6 - 12, 0, 20);
        // Cover bricks: the player's stone walls before the covers (enemy bullets break them), the enemies' walls before
        // their covers; and an oil barrel (item 701).
        for (int i = 1; i <= 2; i++) Wall("barrier", "barrier_shiTou", new Vector3(i * 6 - 9, 0, 1.5f), Layers.PlayerCover);
        for (int i = 1; i <= 3; i++) Wall("blindage", "wall_" + i, new Vector3(i * 6 - 12, 0, 18), Layers.Default);
        GameObject barrel = Put("oilDrum", typeof(BoxCollider), typeof(Renderer), typeof(SimpleDamage), typeof(DamageManager));
        barrel.layer = Layers.Crate;
        barrel.transform.position = new Vector3(-8, 0.5f, 15);
        barrel.GetComponent<SimpleDamage>().m_itemId = "701";
        Role();
        // EnemyBornManager before ResoucesLoading: it is destroyed first, and its OnDestroy still finds the pools.
        Put("EnemyBornManager", typeof(EnemyBornManager));
        Put("ResoucesLoading", typeof(ResoucesLoading));
    }

    // A wall of two bricks under its side's root ("barrier" or "blindage"), where BlindageHP reads the level's brick HP.
    static void Wall(string side, string name, Vector3 at, int layer)
    {
        GameObject wall = Put(new GameObject(name), "", typeof(AudioSource), typeof(BlindageHP));
        wall.transform.SetParent(GameObject.Find("/" + side).transform, false);
        wall.transform.position = at;
        for (int i = 1; i <= 2; i++)
        {
            GameObject brick = Put(wall, "break_" + i, typeof(BoxCollider), typeof(BlindageDamage));
            brick.layer = layer;
            brick.transform.localPosition = new Vector3(i * 1.2f - 1.8f, 0.25f, 0);
            brick.transform.localScale = new Vector3(1.2f, 0.5f, 0.3f);
        }
    }

    static void BattleAssets()
    {
        CSVReader pool = new CSVReader("PREFEB_CONFIG");
        for (int i = 0; i < pool.num(); i++)
            if (pool.get(i, "name").StartsWith("enemy")) EngineLoop.Assets[pool.get(i, "path") + pool.get(i, "name")] = Enemy;
        foreach (string c in "enemy_normal enemy_bust enemy_people1 enemy_kidnap enemy_escape Boss_Shooter enemy_dunwang enemy_niuzai enemy_uav enemy_zombie_nf1 enemy_zombie_nm1 enemy_zombie_bomb enemy_zombie_sheild enemy_zombie_boss1".Split(' '))
            EngineLoop.AssetTypes[c] = typeof(RuntimeAnimatorController);
        Trees();
        EngineLoop.Assets["battleui/sceneUI"] = SceneUI;
        EngineLoop.Assets["PlayerGunBullet"] = g => Put(g, "", typeof(AudioSource), typeof(Renderer), typeof(HitScanBullet));
        EngineLoop.Assets["EnemyGunBullet"] = g => Put(g, "", typeof(AudioSource), typeof(Renderer), typeof(HitScanBullet));
        EngineLoop.Assets["PlayerGrenade"] = g => Put(g, "", typeof(Grenades));
        EngineLoop.Assets["RP_projectile"] = g => Put(Put(g, "", typeof(RPGProjectile), typeof(DamageManager)), "tail", typeof(RPGTail));
        EngineLoop.Assets["items/RPG_Gun"] = g => Put(g, "", typeof(RPGGun));
        EngineLoop.Assets["AvatarBomb"] = g => Put(g, "", typeof(AudioSource), typeof(AvatarBomb), typeof(DamageManager));
        EngineLoop.Assets["effect/Laser_Player"] = g => Put(g, "", typeof(LineRenderer), typeof(PlayerLaser));
        // The buy boards (PopUiManager) the special bullets' and the big skill's buttons open when none are left:
        // buy, close, and the box that buys without asking the next time.
        foreach ((string path, Type board) in new[] { ("common/BulletclipBuyBoard", typeof(BulletClipBuyBoard)), ("common/AvatarBombBuyBoard", typeof(BuyItemTips)) })
            EngineLoop.Assets[path] = g =>
            {
                Put(g, "board", board);
                foreach ((string button, string call) in new[] { ("buy", "OnClick"), ("close", "RemoveSelf"), ("check", "OnCheckClick") })
                    Click(Put(g, "board/" + button), b => board.GetMethod(call).Invoke(b.transform.parent.GetComponent(board), null));
            };
        EngineLoop.Assets["effect/ef_gunfire"] = g => Put(g, "laser", typeof(LaserOwer));
        // The bosses' and special enemies' prefabs.
        EngineLoop.Assets["battleui/BossUI"] = g =>
        {
            for (int i = 0; i < 5; i++) Put(g, "BossBlood/s" + i, typeof(Slider));
            Put(g, "BossBlood", typeof(BossKingBlood));
            Put(g, "Axe").SetActive(false);
        };
        EngineLoop.Assets["actor/common/CountDownView"] = g => Put(g, "", typeof(CountDownView));
        EngineLoop.Assets["actor/common/Bomb"] = g => Put(g, "", typeof(BombModel), typeof(DamageManager));
        EngineLoop.Assets["items/KingShieldAxe"] = g => Put(g, "axe").transform.parent.gameObject.AddComponent(typeof(EnemyModel).Assembly.GetType("AxeControl"));
        EngineLoop.Assets["items/ZombieBomb"] = g => Put(g, "", typeof(ZombieBomb), typeof(DamageManager));
        EngineLoop.Assets["items/SprayVenom"] = g => Put(g, "", typeof(CreateZombieBomb), typeof(PathHandle));
        EngineLoop.Assets["items/Storm"] = g => Put(g, "", typeof(StormSkill));
        EngineLoop.Assets["items/EnemyGrenade"] = g => Put(g, "", typeof(Grenades));
        EngineLoop.Assets["items/FireBomb"] = g => Put(g, "", typeof(FireBomb));
        EngineLoop.Assets["RP_projectile_enemy"] = EngineLoop.Assets["Shrapnel_enemy"] = EngineLoop.Assets["RP_projectile"];
        EngineLoop.Assets["battleui/hitHead"] = g => Put(g, "", typeof(HitHeadEffect));
        EngineLoop.Assets["battleui/hitDead"] = g => Put(g, "", typeof(AudioSource), typeof(HitDeadEffect));
        EngineLoop.Assets["actor/common/resultFail"] = g =>
        {
            Put(g, "resultFailImage", typeof(AudioSource), typeof(FailBoardManager));
            Click(Put(g, "resultFailImage/exit", typeof(RsetScene)), b => b.GetComponent<RsetScene>().ReturnChoose());
            Click(Put(g, "resultFailImage/retry", typeof(RsetScene)), b => b.GetComponent<RsetScene>().ReSetScene());
        };
        // The revive offer (PopUiManager.ShowReBornPresent): revive by the first-time or the usual offer, or give up.
        EngineLoop.Assets["common/ReBornPresent"] = g =>
        {
            Put(g, "ReBorn", typeof(ReBornManager));
            Click(Put(g, "ReBorn/PanelBg/ImageBg/ButtonReborn"), b => b.GetComponentInParent<ReBornManager>().ClickButton(18));
            Click(Put(g, "ReBorn/PanelBg/ImageBg/ButtonFirstReborn"), b => b.GetComponentInParent<ReBornManager>().ClickButton(33));
            Click(Put(g, "ReBorn/PanelBg/ImageBg/ButtonClose"), b => b.GetComponentInParent<ReBornManager>().ClickButton(0));
        };
        PlayerAnimations();
    }

    // An enemy model: its agent, tree and animator, hit boxes for body and head, and its gun.
    static void Enemy(GameObject g)
    {
        Put(g, "", typeof(AudioSource), typeof(NavMeshAgent), typeof(BehaviorTree), typeof(EnemyModel), typeof(HitHand));
        Put(g, "model", typeof(Animator));
        Hitbox(g, "model/body", Layers.Enemy, 1, typeof(BodyPoint));
        // The body's box reaches the feet (the cannon aims at an enemy's root, at its feet).
        BoxCollider body = g.transform.Find("model/body").GetComponent<BoxCollider>();
        body.center = new Vector3(0, -0.25f, 0);
        body.size = new Vector3(1, 1.5f, 1);
        Hitbox(g, "model/head", Layers.Enemy, 2, typeof(HitPoint));
        Put(g, "gun", typeof(AudioSource), typeof(Shooter)).transform.localPosition = new Vector3(0, 1.4f, 0);
        Put(g, "gun/flash", typeof(MuzzleFlashOwer));
        Put(g, "gun/laser", typeof(LaserOwer));
        Put(g, "rpg", typeof(RPGGun));
        Put(g, "rpg/warn");
        Put(g, "", typeof(CureEnemy), typeof(EnemyModel).Assembly.GetType("EffectOnBoss")).GetComponent<CureEnemy>().m_curePrefeb = Prefab("cure");
        g.GetComponent<EnemyModel>().m_rhand = Put(g, "Bip001 R Hand/rocketfirepoint").transform.parent;
        Put(g, "NamePlate", typeof(NamePlate));
        Put(g, "ScanEnemy", typeof(ScanEnemy));
    }

    // The player's animator controller: its states follow the int parameters State and UpState (the upper body's
    // layer) as GameDefine.m_ActionDir names them, and the animation events its clips raise, at seconds into the state.
    static void PlayerAnimations()
    {
        Animator.Controller c = Animator.Controllers["Police"] = new Animator.Controller();
        foreach (var s in GameDefine.m_ActionDir)
        {
            bool up = s.Key == GameDefine.RoleActionType.E_UpIdle || s.Key == GameDefine.RoleActionType.E_SwapWeapon || s.Value.StartsWith("Reload");
            c.Transitions[(up ? "UpState=" : "State=") + (int)s.Key] = (up ? "DownMask." : "Base Layer.") + s.Value;
        }
        c.Transitions["State=" + (int)GameDefine.RoleActionType.E_TurnRightCrouch] = "Base Layer.TurnRightCrouch";
        c.Transitions["State=" + (int)GameDefine.RoleActionType.E_AvatarSkill] = "Base Layer.AvatarCall";
        Clip(c, "Base Layer.StandingAim", (0, "AniEventAimBegin"), (0.3f, "AniEventStandEnd"));
        Clip(c, "Base Layer.FireTree", (0, "AniEventFireBegin"), (0.1f, "AniEventFireEnd"));
        Clip(c, "Base Layer.CrouchTree", (0, "AniEventCrouchBegin"), (0.3f, "AniEventCrouchEnd"));
        Clip(c, "Base Layer.TurnRightCrouch", (0, "AniEventCrouchBegin"), (0.3f, "AniEventCrouchEnd"));
        Clip(c, "Base Layer.AimGrenadeTree", (0.5f, "AniGrenadeAimEnd"));
        Clip(c, "Base Layer.FireGrenadeTree", (0.3f, "AniGrenadeFire"), (0.5f, "AniEventThrowEnd"), (0.7f, "AniGrenadeFireEnd"));
        Clip(c, "Base Layer.aim_stand_RPG_right", (0.5f, "AniEventRPGAimEnd"));
        Clip(c, "Base Layer.fire_RPG_right", (0.5f, "AniEventRPGFireEnd"));
        Clip(c, "Base Layer.AvatarCall", (2, "AniAvatarCallEnd"));
        Clip(c, "Base Layer.victory", (2, "AniEventSucessEnd"));
        Clip(c, "Base Layer.Dead", (1.5f, "AniEventDieEnd"));
        Clip(c, "DownMask.Sweapweapon", (0.15f, "AniEventSwapEnd"));
        foreach (string r in new[] { "ReloadTree", "ReloadLeft", "ReloadRight" }) Clip(c, "DownMask." + r, (0, "AniEventReloadBegin"), (1, "AniEventReloadEnd"));
    }

    static void Clip(Animator.Controller c, string state, params (float time, string method)[] events)
    {
        c.Events[state] = new List<(float, string)>(events);
    }

    // The battle UI: the joystick panel with its buttons, crosshair, weapon slots, items and HUD.
    static void SceneUI(GameObject ui)
    {
        Put(ui, "", typeof(SceneUI));
        Put(ui, "UICamera", typeof(Camera));
        GameObject j = Put(ui, "Canvas/joyStickControl", typeof(BattleUIManager), typeof(Joystick), typeof(SceneUIManager));
        Put(j, "Crosshair", typeof(CrossHairSight), typeof(CrosshairColorChange));
        Put(j, "Crosshair/FireCrosshair", typeof(FireCrosshairEffect));
        Put(j, "scanEnemy", typeof(ScanEnemyUI));
        Put(j, "enemyTips", typeof(EnemyLevelTips)).GetComponent<EnemyLevelTips>().tipSprites = new[] { new Sprite(), new Sprite() };
        Put(j, "enemyTips/enemyTipsLeft");
        Put(j, "enemyTips/enemyTipsRight");
        foreach (string t in new[] { "leftOneTips", "leftTwoTips", "middleTips", "rightOneTips", "rightTwoTips" }) Put(j, "hitTips/" + t, typeof(PlayerHitEffect));
        Put(j, "hitTips", typeof(PlayerHitTips));
        Put(j, "fireButton", typeof(FireButtonPress));
        Put(j, "addBulletButton", typeof(AddBulletButtonPress));
        Put(j, "ReloadSpecialBullet", typeof(SpecialBulletButtonPress));
        Put(j, "crouchButton", typeof(CrouchButtonPress));
        Put(j, "leftDirection", typeof(LeftDirectionButtonPress));
        Put(j, "rightDirection", typeof(RightDirectionButtonPress));
        // The weapon switch: its slots (the current weapon and the two small ones beside it) switch by number.
        Click(Put(j, "wp_change", typeof(ChangeWeapon)), g => g.GetComponent<ChangeWeapon>().ClickChangeButton(0));
        for (int i = 1; i <= 2; i++) { int n = i; Click(Put(j, "wp_change_" + n), g => g.transform.parent.Find("wp_change").GetComponent<ChangeWeapon>().ClickChangeButton(n)); }
        for (int i = 1; i <= 3; i++) Put(j, "weapon_" + i).GetComponent<Image>().sprite = new Sprite();
        Put(j, "itemManager/item_1", typeof(ThrowGrenades));
        Put(j, "itemManager/item_2", typeof(ThrowGrenades));
        Put(j, "itemManager/item_3", typeof(AddHpButton));
        Put(j, "hpProgress", typeof(HPProgressUpdate));
        Put(j, "hpProgress/hpProgressText");
        Put(j, "hurt", typeof(PlayerHurtEffect));
        Put(j, "commbo", typeof(Animator), typeof(AudioSource), typeof(CommboStatus));
        Put(j, "commbo/comboText");
        Put(j, "commbo/commboProgress/ef_kill_guangxiao");
        Put(j, "timePanel/time", typeof(PlayTimeCount));
        // The big skill's button calls its own (non-public) click method.
        Click(Put(j, "BigSkill", typeof(PlaySkills)), g => typeof(PlaySkills).GetMethod("PlaySkillClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(g.GetComponent<PlaySkills>(), null));
        Put(ui, "Canvas/resultSucess/resultSucessImage", typeof(AudioSource), typeof(SucessBoardManager)).SetActive(false);
        Click(Put(ui, "Canvas/resultSucess/resultSucessImage/exitButtonFirst", typeof(RsetScene)), g =>
        {
            g.GetComponentInParent<SucessBoardManager>().ExitButton();
            g.GetComponent<RsetScene>().SucessReturnChoose();
        });
        // Its buttons wait for the rewards to be counted (SucessBoardManager.EnableButton makes them interactable).
        foreach (string b in new[] { "exitButtonFirst", "nextLevel" }) Put(ui, "Canvas/resultSucess/resultSucessImage/" + b).GetComponent<Button>().interactable = false;
        // The next level: its board beside the success board (InfoBoardManager, as the map's) shown, filled with the next
        // level by the button's NextLevelManager, then its start shown with that level's energy; it starts as the retry does.
        GameObject next = Put(ui, "Canvas/resultSucess/nextLevelBoard", typeof(InfoBoardManager));
        Click(Put(next, "unlockInfo/battleStart", typeof(RsetScene)), g => g.GetComponent<RsetScene>().ReSetScene());
        Show(next.transform, false, "unlockInfo/battleStart");
        next.SetActive(false);
        Click(Put(ui, "Canvas/resultSucess/resultSucessImage/nextLevel", typeof(NextLevelManager)), g =>
        {
            Transform board = g.transform.parent.parent.Find("nextLevelBoard");
            board.gameObject.SetActive(true);
            g.GetComponent<NextLevelManager>().RefreshNextLeve();
            Show(board, true, "unlockInfo/battleStart");
        });
        Put(ui, "Canvas/dropDiamond", typeof(DropItemHandle)).GetComponent<DropItemHandle>().type = DropItemDataManger.EN_DropItemType.e_diamond;
        Put(ui, "Canvas/dropItem", typeof(DropItemHandle)).GetComponent<DropItemHandle>().type = DropItemDataManger.EN_DropItemType.e_equip;
        // The endless battle's board: back to the menu or again, as the fail board's buttons do; they too wait for its count.
        Put(ui, "Canvas/resultSucess/resultSucessImage2", typeof(SucessBoardManager2)).SetActive(false);
        Click(Put(ui, "Canvas/resultSucess/resultSucessImage2/ok", typeof(RsetScene)), g =>
        {
            g.GetComponentInParent<SucessBoardManager2>().ExitButton();
            g.GetComponent<RsetScene>().ReturnChoose();
        });
        Click(Put(ui, "Canvas/resultSucess/resultSucessImage2/repeat", typeof(RsetScene)), g =>
        {
            g.GetComponentInParent<SucessBoardManager2>().repeatButton();
            g.GetComponent<RsetScene>().ReSetScene();
        });
        foreach (string b in new[] { "ok", "repeat" }) Put(ui, "Canvas/resultSucess/resultSucessImage2/" + b).GetComponent<Button>().interactable = false;
        // The pause panel (ActiveStateToggler) with the sound and aim switches and the touch sensitivity slider.
        GameObject pause = Put(ui, "Canvas/PausePanel", typeof(ActiveStateToggler));
        Click(Put(j, "pauseButton"), g => g.GetComponentInParent<SceneUI>().transform.Find("Canvas/PausePanel").GetComponent<ActiveStateToggler>().ToggleActive());
        Click(Put(pause, "resumeButton"), g => g.GetComponentInParent<ActiveStateToggler>().ToggleActive());
        Click(Put(pause, "returnButton", typeof(RsetScene)), g => g.GetComponent<RsetScene>().PauseReturnChoose());
        foreach (string s in new[] { "musicVol", "musicEffect", "aimSwitch" }) Put(pause, s, typeof(SwitchManager));
        Put(pause, "touchSlider", typeof(Slider), typeof(PauseSliderManager));
        Click(Put(pause, "touchSlider/addButton"), g => g.GetComponentInParent<PauseSliderManager>().AddButtonPress());
        Click(Put(pause, "touchSlider/minButton"), g => g.GetComponentInParent<PauseSliderManager>().MinButtonPress());
        pause.SetActive(false);
    }

    static void Hitbox(GameObject parent, string path, int layer, float height, Type point)
    {
        GameObject g = Put(parent, path, typeof(BoxCollider), point);
        g.layer = layer;
        g.transform.localPosition = new Vector3(0, height, 0);
    }

    // ---- helpers ----

    // A scene object by path ("Root/child/..."): blank where the scene's art would be, with the game's scripts added.
    static GameObject Put(string path, params Type[] scripts)
    {
        string[] p = path.Split(new[] { '/' }, 2);
        return Put(GameObject.Find("/" + p[0]), p.Length > 1 ? p[1] : "", scripts);
    }

    static GameObject Put(GameObject root, string path, params Type[] scripts)
    {
        GameObject go = path.Length == 0 ? root : root.transform.Find(path).gameObject;
        foreach (Type t in scripts) go.AddComponent(t);
        return go;
    }

    // A prefab a scene script holds in a field (an asset: outside the running scene).
    static GameObject Prefab(string name, params Type[] scripts)
    {
        EngineLoop.Assets["host/" + name] = g => Put(g, "", scripts);
        return Resources.Load<GameObject>("host/" + name);
    }

    // A button's onClick as the scene or prefab wires it in the inspector: kept on the object (OnClick), so a
    // copy of a prefab has it too, called with the copy.
    static void Click(GameObject go, Action<GameObject> call)
    {
        go.GetComponent<Button>();
        OnClick.s_calls.Add(call);
        go.AddComponent<OnClick>().m_call = OnClick.s_calls.Count - 1;
    }

    class OnClick : MonoBehaviour
    {
        internal static readonly System.Collections.Generic.List<Action<GameObject>> s_calls = new System.Collections.Generic.List<Action<GameObject>>();
        public int m_call;
        void Awake() { GetComponent<Button>().onClick.AddPersistentListener(() => s_calls[m_call](gameObject)); }
    }

    static void Show(Transform parent, bool on, params string[] children)
    {
        foreach (string c in children) parent.Find(c).gameObject.SetActive(on);
    }

    // A serialized field the scene sets.
    static void Set(object target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).SetValue(target, value);
    }
}
