/*
 * Drives the weapon detail panel. It reads the selected weapon type and slot from
 * WeaponDataManager, builds a weapon ID from them, and fills the names, stars, introduction,
 * combat power, diamond price and a 3D gun model from the wpnConfig, wpn_parts and BuyManager
 * tables. SetUiData is the one refresh path: it runs on enable, on the WEAPONUIREFRESH and
 * PLAYERDATACHANGE events, and when returning from the upgrade panel. The button and toggle
 * handlers pass work on to WeaponDataManager, BuyManager or the upgrade panel. The listeners and
 * event registrations added in OnEnable are removed in OnDisable, so enabling the panel again does
 * not add them twice.
 */
using UnityEngine;
using UnityEngine.UI;

public class WeaponCanvasUI : MonoBehaviour
{
    Text m_typeName;             //武器类型,狙击枪，法枪..之类的指示
    Text m_weaponName;           //武器名称，UzI.. AK-74之类的
    /// <summary>
    /// Filled by GetComponentsInChildren, which includes the "start" transform itself at index 0,
    /// so the star objects begin at index 1.
    /// </summary>
    Transform[] m_startArray;       //武器星数数组
    Text m_weaponLevel;          //武器等级，Lv.?
    Text m_introduceWeapon;      //武器介绍
    Text m_power;                //武器战力
    Toggle m_curToggle;            //当前武器升级
    Toggle m_maxToggle;            //最大武器升级
    GameObject m_gun;            //显示的枪械模型
    GameObject m_gunModel;       //枪的放置点  
    Button m_dressWeapon;        //装备打造按钮，"打造"
    Image m_dressedWeapon;       //已装备武器的图片，显示"已装备"
    Button m_upgradeWeapon;      //武器升级按钮 "升级"
    GameObject m_redTipGo;        //武器升级提示
    Image m_maxlevelWeapon;      //已到最高等级提示"满级"
    Button m_buyWeapon;          //武器破碎直接购买武器 "购买"
    Image m_nohaveWeapon;        //提示武器已破碎"未解锁"
    GameObject m_weaponUpgradeGo;//武器升级UI布局
    GameObject m_weaponInfoGo;   //武器信息UI
    Image m_lockImage;           //未解锁图标
    AudioSource m_audio;
    GameObject m_itemGetGo;      //物品获取途径
    GameObject m_payGo;//累充
    GameObject m_signGo;
    GameObject m_wujinGo;
    GameObject m_xinbinGo;
    Text m_needDiamondText;
    int m_weaponID = 0;           //当前显示武器的ID,方便属性获和获取
    /// <summary>
    /// Cached by SetUiData, so BuyWeapon buys whichever weapon was shown most recently.
    /// </summary>
    BuyManager.KindsInfo m_info;     //要购买武器相关信息
    /// <summary>
    /// Every lookup is by hierarchy path. If a child is renamed or moved in the prefab, the
    /// matching Find returns null and the chained GetComponent or gameObject call throws.
    /// </summary>
    void Awake()
    {
        m_audio = GetComponent<AudioSource>();
        m_typeName = transform.Find("weaponInfoPanel/name/typeNameText").GetComponent<Text>();
        m_weaponName = transform.Find("weaponInfoPanel/name/weaponNameText").GetComponent<Text>();
        m_startArray = transform.Find("weaponInfoPanel/start").GetComponentsInChildren<Transform>();
        m_weaponLevel = transform.Find("weaponInfoPanel/level/weaponlevelText").GetComponent<Text>();
        m_introduceWeapon = transform.Find("weaponInfoPanel/introduce/weaponText").GetComponent<Text>();
        m_power = transform.Find("weaponInfoPanel/info/fireText").GetComponent<Text>();
        // Found scene-wide by name rather than under this transform; it is shown and hidden with
        // this panel and with the item-source popup.
        m_gunModel = GameObject.Find("gun");
        m_curToggle = transform.Find("weaponInfoPanel/vs/curToggle").GetComponent<Toggle>();
        m_maxToggle = transform.Find("weaponInfoPanel/vs/maxToggle").GetComponent<Toggle>();

        m_dressWeapon = transform.Find("weaponInfoPanel/dress/dressButton").GetComponent<Button>();
        m_dressedWeapon = transform.Find("weaponInfoPanel/dress/dressedImage").GetComponent<Image>();
        m_upgradeWeapon = transform.Find("weaponInfoPanel/upgrade/upgradeButton").GetComponent<Button>();
        m_redTipGo = transform.Find("weaponInfoPanel/upgrade/upgradeButton/redTip").gameObject;
        m_maxlevelWeapon = transform.Find("weaponInfoPanel/upgrade/maxlevelImage").GetComponent<Image>();
        m_buyWeapon = transform.Find("weaponInfoPanel/nohave/buyButton").GetComponent<Button>();
        m_nohaveWeapon = transform.Find("weaponInfoPanel/nohave/nohaveImage").GetComponent<Image>();
        m_weaponUpgradeGo = transform.Find("weaponUpgradePanel").gameObject;
        m_weaponInfoGo = transform.Find("weaponInfoPanel").gameObject;
        m_itemGetGo = transform.Find("ItemGetUi").gameObject;
        m_itemGetGo.SetActive(false);
        m_payGo = transform.Find("weaponInfoPanel/special/pay").gameObject;
        m_signGo = transform.Find("weaponInfoPanel/special/sign").gameObject;
        m_wujinGo = transform.Find("weaponInfoPanel/special/wujin").gameObject;
        m_xinbinGo = transform.Find("weaponInfoPanel/special/xinbin").gameObject;
        m_needDiamondText = transform.Find("weaponInfoPanel/nohave/buyButton/diamond/numText").GetComponent<Text>();
    }
    /// <summary>
    /// Resets to the info view with the model visible. SetUiData runs before the toggle listeners
    /// are added, so the isOn values it sets the first time do not trigger CompareLeve or
    /// CompareMax.
    /// </summary>
    void OnEnable()
    {
        m_audio.clip = null;
        m_gunModel.SetActive(true);
        m_itemGetGo.SetActive(false);
        m_weaponUpgradeGo.SetActive(false);
        m_weaponInfoGo.SetActive(true);
        SetUiData();
        vp_TargetEvent.Register(this.transform, EventName.MAINMENUBACK, backFromWeapon);
        vp_GlobalEvent.Register(EventName.WEAPONUIREFRESH, this.SetUiData);
        vp_GlobalEvent<int>.Register(EventName.ITEMSOURCEOFGETOPEN1, this.ShowItemSourceOfGet);
        vp_GlobalEvent.Register(EventName.PLAYERDATACHANGE, this.OnDataChange);

        m_curToggle.onValueChanged.AddListener(CompareLeve);
        m_maxToggle.onValueChanged.AddListener(CompareMax);
        m_dressWeapon.onClick.AddListener(DressWeapon);
        m_upgradeWeapon.onClick.AddListener(UpgradeWeapon);
        m_buyWeapon.onClick.AddListener(BuyWeapon);

        // Starts guide step 38 one second after the panel opens.
        TimerUtil.In(1, () =>
        {
            vp_GlobalEvent<int>.Send("GUIDE_START", 38);
        });

        // When GlobalData.m_exitToWeapon is set, the upgrade panel opens directly instead of the
        // info view, and guide step 36 is finished, as if the upgrade button had been pressed.
        if (GlobalData.m_exitToWeapon)
        {
            vp_GlobalEvent<int>.Send("GUIDE_FINISH", 36);
            m_weaponUpgradeGo.SetActive(true);
            m_weaponInfoGo.SetActive(false);
        }
    }
    /// <summary>
    /// RemoveAllListeners clears every runtime listener on these controls, not only the ones added
    /// in OnEnable.
    /// </summary>
    void OnDisable()
    {
        vp_GlobalEvent.Unregister(EventName.WEAPONUIREFRESH, this.SetUiData);
        vp_GlobalEvent<int>.Unregister(EventName.ITEMSOURCEOFGETOPEN1, this.ShowItemSourceOfGet);
        vp_TargetEvent.Unregister(this.transform, EventName.MAINMENUBACK, backFromWeapon);
        vp_GlobalEvent.Unregister(EventName.PLAYERDATACHANGE, this.OnDataChange);

        m_curToggle.onValueChanged.RemoveAllListeners();
        m_maxToggle.onValueChanged.RemoveAllListeners();
        m_dressWeapon.onClick.RemoveAllListeners();
        m_upgradeWeapon.onClick.RemoveAllListeners();
        m_buyWeapon.onClick.RemoveAllListeners();
        m_audio.clip = null;
        PlayerDataManager.GetInstance().initWeapenData();
    }

