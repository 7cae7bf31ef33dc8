/*
 * Reload button for the battle HUD. It tracks current and max magazine counts for three weapon
 * slots, enables itself only while the active magazine is not full, and answers GETCURRENTBULLET
 * queries. A click on a visible, non-full button sends RELOADCLIP unless a grenade is held. The
 * UIADDBULLET event then runs the reload: the player crouches, the crosshair hides, a progress
 * ring fills in FixedUpdate, and after Weapon_reload_speed seconds an Invoke finishes it.
 * SetButtonStatus, SelectBullet and the reload handlers use references that Start finds under
 * joyStickControl, so they need Start to have run first.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.EventSystems;

public class AddBulletButtonPress : MonoBehaviour, IPointerClickHandler
{
    //是否可以换弹夹标志（主要是为了配合无限按键期间不能使用的那一段功能）
    private bool m_canAddBullet = false;
    //换弹标志
    public bool m_isAddBullet = false;
    //换弹时间
    private ObscuredFloat m_updateTime;
    //准星
    private Transform m_standCrossHair;
    //换弹特效
    private Transform m_addBulletEffect;
    //换弹圈
    public Image m_addBulletProgress;
    //换弹时间
    private Text m_addBulletText;
    //蹲姿控制器
    private CrouchButtonPress m_crouchPress;
    //道具组件
    private ThrowGrenades m_throwGrenades1;
    private ThrowGrenades m_throwGrenades2;
    //最大子弹数量
    private ObscuredInt m_maxBullet;
    //当前弹匣数量
    private ObscuredInt m_currentBullet;


    /// <summary>
    /// Per-slot arrays indexed by slot number 0..2; m_curBulletArr saves each slot's magazine while
    /// another weapon is out.
    /// </summary>
    private int[] m_maxBulletArr = new int[3];    //各种武器最大子弹数
    private int[] m_curBulletArr = new int[3];     //三种武器
    /// <summary>
    /// Defaults to slot 0, matching Start, which loads slot 0 into m_maxBullet and m_currentBullet.
    /// </summary>
    private ChangeWeapon.EN_WeaponTakeType m_curBulletType;



    /// <summary>
    /// Holds the last tint chosen by setBulletStatus, and SetButtonStatus reuses it when showing
    /// the button again.
    /// </summary>
    private Color m_showColor;

    


    //是否显示按钮
    private bool m_isShowButton = true;


    //换弹框
    private Image m_iSelectImage;
    /// <summary>
    /// When this is false, the next click also sends RELOADCLIP and restores the selection frame.
    /// </summary>
    private bool m_IsButtonSelect = true;



    //UI管理
    private BattleUIManager m_BattleUIManager;

    //玩家数据
    private PlayerData m_playerData;


    void Awake()
    {
        // Each registration is mirrored by an Unregister in OnDestroy.
        vp_GlobalEventReturn<ObscuredInt>.Register(EventName.GETCURRENTBULLET, getCurrentBullet);
        vp_GlobalEvent.Register(EventName.REFRESHBULLETNUM, refreshBulletNum);
        vp_GlobalEvent<int>.Register(EventName.UIADDBULLET, UIAddBullet);
    }

    void OnDestroy()
    {
        vp_GlobalEventReturn<ObscuredInt>.Unregister(EventName.GETCURRENTBULLET, getCurrentBullet);
        vp_GlobalEvent.Unregister(EventName.REFRESHBULLETNUM, refreshBulletNum);
        vp_GlobalEvent<int>.Unregister(EventName.UIADDBULLET, UIAddBullet);
    }



    // Use this for initialization
    void Start()
    {
        //获取玩家数据
        m_playerData = vp_GlobalEventReturn<PlayerData>.Send(EventName.GETPLAYERDATA);




        //三阶引导

        if (GlobalData.CurModeType == GlobalData.EN_ModeType.Cn && GlobalData.levelNum == 1)
        {
            // In level 1 of mode Cn, guide steps below 18 give 999 rounds per slot; otherwise the
            // sizes come from the player's three weapons.
            if (GuideManager.Instance().GetCurrentID() < 18)
            {
                for (int i = 0; i < 3; i++)
                {
                    m_maxBulletArr[i] = 999;
                }
            }
            else
            {
                for (int i = 0; i < 3; i++)
                {
                    m_maxBulletArr[i] = (int)PlayerDataManager.GetInstance().m_weaponData[i].Weapon_magazine_size;
                }
            }
        }
        else
        {
            for (int i = 0; i < 3; i++)
            {
                m_maxBulletArr[i] = (int)(float)PlayerDataManager.GetInstance().m_weaponData[i].Weapon_magazine_size;
            }
        }

        // Play starts on slot 0 with a full magazine, so the button starts disabled.
        m_maxBullet = m_maxBulletArr[0];
        m_currentBullet = m_maxBullet;

        for (int i = 0; i < 3; i++)
        {
            m_curBulletArr[i] = m_maxBulletArr[i];
        }

        this.m_isAddBullet = false;
        m_canAddBullet = false;
        setBulletStatus(m_canAddBullet);





        //获取禁止使用准星
        Transform joystickCanvas = GameObject.Find("joyStickControl").transform;
        m_standCrossHair = joystickCanvas.Find("Crosshair/CrouchCrosshair/crossHairImage");

        //获取换弹特效
        m_addBulletEffect = joystickCanvas.Find("addBulletEffect/addBulletEffectImage");
        m_addBulletProgress = m_addBulletEffect.transform.Find("addbullet_progress").gameObject.GetComponent<Image>();
        m_addBulletText = m_addBulletEffect.transform.Find("addbullet_text").gameObject.GetComponent<Text>();

        m_iSelectImage = transform.Find("SelectImage").GetComponent<Image>();

        //获取道具组件
        m_throwGrenades1 = joystickCanvas.Find("itemManager/item_1").GetComponent<ThrowGrenades>();
        m_throwGrenades2 = joystickCanvas.Find("itemManager/item_2").GetComponent<ThrowGrenades>();
        m_crouchPress = joystickCanvas.Find("crouchButton").GetComponent<CrouchButtonPress>();
        m_BattleUIManager = joystickCanvas.GetComponent<BattleUIManager>();

        // Runs after the lookups because it calls m_BattleUIManager.
        updateBulletNum();

        // Interface lock 1 hides the button and makes it non-interactable.
        if (LevelLockManager.Instance().GetInterfaceIsLock(1))
        {
            SetButtonStatus(false);
        }
        else
        {
            SetButtonStatus(true);
        }
    }

    /// <summary>
    /// Inside FixedUpdate, Time.deltaTime returns the fixed step, so the ring advances at the
    /// physics rate.
    /// </summary>
    void FixedUpdate()
    {
        //换弹进度更新
        if (this.m_isAddBullet == true)
        {
            addBulletProgressAction();
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // A hidden button skips the reload but still reports the click to BattleUIManager.
        if (m_isShowButton)
        {
            this.addBullet();

            // This sends RELOADCLIP without addBullet's checks on m_canAddBullet and grenades,
            // then turns the selection frame back on.
            if (m_IsButtonSelect == false)
            {
                vp_GlobalEvent<int>.Send(EventName.RELOADCLIP, 0);
                SelectBullet(true);
            }
        }
        m_BattleUIManager.CommonBulletClick();
    }

    public void SelectBullet(bool _select)
    {

        this.m_IsButtonSelect = _select;

        if (this.m_IsButtonSelect)
        {
            m_iSelectImage.color = new Color(1.0f, 1.0f, 1.0f, 1f);
        }
        else
        {
            m_iSelectImage.color = new Color(1.0f, 1.0f, 1.0f, 0f);
        }

    }

    //换弹
    public void addBullet()
    {
        // m_canAddBullet is true only while the magazine is not full, and a grenade held in either
        // item slot blocks the reload.
        if (this.m_canAddBullet == true && m_throwGrenades1.GetIsCatchGrenades() == false && m_throwGrenades2.GetIsCatchGrenades() == false)
        {
            vp_GlobalEvent<int>.Send("GUIDE_FINISH", 9);//子弹引导结束
            vp_GlobalEvent<int>.Send(EventName.RELOADCLIP, 0);
        }
    }

    /// <summary>
    /// 换弹点击后调用---0:换弹  1:补充子弹
    /// </summary>
    private void UIAddBullet(int _type)
    {
        // Type 0 disables the button and, on completion, refills the magazine to m_maxBullet. Type
        // 1 leaves the button state alone and, on completion, only resets the UI and calls
        // ChangeWeapon. Any other value does nothing.
        if (_type == 0)
        {
            m_crouchPress.playerCrouch();
            setBulletStatus(false);
            this.m_isAddBullet = true;
            //禁止使用准星
            m_standCrossHair.gameObject.SetActive(false);
            m_addBulletEffect.gameObject.SetActive(true);
            // The delay is read once here, while addBulletProgressAction rereads it every step;
            // the two agree as long as the weapon data does not change mid-reload.
            float waitingTime = (float)m_playerData.WeaponData.Weapon_reload_speed;
            // Invoke works by method name, so renaming addBulletSurcess or ReloadBulletSucess
            // breaks this without a compile error.
            Invoke("addBulletSurcess", waitingTime);
        }
        else if (_type == 1)
        {
            m_crouchPress.playerCrouch();
            this.m_isAddBullet = true;
            m_standCrossHair.gameObject.SetActive(false);
            m_addBulletEffect.gameObject.SetActive(true);
            float waitingTime = (float)m_playerData.WeaponData.Weapon_reload_speed;
            Invoke("ReloadBulletSucess", waitingTime);
        }
    }

    private void ReloadBulletSucess()
    {
        this.m_isAddBullet = false;
        m_updateTime = 0;
        // The crosshair returns only if the player is crouched; otherwise it stays hidden.
        if (m_crouchPress.getCrouchStatus())
        {
            m_standCrossHair.gameObject.SetActive(true);
        }
        else
        {
            m_standCrossHair.gameObject.SetActive(false);
        }

        m_addBulletEffect.gameObject.SetActive(false);
        m_addBulletProgress.fillAmount = 0f;
        m_BattleUIManager.ChangeWeapon();
    }






    public void cancelAddBullet()
    {

    }

    //换弹进度圈计算
    private void addBulletProgressAction()
    {
        float reloadTime = (float)m_playerData.WeaponData.Weapon_reload_speed;
        m_updateTime += Time.deltaTime;
        // Example: with a 2 s reload and 0.5 s elapsed, the fill is 0.25 and the text shows "1.5";
        // Lerp clamps the fill to 0..1.
        ObscuredFloat amount = Mathf.Lerp(0, 1, m_updateTime / reloadTime);
        m_addBulletProgress.fillAmount = amount;
        m_addBulletText.text = (reloadTime - m_updateTime).ToString("f1");
    }

    public void setCurrentBullet(ObscuredInt bulletNum)
    {
        m_currentBullet = bulletNum;
        updateBulletNum();
    }

    //检查子弹数量
    private void updateBulletNum()
    {
        // ChangeWeapon on BattleUIManager is called before the full check on every count change.
        m_BattleUIManager.ChangeWeapon();

        // A full magazine disables the button; any other count, including 0, enables it.
        if (m_currentBullet == m_maxBullet)
        {
            setBulletStatus(false);
        }
        else
        {
            setBulletStatus(true);
        }
    }

    public void setBulletStatus(bool isFull)
    {
        // Despite the name isFull, true means a reload is allowed, i.e. the magazine is not full.
        // Disabling the Button component does not stop this class's own OnPointerClick, which is
        // why addBullet checks m_canAddBullet itself.
        m_canAddBullet = isFull;
        GetComponent<Button>().enabled = m_canAddBullet;
        if (m_canAddBullet == true)
        {
            m_showColor = new Color(1.0f, 1.0f, 1.0f, 1f);
        }
        else
        {
            m_showColor = new Color(1.0f, 1.0f, 1.0f, 0.3f);
        }
        // While the button is hidden, its alpha stays 0, but m_showColor is still updated, so
        // SetButtonStatus(true) shows the current state.
        if (m_isShowButton)
        {
            GetComponent<Image>().color = m_showColor;
        }
        else
        {
            GetComponent<Image>().color = new Color(1.0f, 1.0f, 1.0f, 0f);
        }
    }

    //换弹成功
    public void addBulletSurcess()
    {
        //三级引导
        vp_GlobalEvent<int>.Send("GUIDE_START", 3);
        // Refills the active slot; setCurrentBullet then disables the button because current now
        // equals max.
        setCurrentBullet(m_maxBullet);
        this.m_isAddBullet = false;
        m_updateTime = 0;
        if (m_crouchPress.getCrouchStatus())
        {
            m_standCrossHair.gameObject.SetActive(true);
        }
        else
        {
            m_standCrossHair.gameObject.SetActive(false);
        }

        m_addBulletEffect.gameObject.SetActive(false);
        m_addBulletProgress.fillAmount = 0f;
    }


    //切换武器换子弹(换弹加切换子弹)
    public void changeWeaponBullet(int weaponType)
    {
        
        // Saves the outgoing slot's count, then loads the target slot's max and saved count. For
        // example, with slot 0 at 12/30, switching to slot 1 stores 12, and switching back
        // restores 12/30. weaponType must be 0..2.
        m_curBulletArr[(int)this.m_curBulletType] = m_currentBullet;

        m_maxBullet = m_maxBulletArr[weaponType];
        m_currentBullet = m_curBulletArr[weaponType];

        this.m_curBulletType = (ChangeWeapon.EN_WeaponTakeType)weaponType;

        updateBulletNum();
    }

    private void refreshBulletNum()
    {
        // Refills from the current weapon data; the per-slot arrays are not touched, so a later
        // changeWeaponBullet uses the stored values.
        m_maxBullet = (int)(float)m_playerData.WeaponData.Weapon_magazine_size;
        m_currentBullet = m_maxBullet;
        updateBulletNum();
    }

    public ObscuredInt getCurrentBullet()
    {
        return m_currentBullet;
    }

    //获取换弹状态
    public bool getAddBulletStatus()
    {
        return m_isAddBullet;
    }

    public void SetButtonStatus(bool buttonStatus)
    {
        m_isShowButton = buttonStatus;
        Color _Color;
        if (m_isShowButton)
        {
            _Color = m_showColor;
        }
        else
        {
            _Color = new Color(1.0f, 1.0f, 1.0f, 0f);
        }
        // Unlike setBulletStatus, this changes interactable. The select frame takes the same
        // color, overriding what SelectBullet last set.
        GetComponent<Button>().interactable = buttonStatus;
        GetComponent<Image>().color = _Color;
        m_iSelectImage.color = _Color;
    }
}
