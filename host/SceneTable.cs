// The host's scene table: for each scene the game loads, the game's root scripts that scene holds;
// and its asset table: for a prefab the game loads, the game's scripts it holds.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class SceneTable
{
    public static void Register()
    {
        EngineLoop.Scenes["TitleScene"] = delegate
        {
            GameObject title = new GameObject("Title");
            title.AddComponent<TitleMain>();
            title.transform.Find("TitleCanvas/MainPanel/EnterGame").gameObject.AddComponent<EnterGame>();
        };
        EngineLoop.Scenes["loading"] = delegate
        {
            new GameObject("Loading").AddComponent<Loading>();
        };
        EngineLoop.Scenes["MenuScene"] = MenuScene;
        MenuAssets();
    }

    // The menu: the main screen with its bottom buttons and mode select, the top bar, the level map, the
    // equipment, rank and activity screens, the UI cameras, and the managers MainFunc and others find.
    static void MenuScene()
    {
        Put("MainSceneControl", typeof(MainSceneControl));
        Put("AttendanceManager", typeof(AttendanceManager));
        Put("GetNetTime", typeof(GetNetTime));
        Set(Put("MainCanvas", typeof(AnimationPosition), typeof(MainUiControl)).GetComponent<MainUiControl>(), "m_sprite", new Sprite[6]);
        for (int i = 1; i <= 6; i++) Put("MainCanvas/PanelBtm/Imagefuc" + i, typeof(MainFunc));
        Put("MainCanvas/PanelInfo", typeof(PlayerDetail));
        Put("MainCanvas/SelectMode", typeof(SelectModeUI));
        Put("MainCanvas/OnlineInfo/ActivityItem/awardItem", typeof(AwardItem));
        Put("MainCanvas/OnlineInfo/ActivityItem", typeof(ActivityItem));
        Put("MainCanvas/OnlineInfo", typeof(OnlineUI));
        Put("TopCanvas", typeof(MainUiTop));
        Put("TopCanvas/BackBtn", typeof(MenuBack));

        Put("LevelCanvas", typeof(LevelCanvasManager));
        Put("LevelCanvas/background/infoBoard", typeof(InfoBoardManager));
        Click(Put("LevelCanvas/background/infoBoard/itemBattleButton", typeof(StartBattle)), g => g.GetComponent<StartBattle>().StartLoading());
        Put("LevelCanvas/background/directionButton", typeof(DirectionButtonEvent));
        Put("LevelCanvas/background/chapterPoint", typeof(LevelPointManager));
        Put("LevelCanvas/background/scollNode", typeof(LevelScollManager));
        LevelManager map = Put("LevelCanvas/background/scollNode/allMap/level", typeof(LevelManager)).GetComponent<LevelManager>();
        for (int i = 1; i <= 40; i++)
        {
            int n = i;
            Click(Put("LevelCanvas/background/scollNode/allMap/level/level_" + n), g => map.ChooseLevel(n));
        }

        Set(Put("EquipCanvas/Panel", typeof(AudioSource), typeof(EquipManager)).GetComponent<EquipManager>(), "m_sprite", new Sprite[5]);
        Put("RankCanvas/root/notice/grid/rankItem", typeof(RankItem)).GetComponent<RankItem>().m_rankIcons = new Sprite[3];
        Put("RankCanvas/root/popAward/awardItem", typeof(AwardItem));
        Put("RankCanvas/root/getPowerAward/awardItem", typeof(AwardItem));
        Put("RankCanvas/root/powerStage/scrollrect/grid/powerStageItem", typeof(PowerStageItem));
        Put("RankCanvas/root/powerStage/scrollrect/grid/powerStageItem/grid/awardItem", typeof(AwardItem));
        Put("RankCanvas", typeof(RankUI));
        Put("ActivityCanvas", typeof(UIActivity));
        Put("PlayerCamera", typeof(UIPlayercameracontroller));
        Put("PlayerCamera/UIPlayer/gun", typeof(PlayerGun));
        Put("PlayerCamera/UIPlayer", typeof(UIPlayerController));
        Put("GunCamera/gun", typeof(SelfRotataion));
    }

    static void MenuAssets()
    {
        EngineLoop.Assets["mainUI/StarAward"] = g => Set(Put(g, "", typeof(StarAwardManager)).GetComponent<StarAwardManager>(), "m_sprites", new Sprite[2]);
        EngineLoop.Assets["mainUI/StarAwardPg"] = g => Put(g, "StarAwardPg", typeof(StarAwardPg));
        EngineLoop.Assets["items/attendace/add_item"] = g => g.transform.Find("item");
        EngineLoop.Assets["items/attendace/attendanceSystem"] = g =>
        {
            Put(g, "board/rightBoard/scollAdd/allAddAward", typeof(AttendanceAdd)).GetComponent<AttendanceAdd>().m_awardPrefab = Prefab("attendace/addAward", typeof(AttendanceAddAward));
            g.transform.Find("board/leftBoard/month/scroll");
            Put(g, "board/leftBoard/month", typeof(AttendanceMonth)).GetComponent<AttendanceMonth>().m_itemPrefab = Prefab("attendace/attItem", typeof(AttendanceItem));
        };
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

    // A button's onClick as the scene wires it in the inspector.
    static void Click(GameObject go, Action<GameObject> call)
    {
        go.GetComponent<Button>().onClick.AddListener(() => call(go));
    }

    // A serialized field the scene sets.
    static void Set(object target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).SetValue(target, value);
    }

}