    void OnDataChange()
    {
        SetUiData();
    }

    /// <summary>
    /// 显示物品获取途径界面
    /// </summary>
    /// <param name="id">物品id</param>
    private void ShowItemSourceOfGet(int id)
    {
        m_itemGetGo.SetActive(true);
        m_gunModel.SetActive(false);
        ItemGet scp = m_itemGetGo.GetComponent<ItemGet>();
        scp.setData(id);
        //关闭按钮监听
        Button closeBtn = scp.transform.Find("Panel/Button").GetComponent<Button>();
        // This listener clears all of the button's runtime listeners when it runs. One opening
        // adds one listener, and it is gone after the first click; opening the popup again before
        // closing adds a second one.
        closeBtn.onClick.AddListener(() =>
        {
            m_gunModel.SetActive(true);
            closeBtn.onClick.RemoveAllListeners();
        });
    }

    /// <summary>
    /// 从武器升级界面返回武器信息
    /// </summary>
    void backFromWeapon()
    {
        if (m_weaponUpgradeGo.activeSelf)
        {
            m_weaponUpgradeGo.SetActive(false);
            m_weaponInfoGo.SetActive(true);
            SetUiData();
        }
        else
        {
            MainFunc.back();
        }
    }

    /// <summary>
    /// 其他功能调用变更UI界面数据
    /// </summary>
    void SetUiData()
    {
        m_dressWeapon.gameObject.SetActive(false);
        m_dressedWeapon.gameObject.SetActive(false);
        m_upgradeWeapon.gameObject.SetActive(false);
        m_maxlevelWeapon.gameObject.SetActive(false);
        m_buyWeapon.gameObject.SetActive(false);
        m_nohaveWeapon.gameObject.SetActive(false);

        m_signGo.SetActive(false);
        m_payGo.SetActive(false);
        m_wujinGo.SetActive(false);
        m_xinbinGo.SetActive(false);

        for (int i = 0; i < m_startArray.Length; i++)
        {
            m_startArray[i].gameObject.SetActive(false);
        }

        // The ID combines type and slot. Type 0 with slot 1 gives 1000 + 1*100 + 2 = 1102; type 2
        // with slot 0 gives 1301. The special-case IDs further down follow this scheme.
        m_weaponID = 1000 + (WeaponDataManager.instance.m_currentWeaponType + 1) * 100 + WeaponDataManager.instance.m_currentUiWeapon + 1;
        int shopId = wpnConfig.Instance().getIntById(m_weaponID.ToString(), "wpn_shop_ID");
        m_info = BuyManager.GetInstance().GetKindsById((BuyManager.EN_KindType)shopId);
        float diamondCount = m_info.goodPrice;
        // Example: a goodPrice of 100 with a discount factor of 0.8 shows 80. The float is printed
        // as it is, so a fractional result shows its decimals.
        if (VipManage.GetInstance().GetIsBuyVip())
            diamondCount *= VipManage.GetInstance().GetDiamondDiscount();
        m_needDiamondText.text = diamondCount.ToString();

        ShowRedState();
        //获取枪械model根据ID
        string strModel = wpnConfig.Instance().getById(m_weaponID.ToString(), "wpn_model");      //获取枪械外观数据文件model
        // The previous model is destroyed before the next one is loaded from Resources/items, so
        // only one gun sits under the placement point.
        Destroy(m_gun);
        m_gun = Instantiate(Resources.Load("items/" + strModel)) as GameObject;
        m_gun.transform.SetParent(m_gunModel.transform);
        // The local transform is reset so the model sits at the anchor's origin with the anchor's
        // orientation and scale.
        m_gun.transform.localPosition = Vector3.zero;
        m_gun.transform.localEulerAngles = Vector3.zero;
        m_gun.transform.localScale = Vector3.one;
        m_gun.gameObject.layer = Layers.Enemy;

        m_typeName.text = wpnConfig.Instance().getById(m_weaponID.ToString(), "wpn_name");      //获取枪械名称
        m_weaponName.text = wpnConfig.Instance().getById(m_weaponID.ToString(), "type_name");      //获取枪械名称
        int level = 1;                                                                                                          //获取枪械等级
        int starNum = wpnConfig.Instance().getIntById(m_weaponID.ToString(), "highest_star");         //获取枪械星数
        // Index 0 is the star container itself, so a starNum of 3 activates indices 0 to 3: the
        // container and three stars.
        for (int i = 0; i <= starNum; i++)                                                                                       //显示星数
        {
            m_startArray[i].gameObject.SetActive(true);
        }

        m_introduceWeapon.text = wpnConfig.Instance().getById(m_weaponID.ToString(), "wpn_introduce");      //获取枪械介绍
        // Example: ID 1102 with level 1 gives 1102001. IsEquipedWeapon is checked against this
        // combined value further down.
        int combatID = m_weaponID * 1000 + level;
        // The base combat comes from the weapon row. Each of the WEAPONPARTALLNUM parts adds its
        // wpn_combat_add, using the part's max-level ID in max mode and the player's current part
        // ID otherwise.
        int combatnum = wpnConfig.Instance().getIntById(m_weaponID.ToString(), "wpn_combat");
        //获取枪械战力
        if (WeaponDataManager.instance.m_compareModel == WeaponDataManager.WEAPONCOMPAREMAX)    //显示满级装备战力
        {
            for (int i = 0; i < WeaponDataManager.WEAPONPARTALLNUM; i++)
            {
                int id = WeaponDataManager.instance.GetPartMaxLevel(i + 1);
                combatnum += wpn_parts.Instance().getIntById(id.ToString(), "wpn_combat_add");
            }
            // Setting isOn fires onValueChanged only when the value actually changes, so a refresh
            // in the same mode does not call CompareLeve or CompareMax again.
            m_curToggle.isOn = false;
            m_maxToggle.isOn = true;
        }
        else     //显示当前等级装备战力
        {
            for (int i = 0; i < WeaponDataManager.WEAPONPARTALLNUM; i++)
            {
                int id = WeaponDataManager.instance.GetPartTrueID(i + 1);
                combatnum += wpn_parts.Instance().getIntById(id.ToString(), "wpn_combat_add");
            }
            m_curToggle.isOn = true;
            m_maxToggle.isOn = false;
        }

        m_power.text = combatnum.ToString();                //设置战力
        //武器升级
        int myWeaponId = PlayerDataManager.GetInstance().GetFirstWeaponIDs();
        if (WeaponDataManager.instance.m_currentWeaponType == 1)
            myWeaponId = PlayerDataManager.GetInstance().GetSecondWeaponIDs();
        else if (WeaponDataManager.instance.m_currentWeaponType == 2)
            myWeaponId = PlayerDataManager.GetInstance().GetThirdWeaponIDs();
        int myLevel = myWeaponId / 1000;
        if (level == WeaponDataManager.WEAPONMAXLEVEL)                              //当前武器满级
        {
            m_weaponLevel.text = string.Format("Lv.Max", level);                //显示等级
            m_maxlevelWeapon.gameObject.SetActive(true);                        //显示满级
            m_upgradeWeapon.gameObject.SetActive(false);                        //隐藏升级
        }
        else                    //武器未满级
        {
            m_maxlevelWeapon.gameObject.SetActive(false);                       //隐藏满级
            m_upgradeWeapon.gameObject.SetActive(true);                         //显示升级
        }

        // A locked weapon shows the locked badge and the buy button instead of the upgrade button.
        // The dress and dressed controls stay hidden from the reset at the top.
        if (WeaponDataManager.instance.weaponIsLocked())       //武器碎片不足未获得或未开放
        {
            m_nohaveWeapon.gameObject.SetActive(true);                          //显示未解锁
            m_buyWeapon.gameObject.SetActive(true);                             //显示购买
            m_upgradeWeapon.gameObject.SetActive(false);                        //不显示升级

            //限时武器不可购买
            if (m_weaponID == 1301)
            {
                m_signGo.SetActive(true);
                m_payGo.SetActive(false);
                m_wujinGo.SetActive(false);
                m_xinbinGo.SetActive(false);
                m_buyWeapon.gameObject.SetActive(false);
            }
            else if (m_weaponID == 1102)
            {
                m_signGo.SetActive(false);
                m_wujinGo.SetActive(false);
                m_xinbinGo.SetActive(false);
                m_payGo.SetActive(true);
                m_buyWeapon.gameObject.SetActive(false);
            }
            else if (m_weaponID == 1106 || m_weaponID == 1306)
            {
                m_signGo.SetActive(false);
                m_wujinGo.SetActive(true);
                m_xinbinGo.SetActive(false);
                m_payGo.SetActive(false);
                m_buyWeapon.gameObject.SetActive(false);
            }
            else if (m_weaponID == 1105)
            {
                m_signGo.SetActive(false);
                m_wujinGo.SetActive(false);
                m_xinbinGo.SetActive(true);
                m_payGo.SetActive(false);
                m_buyWeapon.gameObject.SetActive(false);
            }

        }
        else
        {
            // For an unlocked weapon, the "equipped" image is shown if the combined ID from
            // combatID is equipped; otherwise the dress button is shown.
            if (PlayerDataManager.GetInstance().IsEquipedWeapon(combatID))                //该武器已装备
            {
                m_dressWeapon.gameObject.SetActive(false);                      //隐藏锻造
                m_dressedWeapon.gameObject.SetActive(true);                     //显示已装备
            }
            else                                                                //非装备武器
            {
                m_dressWeapon.gameObject.SetActive(true);                       //显示打造
                m_dressedWeapon.gameObject.SetActive(false);                    //隐藏已装备
            }
        }
    }

