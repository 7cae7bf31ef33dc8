using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    static PlayerDataManager Pdm => PlayerDataManager.GetInstance();

    static void Boot()
    {
        TitleMain.m_isInit = true;
        new GameObject("Title").AddComponent<TitleMain>();
        EngineLoop.RunFrames(2);
    }

    static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).SetValue(target, value);

    // A prefab as Resources gives it (an asset: no lifecycle until instantiated), with a script on it.
    static T Prefab<T>(string path) where T : Component => Resources.Load<GameObject>(path).AddComponent<T>();

    static GameObject Shop()
    {
        var cell = Prefab<GoodModel>("test/goodCell");
        Set(cell, "m_spriteUnit", new Sprite[4]);
        Set(cell, "m_spriteBuyNum", new Sprite[8]);
        EngineLoop.Assets["mainUI/ShopCanvas"] = g =>
        {
            g.AddComponent<ShopManager>();
            var all = new GameObject("allScoll");
            all.transform.SetParent(g.transform);
            all.AddComponent<GoodScollManager>().m_goodPrefab = cell.gameObject;
            var drag = new GameObject("dragEvent");
            drag.transform.SetParent(g.transform);
            drag.AddComponent<DragEvent>();
        };
        return Object.Instantiate(Resources.Load<GameObject>("mainUI/ShopCanvas"));
    }

    static GoodModel Cell(GameObject shop, int tab, int i) =>
        shop.transform.Find("allScoll/scoll" + tab + "/content").GetChild(i).GetComponent<GoodModel>();

    [Fact]
    public void ShopListsTabsPagesBuysAndRefuses()
    {
        TestSupport.NewGame();
        Boot();
        var shop = Shop();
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
        Cell(shop, 3, 0).BuyGood();
        Assert.Equal(2000, (int)Pdm.GoldMoney);
        Assert.False(WeaponDataManager.instance.IsNoHaveGunById(1106));
        Assert.Equal(BuyManager.EN_KindType.e_AWP, Cell(shop, 3, 0).m_goodInfo.kindsId);
        Assert.Equal(BuyManager.EN_KindType.e_YellowAK46, Cell(shop, 3, 3).m_goodInfo.kindsId);
        var last = Cell(shop, 3, 4);
        Assert.Equal(BuyManager.EN_KindType.e_M4A1, last.m_goodInfo.kindsId);
        Assert.Equal("Already Owned", last.transform.Find("haveImg/haveText").GetComponent<Text>().text);
        Assert.False(last.transform.Find("buy").GetComponent<Button>().interactable);
    }
}
