using UnityEngine;

/// <summary>
/// 主场景功能界面管理，界面第一次打开时创建
/// </summary>
public class MainSceneControl : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it refers to whichever instance awoke most recently and stays unassigned
    /// before any has.
    /// </summary>
    public static MainSceneControl Instance;

    private GameObject m_shopCanvas;
    private GameObject m_weaponCanvas;
    private GameObject m_itemCanvas;
    private GameObject m_missionCanvas;
    private GameObject m_roleCanvas;

    void Awake()
    {
        Instance = this;
    }

    public GameObject InstantiateShop()
    {
        return CreateMenu(ref m_shopCanvas, "mainUI/ShopCanvas");
    }

    public GameObject InstantiateWeapon()
    {
        return CreateMenu(ref m_weaponCanvas, "mainUI/WeaponCanvas");
    }

    public GameObject InstantiateItem()
    {
        return CreateMenu(ref m_itemCanvas, "mainUI/ItemCanvas");
    }

    public GameObject InstantiateMission()
    {
        return CreateMenu(ref m_missionCanvas, "mainUI/MissionCanvas");
    }

    public GameObject InstantiateRole()
    {
        return CreateMenu(ref m_roleCanvas, "mainUI/RoleCanvas");
    }

    /// <summary>
    /// 创建界面（已创建则直接返回），新界面先隐藏，由调用者显示
    /// </summary>
    private GameObject CreateMenu(ref GameObject menu, string path)
    {
        // Unity's overloaded == also treats a destroyed canvas as null, so a canvas destroyed
        // elsewhere is rebuilt on the next call.
        if (menu == null)
        {
            menu = Instantiate(Resources.Load<GameObject>(path));
            // Keeps the text after the first '/', e.g. "mainUI/ShopCanvas" becomes "ShopCanvas".
            // With no '/', IndexOf gives -1 and the whole path is kept.
            menu.name = path.Substring(path.IndexOf('/') + 1);
            menu.SetActive(false);
        }
        return menu;
    }
}
