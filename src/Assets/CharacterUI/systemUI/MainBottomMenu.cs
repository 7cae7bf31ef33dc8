/*
 * Switches between the main menu and its sub-screens (level, rank, weapon, equip, item, mission,
 * shop and role) from the bottom buttons and from static entry points. All menu references and the
 * current menu are static fields shared by every button instance. The first instance to start
 * finds the canvases in the scene, hides most of them and makes the main menu current. A button
 * press picks its target menu by the button object's name, then hides the previous menu and shows
 * the target, inside the parent AnimationPosition's callback when there is one. The static goto
 * methods call menuInit to hide the current menu and cameras first, and back returns to the main
 * menu.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.EventSystems;

public class MainFunc : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    /// <summary>
    /// Start treats a null value here as the signal to do the one-time scene lookup. Every later
    /// switch updates it, so back and menuInit know which menu to hide.
    /// </summary>
    public static GameObject m_currentMenu = null;
    public static GameObject m_weponMenu;
    public static GameObject m_shopMenu;
    public static GameObject m_levelMenu;
    public static GameObject m_mainMenu;
    public static GameObject m_equipMenu;
    public static GameObject m_itemMenu;
    public static GameObject m_missionMenu;
    public static GameObject m_selectModeMenu;
    public static GameObject m_roleCanvas;
    public static GameObject m_rankCanvas;

    public static UIActivity m_activityMenu;

    public static GameObject m_effectMainButton;
    public static GameObject m_imageSelect;

    private string m_objName;
    /// <summary>
    /// The gun and player cameras are shared by all instances and are turned on or off along with
    /// the menus.
    /// </summary>
    private static GameObject m_gunUi;
    private static GameObject m_playerUi;
    private bool m_showNoOpen;

    private float m_imageAlpha = 1.0f;
    private UnityEngine.UI.Image m_noOpenGun;
    /// <summary>
    /// Static, so the last instance to run Awake decides which AnimationPosition every button uses.
    /// </summary>
    private static AnimationPosition m_animPos;
    /// <summary>
    /// Per instance, unlike m_currentMenu: it holds the menu being left while this button's
    /// transition animation runs.
    /// </summary>
    private GameObject m_lastMenu;


    void Awake()
    {
        m_animPos = transform.GetComponentInParent<AnimationPosition>();
    }

    void Start()
    {
        m_objName = gameObject.name;
        // Unity treats a destroyed object as false, so after the scene reloads, the stale static
        // reference also triggers the lookup again.
        if (!m_currentMenu)
        {
            m_imageSelect = GameObject.Find("btn_select");
            ///////////  流程控制 ///////////////
            m_mainMenu = GameObject.Find("MainCanvas");
            // MainCanvas stays active and starts as the current menu, so the first switch hides
            // it.
            m_currentMenu = m_mainMenu;

            // Each canvas is found before it is deactivated, because GameObject.Find only returns
            // active objects.
            m_levelMenu = GameObject.Find("LevelCanvas");
            m_levelMenu.SetActive(false);

            m_equipMenu = GameObject.Find("EquipCanvas");
            m_equipMenu.SetActive(false);

            m_gunUi = GameObject.Find("GunCamera");
            m_gunUi.SetActive(false);


            m_rankCanvas = GameObject.Find("RankCanvas");
            m_rankCanvas.SetActive(false);

            m_effectMainButton = GameObject.Find("uief_tubiaodianji");
            m_effectMainButton.SetActive(false);

            // The player camera is left active so the character shows on the main screen.
            m_playerUi = GameObject.Find("PlayerCamera");

            m_activityMenu = GameObject.Find("ActivityCanvas").GetComponent<UIActivity>();
            m_activityMenu.gameObject.SetActive(false);

            // 退出战斗时，进行菜单的初始化和进入菜单的接入
            if (GlobalData.m_isExitFormBattle)
            {
                // When returning from battle, jump straight to the menu for the mode that was
                // played instead of running the first-visit guide.
                initEnterLevel();
            }
            else // 第一次到达菜单的时候，执行引导
            {
                // 第一个系统引导，如果被引导忽略,则后面不用执行
                if (guide.Instance().getIntById(GuideManager.Instance().GetCurrentID().ToString(), "ingore") == 1)
                {
                    GuideManager.Instance().GuideNext();
                }
                vp_GlobalEvent<int>.Send("GUIDE_START", 18);
            }
        }
    }
    
    void OnEnable()
    {
        // On the first enable of the first instance these are still null, because Start has not
        // filled them yet.
        if (m_imageSelect != null)
            m_imageSelect.SetActive(false);
        if (m_effectMainButton != null)
            m_effectMainButton.SetActive(false);
        // 主后界面的操作
        vp_GlobalEvent<EN_MODETYPE>.Register(EventName.MAINUI_ANIM, OnExitMain);
    }

    void OnDisable()
    {
        vp_GlobalEvent<EN_MODETYPE>.Unregister(EventName.MAINUI_ANIM, OnExitMain);
    }

    /// <summary>
    /// Adventure leads to the level menu and infinite mode to the rank canvas. For other mode
    /// types, m_currentMenu is kept, so the swap below runs only if that menu is not already the
    /// main menu.
    /// </summary>
    void OnExitMain(EN_MODETYPE type)
    {
        m_lastMenu = m_mainMenu;
        switch (type)
        {
            case EN_MODETYPE.E_Adventure:
                m_currentMenu = m_levelMenu;
    
                break;
            case EN_MODETYPE.E_Infinite:
                m_currentMenu = m_rankCanvas;
    
                break;
        }
        // With no AnimationPosition nothing is switched here, unlike OnPointerUp, which swaps at
        // once.
        if (m_animPos != null && m_lastMenu != m_currentMenu)
            m_animPos.Play(() =>
            {
                m_lastMenu.SetActive(false);
                m_currentMenu.SetActive(true);
    
                if (m_currentMenu == m_weponMenu)
                {
                    m_gunUi.SetActive(true);
                }

            });
    }

    void Update()
    {
        if (m_showNoOpen)
        {
            // Starting from 1, the alpha reaches 0 after 100 frames; then the flag clears and the
            // image is disabled.
            m_imageAlpha -= 0.01f;
            m_noOpenGun.color = new Color(255, 255, 255, m_imageAlpha);
            if (m_imageAlpha <= 0)
            {
                m_showNoOpen = false;
                m_imageAlpha = 255;
                m_noOpenGun.enabled = false;
            }
        }
    }

    /// <summary>
    /// 进入界面菜单
    /// </summary>
    private void initEnterLevel()
    {
        // Here m_currentMenu is the main menu set by Start. Adventure also hides the player
        // camera, while infinite mode leaves it on.
        switch (GlobalData.CurModeType)
        {
            case EN_MODETYPE.E_Adventure:
                if (m_currentMenu)
                {
                    m_currentMenu.SetActive(false);
                    m_playerUi.SetActive(false);
                }

                m_currentMenu = m_levelMenu;
                m_levelMenu.SetActive(true);
                break;
            case EN_MODETYPE.E_Infinite:
                if (m_currentMenu)
                {
                    m_currentMenu.SetActive(false);
                }
                m_currentMenu = m_rankCanvas;
                m_rankCanvas.SetActive(true);
                break;
        }
        // Sub-menus send 0 on CHANGEBUTTONTOBACK when they open, and back sends 1 when the main
        // menu returns.
        vp_GlobalEvent<int>.Send(EventName.CHANGEBUTTONTOBACK, 0);

        // Cleared so that a later load of this scene that does not come from battle takes the
        // guide path instead.
        GlobalData.m_isExitFormBattle = false;
    }

    /// <summary>
    /// 商店
    /// </summary>
    public static void gotoShop(GameDefine.EN_GoodType shopType)
    {
        menuInit();
        // The shop comes from MainSceneControl and becomes current at once, with no animation.
        // SCOLLCLICK then selects the tab given by shopType.
        m_shopMenu = MainSceneControl.Instance.InstantiateShop();
        m_currentMenu = m_shopMenu;
        m_currentMenu.SetActive(true);
        vp_GlobalEvent<int>.Send(EventName.SCOLLCLICK, (int)shopType);
        PushManager.Instance.PushPoint("shopPush","all");
    }

    /// <summary>
    /// 进入指定商品列表
    /// </summary>
    public static void GotoShopGood(GameDefine.EN_GoodType shopType, BuyManager.EN_KindType kind)
    {
        menuInit();
        m_shopMenu = MainSceneControl.Instance.InstantiateShop();
        m_currentMenu = m_shopMenu;
        m_currentMenu.SetActive(true);
        // Same as gotoShop, except LOCATIONGOODS scrolls to a particular kind of goods within the
        // shopType tab.
        vp_GlobalEvent<int,BuyManager.EN_KindType>.Send(EventName.LOCATIONGOODS, (int)shopType,kind);
        PushManager.Instance.PushPoint("shopPush", "all");
    }

    /// <summary>
    /// 武器
    /// </summary>
    public static void gotoWeapon(int typeId, int index)
    {
        menuInit();
        // The weapon type and index are set before the weapon menu is fetched, and the gun camera
        // is shown immediately rather than in an animation callback.
        WeaponDataManager.instance.weponChangeType(typeId);
        WeaponDataManager.instance.weaponGotoIndex(index);
        m_weponMenu = MainSceneControl.Instance.InstantiateWeapon();
        m_currentMenu = m_weponMenu;
        m_gunUi.SetActive(true);
        m_currentMenu.SetActive(true);
    }

    /// <summary>
    /// 成就
    /// </summary>
    public static void gotoMission()
    {
    }

    /// <summary>
    /// 装备
    /// </summary>
    public static void gotoEquip()
    {
        menuInit();
        m_currentMenu = m_equipMenu;
        m_currentMenu.SetActive(true);
        vp_GlobalEvent.Send(EventName.GOTOEQUIPUIMODEL);
    }

    public static void gotoLevel(int levelId)
    {
        menuInit();
        m_currentMenu = m_levelMenu;
        m_levelMenu.SetActive(true);
        // The LevelManager is reached by hierarchy path after the level menu is activated, and it
        // is told which level to open.
        GameObject.Find("allMap/level").GetComponent<LevelManager>().gotoLevel(levelId);
    }

    /// <summary>
    /// 进入界面初始化
    /// </summary>
    static void menuInit()
    {
        // The cameras are hidden only when there is a current menu; each goto method then shows
        // what its screen needs.
        if (m_currentMenu)
        {
            m_currentMenu.SetActive(false);
            m_playerUi.SetActive(false);
            m_gunUi.SetActive(false);
        }
        vp_GlobalEvent<int>.Send(EventName.CHANGEBUTTONTOBACK, 0);
    }

    /// <summary>
    /// 底部按钮特效代码
    /// </summary>
    public void OnPointerDown(PointerEventData eventData)
    {
        AudioMusicManager.PlayEffectByID("UI_button", GetComponent<AudioSource>());
        if (m_effectMainButton != null)
        {
            m_effectMainButton.SetActive(true);
            // Puts the click effect 35 units above the pressed button in local space; for example,
            // a button at (120, 0) places it at (120, 35).
            m_effectMainButton.transform.localPosition = gameObject.transform.localPosition + new Vector3(0f, 35f, 0f);
            m_effectMainButton.GetComponent<ParticleSystem>().Play();
        }
    }

    /// <summary>
    /// 选中不同界面
    /// </summary>
    public void OnPointerUp(PointerEventData eventData)
    {
        if (m_imageSelect != null)
        {
            m_imageSelect.SetActive(true);
            m_imageSelect.transform.localPosition = gameObject.transform.localPosition;
        }        
        // Remembers the menu being left and hides the player camera; only the equip branch turns
        // it back on.
        if (m_currentMenu)
        {
            m_lastMenu = m_currentMenu;
            m_playerUi.SetActive(false);
        }
        // The button is identified by its GameObject name. An unmatched name leaves m_currentMenu
        // unchanged, so the last and current menus are the same and no animated switch happens.
        if (m_objName.Equals("Imagefuc1"))     // 武器
        {
            vp_GlobalEvent<int>.Send("GUIDE_FINISH", (int)GlobalData.GUIDE_DES.DES_35);
            m_weponMenu = MainSceneControl.Instance.InstantiateWeapon();
            m_currentMenu = m_weponMenu;
            // Each weapon-button press resets the selection to type 0, index 0, and
            // WEAPONUIREFRESH redraws the weapon list.
            WeaponDataManager.instance.weponChangeType(0);
            WeaponDataManager.instance.weaponGotoIndex(0);
            vp_GlobalEvent.Send(EventName.WEAPONUIREFRESH);
        }
        else if (m_objName.Equals("Imagefuc2"))     // 装备
        {
            vp_GlobalEvent<int>.Send("GUIDE_FINISH", 37);
            vp_GlobalEvent.Send(EventName.GOTOEQUIPUIMODEL);
            m_currentMenu = m_equipMenu;
            m_playerUi.SetActive(true);
        }
        else if (m_objName.Equals("Imagefuc3"))     // 道具
        {
            m_itemMenu = MainSceneControl.Instance.InstantiateItem();
            m_currentMenu = m_itemMenu;
        }
        else if (m_objName.Equals("Imagefuc4"))     //成就
        {
            vp_GlobalEvent<int>.Send("GUIDE_FINISH", 54);
            m_missionMenu = MainSceneControl.Instance.InstantiateMission();
            m_currentMenu = m_missionMenu;

        }
        else if (m_objName.Equals("Imagefuc5"))         // 商店
        {          
            vp_GlobalEvent<int>.Send("GUIDE_FINISH", 30);
            m_shopMenu = MainSceneControl.Instance.InstantiateShop();
            m_currentMenu = m_shopMenu;
        }
        else if (m_objName.Equals("Imagefuc6"))
        {
            m_roleCanvas = MainSceneControl.Instance.InstantiateRole();
            m_currentMenu = m_roleCanvas;
            vp_GlobalEvent.Send(EventName.GOTOEQUIPUIMODEL);
        }

        if (m_animPos != null)
        {
            // The swap happens in the animation's callback. Opening the shop also sends the
            // shopPush point, and the weapon menu also turns on the gun camera.
            if (m_lastMenu != m_currentMenu)
                m_animPos.Play(() =>
                {
                    m_lastMenu.SetActive(false);
                    m_currentMenu.SetActive(true);
                    if (m_currentMenu == m_shopMenu)
                    {
                        PushManager.Instance.PushPoint("shopPush", "all");
                    }
                    if (m_currentMenu == m_weponMenu)
                    {
                        m_gunUi.SetActive(true);
                    }
                });
        }
        else
        {
             // Without an animation the swap is immediate, and the gun camera is not turned on.
             m_lastMenu.SetActive(false);
             m_currentMenu.SetActive(true);
        }
        

        vp_GlobalEvent<int>.Send(EventName.CHANGEBUTTONTOBACK, 0);
    }


    public static void back()
    {
        int modeguid = SaveManager.Instance.loadGuide(1);
        vp_GlobalEvent<int>.Send("GUIDE_FINISH", 29);
        // The player camera comes back for the main screen, and the gun camera is hidden only when
        // leaving the weapon menu.
        m_playerUi.SetActive(true);

        if (m_currentMenu == m_weponMenu)
        {
            m_weponMenu.SetActive(false);
            m_gunUi.SetActive(false);
        }
        else if (m_currentMenu == m_levelMenu)
        {
            m_levelMenu.SetActive(false);
        }
        else if (m_currentMenu == m_shopMenu)
        {
            m_shopMenu.SetActive(false);
        }
        else if (m_currentMenu == m_missionMenu)
        {
            m_missionMenu.SetActive(false);
        }
        else if (m_currentMenu == m_equipMenu)
        {
            m_equipMenu.SetActive(false);
        }
        else if (m_currentMenu == m_itemMenu)
        {
            m_itemMenu.SetActive(false);
        }
        else if (m_currentMenu == m_roleCanvas)
        {
            m_roleCanvas.SetActive(false);
        }
        else if (m_currentMenu == m_rankCanvas)
        {
            m_rankCanvas.SetActive(false);
        }
        m_mainMenu.SetActive(true);
        // returnPush is sent only when a sub-menu was actually open.
        if (m_currentMenu != m_mainMenu)
        {
            PushManager.Instance.PushPoint("returnPush", "all");
        }
        m_currentMenu = m_mainMenu;
        // Repeats the guide skip from Start before guide 18 is started again.
        if (guide.Instance().getIntById(GuideManager.Instance().GetCurrentID().ToString(), "ingore") == 1)
        {
            GuideManager.Instance().GuideNext();
        }
        vp_GlobalEvent<int>.Send(EventName.CHANGEBUTTONTOBACK, 1);
        vp_GlobalEvent<int>.Send("GUIDE_START", 18);
    }
}
