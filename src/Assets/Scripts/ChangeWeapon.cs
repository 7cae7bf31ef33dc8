/*
 * Drives the battle HUD weapon bar, which has up to three weapon slots filled from player weapon
 * data in Start. It shows the current weapon's ammo as "cur/max" text with a matching fill image.
 * A click only picks a target and sends SWAPWEAPON. Slot positions change only in
 * ChangeWeaponBySystem, which runs on the UICHANGEWEAPON event, and bar sprites and other UI are
 * refreshed on CHANGEWEAPONFINISH. The shared state is m_BattleWeapons, where m_pos 0 marks the
 * current weapon, 1 and 2 the side slots, and -1 an unowned type. A 0.2 second cooldown after each
 * switch blocks new clicks.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Text;

public class ChangeWeapon : MonoBehaviour
{
    //专属武器
    public bool m_IsLoadSpecialBullet = false;
    //武器信息
    private WeaponInfo[] m_BattleWeapons;
    //武器栏位置
    private GameObject[] m_WeaponPos;

    /// <summary>
    /// These are the numbers shown in the cur/max text. UpdateBulletNum reads them for both the
    /// text and the fill ratio.
    /// </summary>
    public int m_TextMaxNum;
    public int m_TextCurnum;
    private Text m_tBulletNum;
    //子弹数量
    private StringBuilder m_BulletNum;

    //背包中的类型
    EN_WeaponTakeType[] m_containWeaponData;

    private Image m_ReloadBulletProgress;

    private CrouchButtonPress m_crouchPress;
    private FireButtonPress m_firePress;
    private AddBulletButtonPress m_addBulletScript;
    private Transform m_fireCrossHair;
    private Transform m_snipeCrossHair;
    private ThrowGrenades m_throwGrenades1;
    private ThrowGrenades m_throwGrenades2;

    //战斗界面管理
    private BattleUIManager m_BattleUIManager;

    /// <summary>
    /// Type and slot picked by the last ClickChangeButton, with -1 in m_changeType meaning none was
    /// found. ChangeWeaponBySystem reuses m_changePos for the two-weapon swap.
    /// </summary>
    int m_changeType = 0;
    int m_changePos = 0;
    /// <summary>
    /// Set only by SetButtonStatus, which chooses the bar's alpha from it.
    /// </summary>
    bool m_isShowButton = true;
    /// <summary>
    /// Cleared by RefreshWeaponImage when one weapon or none is owned. While it is false,
    /// ClickChangeButton ignores clicks, and nothing in this class sets it back to true.
    /// </summary>
    bool m_isChangeWeapon = true;
    /// <summary>
    /// False from the start of ChangeWeaponBySystem until the delayed changeWeaponFinish call 0.2
    /// seconds later.
    /// </summary>
    bool m_isChangeWeaponFinish = true;

    //武器数量
    int m_WeaponNum;

    /// <summary>
    /// 武器拾取类型
    /// </summary>
    public enum EN_WeaponTakeType
    {
        e_Null = -1,
        e_Carbine = 0,
        e_Snipe,
        e_Autocannons,

        e_Max,
    }
    /// <summary>
    /// 武器容器位置
    /// </summary>
    public enum EN_WeaponContainer
    {
        e_CurrentBig = 0,
        e_LeftSmall,
        e_RightSmall,

        e_Max,
    }

    /// <summary>
    /// 武器信息
    /// </summary>
    public struct WeaponInfo
    {
        //武器类型
        public EN_WeaponTakeType m_weaponType;
        //武器ID
        public float m_weaponID;
        //总弹夹
        public int m_TotalBullet;
        //当前弹夹
        public int m_CurBullet;
        //武器图片
        public Sprite m_WeaponImage;
        //武器栏位置
        public int m_pos;
    }

    /// <summary>
    /// Each registration is paired with an Unregister in OnDestroy using the same handler, so
    /// events sent after destruction are not routed to this component.
    /// </summary>
    private void Awake()
    {
        vp_GlobalEvent.Register(EventName.UICHANGEWEAPON, new vp_GlobalCallback(UIChangeWeapon));
        vp_GlobalEvent.Register(EventName.CHANGEWEAPONFINISH, new vp_GlobalCallback(WeaponChangeFinish));
        vp_GlobalEvent<bool>.Register(EventName.SNIPERAIM, openSnipeCamera);
        vp_GlobalEvent<int, int>.Register( EventName.SENDGUIDEAWARD, GuideAward );
    }
    private void OnDestroy()
    {
        vp_GlobalEvent.Unregister(EventName.UICHANGEWEAPON, new vp_GlobalCallback(UIChangeWeapon));
        vp_GlobalEvent.Unregister(EventName.CHANGEWEAPONFINISH, new vp_GlobalCallback(WeaponChangeFinish));
        vp_GlobalEvent<bool>.Unregister(EventName.SNIPERAIM, openSnipeCamera);
        vp_GlobalEvent<int, int>.Unregister( EventName.SENDGUIDEAWARD, GuideAward );
    }
    // Use this for initialization
    void Start()
    {
        // Both children must exist under this object. Transform.Find returns null for a missing
        // one, and the following GetComponent call then throws.
        m_tBulletNum = this.transform.Find("reloadbulletNum").GetComponent<Text>();
        m_ReloadBulletProgress = this.transform.Find("reloadTimeCount").gameObject.GetComponent<Image>();
        m_ReloadBulletProgress.fillAmount = 0;
        m_BulletNum = new StringBuilder();

        // Default container order: carbine in the big slot, snipe on the left, autocannon on the
        // right.
        m_containWeaponData = new EN_WeaponTakeType[3] { EN_WeaponTakeType.e_Carbine, EN_WeaponTakeType.e_Snipe, EN_WeaponTakeType.e_Autocannons };

        m_BattleWeapons = new WeaponInfo[3];
        m_BattleWeapons[0].m_weaponType = EN_WeaponTakeType.e_Carbine;
        m_BattleWeapons[1].m_weaponType = EN_WeaponTakeType.e_Snipe;
        m_BattleWeapons[2].m_weaponType = EN_WeaponTakeType.e_Autocannons;

        m_WeaponNum = 0;
        // For each type, the three entries of player weapon data are scanned for an owned weapon
        // (ID > 0) whose wpn_type equals the enum value plus one; for example, e_Snipe (1) matches
        // wpn_type 2. A match fills the magazine, stores the ID, sets m_pos to the type's own
        // index and adds one to m_WeaponNum. Types with no match keep ID 0 and m_pos -1. If no
        // carbine is owned, no entry has m_pos 0, and GetCurWeaponIndex falls back to 0.
        for (int i = 0; i < 3; ++i)
        {
            m_BattleWeapons[i].m_pos = -1;
            for (int j = 0; j < 3; j++)
            {
                if ( (int)PlayerDataManager.GetInstance().m_weaponData[j].wpn_ID > 0
                     && (int)PlayerDataManager.GetInstance().m_weaponData[j].wpn_type == (int)m_BattleWeapons[i].m_weaponType + 1)
                {
                    m_BattleWeapons[i].m_TotalBullet = (int)PlayerDataManager.GetInstance().m_weaponData[j].Weapon_magazine_size;
                    m_BattleWeapons[i].m_CurBullet = m_BattleWeapons[i].m_TotalBullet;
                    m_BattleWeapons[i].m_weaponID = (int)PlayerDataManager.GetInstance().m_weaponData[j].wpn_ID;
                    m_BattleWeapons[i].m_pos = i;
                    ++m_WeaponNum;
                    

                }
            }
        }
        /*****
         *  缓存战斗ui武器图片
         * ****/

        Image tempImage = GameObject.Find("weapon_1").GetComponent<Image>();
        // Each type's icon is cached from the bar image at its starting position (weapon_1
        // carbine, weapon_2 snipe, weapon_3 autocannon) by building a new centred Sprite from the
        // same texture and rect. This happens before any swap reassigns those Images.
        m_BattleWeapons[0].m_WeaponImage = Sprite.Create(tempImage.sprite.texture, tempImage.sprite.rect, new Vector2(0.5f, 0.5f));

        tempImage = GameObject.Find("weapon_2").GetComponent<Image>();
        m_BattleWeapons[1].m_WeaponImage = Sprite.Create(tempImage.sprite.texture, tempImage.sprite.rect, new Vector2(0.5f, 0.5f));

        tempImage = GameObject.Find("weapon_3").GetComponent<Image>();
        m_BattleWeapons[2].m_WeaponImage = Sprite.Create(tempImage.sprite.texture, tempImage.sprite.rect, new Vector2(0.5f, 0.5f));


        m_WeaponPos = new GameObject[3]{ GameObject.Find("weapon_1"),
                                         GameObject.Find("weapon_2"),
                                         GameObject.Find("weapon_3")};
        // joyStickControl holds the shared HUD parts. The crouch, fire and add-bullet buttons are
        // siblings of this object under its parent.
        Transform pTransform = GameObject.Find("joyStickControl").transform;
        m_throwGrenades1 = pTransform.Find("itemManager/item_1").GetComponent<ThrowGrenades>();
        m_throwGrenades2 = pTransform.Find("itemManager/item_2").GetComponent<ThrowGrenades>();
        m_BattleUIManager = pTransform.GetComponent<BattleUIManager>();
        m_fireCrossHair = pTransform.Find("Crosshair/FireCrosshair/CrosshairImage");
        m_snipeCrossHair = pTransform.Find("Crosshair/snipeCrossHair/snipeCrossHairImage");
        m_crouchPress = transform.parent.Find("crouchButton").GetComponent<CrouchButtonPress>();
        m_firePress = transform.parent.Find("fireButton").GetComponent<FireButtonPress>();
        m_addBulletScript = transform.parent.Find("addBulletButton").GetComponent<AddBulletButtonPress>();

        // The first display uses entry 0, the carbine entry, whether or not it is owned.
        m_TextCurnum = m_BattleWeapons[0].m_CurBullet;
        m_TextMaxNum = m_BattleWeapons[0].m_TotalBullet;

        RefreshWeaponImage();
        UpdateBulletNum();
    }

    /// <summary>
    /// 设置换弹进度
    /// </summary>
    /// <param name="_value"></param>
    public void SetImageProgress(float _value)
    {
        // Guards against calls that arrive before Start has found the Image.
        if (m_ReloadBulletProgress)
        {
            m_ReloadBulletProgress.fillAmount = _value;
        }
    }

    /// <summary>
    /// 刷新武器Image显示
    /// </summary>
    private void RefreshWeaponImage()
    {
        // Puts each owned weapon's icon into the bar Image at its m_pos and counts the owned
        // weapons.
        int _wpCount = 0;
        //遍历所有武器设置到武器栏
        for (int i = 0; i < 3; ++i)
        {
            // Only owned entries (ID > 0) are used as indexes, so the -1 m_pos of an unowned type
            // never reaches m_WeaponPos.
            if (m_BattleWeapons[i].m_weaponID > 0)
            {
                Image _temp = m_WeaponPos[m_BattleWeapons[i].m_pos].GetComponent<Image>();
                _temp.sprite = m_BattleWeapons[i].m_WeaponImage;
                ++_wpCount;
            }

        }

        if (_wpCount <= 1)
        {
            m_isChangeWeapon = false;
        }

    }

    /// <summary>
    /// 设置UI上子弹数量
    /// </summary>
    /// <param name="_curnum">当前弹夹数量</param>
    public void Fire(int _curnum)
    {
        // Unlike SetBulletNum, this changes only the displayed number, not the current weapon's
        // stored m_CurBullet.
        m_TextCurnum = _curnum;

        UpdateBulletNum();
    }

    /// <summary>
    /// 设置UI上子弹数量
    /// </summary>
    /// <param name="_curbullet">当前弹夹数量</param>
    /// <param name="_maxbullet">总数量</param>
    public void SetBulletNum(int _curbullet, int _maxbullet = 0)
    {
        // Both branches update the display the same way. The only difference is whether the
        // current weapon's m_CurBullet is overwritten; ChangeWeaponBySystem reads that value back
        // when the weapon becomes current again.
        if (m_IsLoadSpecialBullet)
        {
            //如果武器是专属武器，则不记录在CD中
            m_TextCurnum = _curbullet;

            // A max of 0, the default, leaves the shown max unchanged.
            if (_maxbullet != 0)
            {
                m_TextMaxNum = _maxbullet;
            }
        }
        else
        {
            if (m_BattleWeapons != null)
            {
                m_BattleWeapons[GetCurWeaponIndex()].m_CurBullet = _curbullet;
            }

            m_TextCurnum = _curbullet;

            if (_maxbullet != 0)
            {
                m_TextMaxNum = _maxbullet;
            }
        }

        UpdateBulletNum();
    }
    /// <summary>
    /// 设置子弹数量UI显示
    /// </summary>
    private void UpdateBulletNum()
    {
        // Recreated if this is called before Start has built it.
        if (m_BulletNum == null)
        {
            m_BulletNum = new StringBuilder();
        }

        // Clears and refills the same builder; for example, 12 and 30 give "12/30".
        m_BulletNum.Remove(0, m_BulletNum.Length);
        m_BulletNum.Append(m_TextCurnum.ToString());
        m_BulletNum.Append("/");
        m_BulletNum.Append(m_TextMaxNum.ToString());
        if (m_tBulletNum)
        {
            m_tBulletNum.text = m_BulletNum.ToString();
        }

        // The fill is cur/max, so 12 of 30 gives 0.4. With a max of 0, float division yields
        // Infinity or NaN instead of throwing.
        SetImageProgress((float)m_TextCurnum / (float)m_TextMaxNum);
    }


    //当前的武器栏位置
    private int GetCurWeaponIndex()
    {
        // Returns the type index of the entry at slot 0. If there is none, or the array is not
        // built yet, it returns 0, the carbine entry.
        if (m_BattleWeapons != null)
        {
            for (int i = 0; i < 3; ++i)
            {
                if (m_BattleWeapons[i].m_pos == 0)
                {
                    return i;
                }
            }
        }

        return 0;
    }

    /// <summary>
    /// 点击切换武器（手动切换）
    /// </summary>
    /// <param name="changeId">武器序号</param>
    public void ClickChangeButton(int changeId)
    {
        // Ignored while either grenade reports GetIsCatchGrenades, while switching is disabled,
        // during the 0.2 second cooldown, or while getAddBulletStatus() is true.
        if (!m_throwGrenades1.GetIsCatchGrenades() && !m_throwGrenades2.GetIsCatchGrenades() && m_isChangeWeapon && m_isChangeWeaponFinish && !m_addBulletScript.getAddBulletStatus())
        {
            // The target is the owned weapon at slot 1, falling back to slot 2. If both searches
            // fail, m_changeType stays -1 and nothing is sent.
            m_changeType = -1;
            for (int i = 0; i < 3; ++i)
            {
                //非当前并且武器存在
                if (m_BattleWeapons[i].m_pos == 1 && m_BattleWeapons[i].m_weaponID != 0)
                {
                    m_changeType = (int)m_BattleWeapons[i].m_weaponType;
                    m_changePos = m_BattleWeapons[i].m_pos;
                    break;
                }
            }

            if (m_changeType == -1)
            {
                for (int i = 0; i < 3; ++i)
                {
                    //非当前并且武器存在
                    if (m_BattleWeapons[i].m_pos == 2 && m_BattleWeapons[i].m_weaponID != 0)
                    {
                        m_changeType = (int)m_BattleWeapons[i].m_weaponType;
                        m_changePos = m_BattleWeapons[i].m_pos;
                        break;
                    }
                }
            }
            if (m_changeType != -1)
            {
                // This only requests the swap; positions in m_BattleWeapons are not touched here.
                vp_GlobalEvent<int>.Send(EventName.SWAPWEAPON, m_changeType);
            }
            
        }
    }
    //自动切武器
    private void ChangeWeaponBySystem()
    {
        // Starts the cooldown. changeWeaponFinish is called by its name through Invoke, so
        // renaming that method stops the cooldown from ever ending.
        m_isChangeWeaponFinish = false;
        Invoke("changeWeaponFinish", 0.2f);
        vp_GlobalEvent<int>.Send("GUIDE_FINISH", 34);
        // Sets the switch flag on the fire button script.
        m_firePress.m_isChangeWP = true;
        int _temp = 0;
        // With two weapons, the entry at m_changePos moves to slot 0 and the current entry takes
        // its old slot; for example, carbine 0 and snipe 1 with m_changePos 1 become snipe 0 and
        // carbine 1. With three, positions rotate: (0,1,2) becomes (2,0,1), which brings the snipe
        // to slot 0 and ignores m_changePos. Any other count leaves the slots unchanged.
        switch (m_WeaponNum)
        {
            case 2:
                _temp = GetCurWeaponIndex(); //拿到当前武器序号
                for (int i = 0; i < 3; ++i)
                {
                    if (m_BattleWeapons[i].m_pos == m_changePos)
                    {
                        m_BattleWeapons[i].m_pos = 0;
                        break;
                    }
                }
                m_BattleWeapons[_temp].m_pos = m_changePos;
                break;
            case 3:
                _temp = m_BattleWeapons[2].m_pos;
                m_BattleWeapons[2].m_pos = m_BattleWeapons[1].m_pos;
                m_BattleWeapons[1].m_pos = m_BattleWeapons[0].m_pos;
                m_BattleWeapons[0].m_pos = _temp;
                break;
        }

        // The display switches to the new current weapon's stored bullets and magazine size.
        m_TextCurnum = m_BattleWeapons[GetCurWeaponIndex()].m_CurBullet;
        m_TextMaxNum = m_BattleWeapons[GetCurWeaponIndex()].m_TotalBullet;
        UpdateBulletNum();
        CrossHailChangeFinish();


    }
    /// <summary>
    /// 改变切入武器的准星
    /// </summary>
    private void CrossHailChangeFinish()
    {
        // Finds the entry at slot 0. If there is none, the loop ends at 3 and the index is clamped
        // to 2.
        int index = 0;
        for (index = 0; index < 3; ++index)
        {
            if (m_BattleWeapons[index].m_pos == 0)
            {
                break;
            }
        }
        if (index > 2)
        {
            index = 2;
        }
        // Crosshairs change only while getCrouchStatus() is false. The snipe shows its own
        // crosshair and sends OPENSNIPEGLASS true; the other two types show the fire crosshair and
        // send false.
        switch (m_BattleWeapons[index].m_weaponType)
        {
            case EN_WeaponTakeType.e_Carbine:
                if (m_crouchPress.getCrouchStatus() == false)
                {
                    m_fireCrossHair.gameObject.SetActive(true);
                    m_snipeCrossHair.gameObject.SetActive(false);
                    vp_GlobalEvent<bool>.Send(EventName.OPENSNIPEGLASS, false);
                }
                break;
            case EN_WeaponTakeType.e_Snipe:
                if (m_crouchPress.getCrouchStatus() == false)
                {
                    m_fireCrossHair.gameObject.SetActive(false);
                    m_snipeCrossHair.gameObject.SetActive(true);
                    vp_GlobalEvent<bool>.Send(EventName.OPENSNIPEGLASS, true);
                }
                break;
            case EN_WeaponTakeType.e_Autocannons:
                if (m_crouchPress.getCrouchStatus() == false)
                {
                    m_fireCrossHair.gameObject.SetActive(true);
                    m_snipeCrossHair.gameObject.SetActive(false);
                    vp_GlobalEvent<bool>.Send(EventName.OPENSNIPEGLASS, false);
                }
                break;

        }
    }
    /// <summary>
    /// For award type 1, moves the carbine into the big container. The container that held the
    /// carbine receives the type that was in the big one, then container 0 is set to carbine; for
    /// example, (snipe, carbine, autocannon) becomes (carbine, snipe, autocannon). m_BattleWeapons
    /// is not changed, so the crosshair refresh still follows the slot positions.
    /// </summary>
    private void GuideAward( int awardType, int _wpnId )
    {
        //主武器
        if ( awardType == 1 )
        {
            EN_WeaponTakeType m_tempWeaponType = GetWeaponTypeByContainer( EN_WeaponContainer.e_CurrentBig );
            m_containWeaponData[ (int)GetContainerTypeByWeaponType( EN_WeaponTakeType.e_Carbine ) ] = m_tempWeaponType;
            m_containWeaponData[ 0 ] = EN_WeaponTakeType.e_Carbine;
            CrossHailChangeFinish();
        }
    }
    private void UIChangeWeapon()
    {
        
        ChangeWeaponBySystem();
        AudioMusicManager.PlayEffectByID("UI_button");
    }
    //切武器刷新ui
    private void WeaponChangeFinish()
    {
        //遍历所有武器设置到武器栏
        for (int i = 0; i < 3; ++i)
        {
            // Same placement as RefreshWeaponImage, without recounting. The current type then goes
            // to the battle UI and the add-bullet script as an int (0 carbine, 1 snipe, 2
            // autocannon).
            if (m_BattleWeapons[i].m_weaponID > 0)
            {

                Image _temp = m_WeaponPos[m_BattleWeapons[i].m_pos].GetComponent<Image>();
                _temp.sprite = m_BattleWeapons[i].m_WeaponImage;
            }
        }

        m_BattleUIManager.SweaponWeapon((int)m_BattleWeapons[GetCurWeaponIndex()].m_weaponType);
        m_addBulletScript.changeWeaponBullet((int)m_BattleWeapons[GetCurWeaponIndex()].m_weaponType);
        m_BattleUIManager.ChangeWeapon();

    }
    //切武器结束
    private void changeWeaponFinish()
    {
        m_isChangeWeaponFinish = true;
    }


    /// <summary>
    /// 获取当前武器的类型
    /// </summary>
    /// <returns></returns>
    public EN_WeaponTakeType GetCurWeaponType()
    {
        return m_BattleWeapons[GetCurWeaponIndex()].m_weaponType;
    }

    /// <summary>
    /// 通过背包中的位置得到武器类型
    /// </summary>
    /// <param name="containerType"></param>
    /// <returns></returns>
    private EN_WeaponTakeType GetWeaponTypeByContainer( EN_WeaponContainer containerType )
    {
        return m_containWeaponData[ (int)containerType ];
    }

    /// <summary>
    /// 通过点击的position计算出背包中包含武器的位置
    /// 正常时候点击 0 ， 1 ，2
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    private EN_WeaponContainer GetContainerTypeByClick( int id )
    {
        // Any id other than 1 or 2, including negatives, maps to the big container.
        EN_WeaponContainer containerType = EN_WeaponContainer.e_CurrentBig;
        switch (id)
        {
            case 1: containerType = EN_WeaponContainer.e_LeftSmall; break;
            case 2: containerType = EN_WeaponContainer.e_RightSmall; break;
        }
        return containerType;
    }

    /// <summary>
    /// 通过武器的类型类判断武器在容器中的位置
    /// </summary>
    /// <param name="weaponType"></param>
    /// <returns></returns>
    private EN_WeaponContainer GetContainerTypeByWeaponType( EN_WeaponTakeType weaponType )
    {
        // Returns the first container that holds the type. A type that is not found also returns
        // e_CurrentBig, the same as a match in container 0.
        for (int i = 0; i <= (int)EN_WeaponContainer.e_RightSmall; i++)
        {
            if (m_containWeaponData[ i ] == weaponType)
            {
                return (EN_WeaponContainer)i;
            }
        }
        return EN_WeaponContainer.e_CurrentBig;
    }


    /// <summary>
    /// 设置狙击镜切换
    /// </summary>
    /// <param name="isOpen"></param>
    private void openSnipeCamera(bool isOpen)
    {
        // Closing only hides the sniper crosshair and leaves the fire crosshair as it is.
        if (isOpen)
        {
            m_fireCrossHair.gameObject.SetActive(false);
            m_snipeCrossHair.gameObject.SetActive(true);
        }
        else
        {
            m_snipeCrossHair.gameObject.SetActive(false);
        }
    }


    /// <summary>
    /// Only colors change. Alpha 0 hides this image along with wp_change_1/2 and weapon_1/2, but
    /// leaves them active; weapon_3 is not touched.
    /// </summary>
    public void SetButtonStatus(bool buttonStatus)
    {
        m_isShowButton = buttonStatus;
        Color showColor;
        if (m_isShowButton)
        {
            showColor = new Color(1, 1, 1, 1);
        }
        else
        {
            showColor = new Color(1, 1, 1, 0);
        }
        GetComponent<Image>().color = showColor;
        transform.parent.Find("wp_change_1").GetComponent<Image>().color = showColor;
        transform.parent.Find("wp_change_2").GetComponent<Image>().color = showColor;
        transform.parent.Find("weapon_1").GetComponent<Image>().color = showColor;
        transform.parent.Find("weapon_2").GetComponent<Image>().color = showColor;
    }
}