    /// <summary>
    /// 切换对比当前已升级等级武器战力
    /// </summary>
    /// <param name="isOn">是否切换</param>
    void CompareLeve(bool isOn)
    {
        if (isOn)
        {
            WeaponDataManager.instance.weaponChangeCompareMode(WeaponDataManager.WEAPONCOMPARELEVEL);
            AudioMusicManager.PlayEffectByID("UI_button", m_audio, 0, false);
        }

    }
    /// <summary>
    /// 切换对比完全升级后武器战力
    /// </summary>
    /// <param name="isOn"></param>
    void CompareMax(bool isOn)
    {
        if (isOn)
        {
            WeaponDataManager.instance.weaponChangeCompareMode(WeaponDataManager.WEAPONCOMPAREMAX);
            AudioMusicManager.PlayEffectByID("UI_button", m_audio, 0, false);
        }
    }
    /// <summary>
    /// 点击购买武器按钮
    /// </summary>
    void BuyWeapon()
    {
        AudioMusicManager.PlayEffectByID("UI_button", m_audio, 0, false);

        BuyManager.GetInstance().GoodBuy(m_info.kindId);
    }

    /// <summary>
    /// 点击装备武器按钮
    /// </summary>
    void DressWeapon()
    {
        AudioMusicManager.PlayEffectByID("UI_button", m_audio, 0, false);
        WeaponDataManager.instance.weponEquip();
    }
    /// <summary>
    /// 点击武器升级按钮
    /// </summary>
    void UpgradeWeapon()
    {
        vp_GlobalEvent<int>.Send("GUIDE_FINISH", 36);
        AudioMusicManager.PlayEffectByID("UI_button", m_audio, 0, false);
        m_weaponUpgradeGo.SetActive(true);
        m_weaponInfoGo.SetActive(false);
    }

    /// <summary>
    /// 显示此枪械是否有可升级或购买
    /// </summary>
    void ShowRedState()
    {
        if (WeaponDataManager.instance.IsWeaponUp(m_weaponID)) m_redTipGo.SetActive(true);
        else m_redTipGo.SetActive(false);
    }

    /// <summary>
    /// 查看枪械，取消限定时间获得
    /// </summary>
    void LookWeapon()
    {
        if (WeaponDataManager.instance.m_curUiWeapon.m_obtainState == 1)
        {
            WeaponDataManager.instance.m_curUiWeapon.m_obtainState = 2;
            WeaponDataManager.instance.saveWeaponData();
        }
    }

}
