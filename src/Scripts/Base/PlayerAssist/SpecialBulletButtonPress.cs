/*
 * Controls the special-bullet button. It tracks the rounds in the loaded magazine, the spare clips
 * held as inventory items and whether special ammo is selected, and it exchanges global events
 * with the weapon code. A click toggles special ammo or requests a reload, and buys clips when
 * none are left. Shoot counts down the magazine and either schedules a reload or falls back to
 * common bullets. Reloads finish in ReloadBulletSucess, which UIADDBULLET times; it refills the
 * magazine and spends one clip item.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.EventSystems;
using DG.Tweening;

/// <summary>
/// 特殊子弹按钮
/// </summary>
public class SpecialBulletButtonPress : BaseButton
{
    #region MemberVariables
    public PlayerData m_PlayerData;
    public bool m_IsUseSpecialBullet = false;

    // 按钮上面
    private Text m_tBulletClipNum;                       // 子弹夹数量  曳光弹/穿甲弹/爆裂弹/高爆弹;
    private Image m_ibuttonBackImage;
	private Image m_iSelectImage;
    private Button m_BulletButton;

    // 数据
    private ObscuredInt m_CurBulletnum;                         // 当前子弹数量
    /// <summary>
    /// InitData sets this from the weapon's magazine size. GameCount turns a magazine at this count
    /// back into a clip.
    /// </summary>
    public ObscuredInt m_MaxBulletnum;                         // 每个弹夹么有多少子弹
    private ObscuredInt m_BulletClipnum;                        // 子弹夹数量

    private ObscuredFloat reloadSpeed;                          // 枪的换弹速度

    /// <summary>
    /// Whether special ammo is selected. It drives the selection effect and the RELOADSPECIALCLIP
    /// event.
    /// </summary>
    private bool m_IsLoadSpecialBullet = false;                 // 是否装入的是特殊子弹
    /// <summary>
    /// When a reload completes, true means a clip is spent to refill the magazine. False means the
    /// reload only switches ammo.
    /// </summary>
    private bool m_IsReload = false;										// 是否正在换弹; 
    /// <summary>
    /// Shoot sets this when the magazine empties, and ReloadBulletSucess clears it. While it is
    /// set, Shoot does nothing.
    /// </summary>
    private bool m_IsReloading = false;									// 是否正在换弹; 
    

    /// <summary>
    /// A shared scratch buffer. UpdateBulletNum and UpdateBulletClipNum each clear it first, and
    /// only the clip count is written to the label.
    /// </summary>
    private StringBuilder m_BulletNum = null;
    private BattleUIManager  m_BattleUIManager;
	//添加子弹
	private GameObject m_addBulletEffect;
	private Image m_addBulletProgress;
	private Text m_addBulletText;
	private ObscuredFloat m_updateTime;
	/// <summary>
	/// True while a timed reload is pending. Clicks are ignored until it finishes.
	/// </summary>
	private bool m_isAddBullet = false;
	/// <summary>
	/// Remembered magazine count per ammo type, indexed by m_curBulletType, so switching types
	/// keeps each type's count. There are three slots, so only types 0 to 2 fit.
	/// </summary>
	private int[] m_curBulletArr = new int[3];
	private ChangeWeapon.EN_WeaponTakeType  m_curBulletType ;
    //特殊弹夹特效
    private GameObject m_SpecialEffect;
    //花费气泡
    private Text m_CostText;
    private Vector3 m_costTextOrgPos;

	public ObscuredInt CurBulletnum{
		get{return m_CurBulletnum;}
		set{m_CurBulletnum = value;}
	}
	#endregion

	private void Awake()
	{
		base.Awake ();
		vp_GlobalEvent<int>.Register(EventName.UIADDBULLET , UIAddBullet);
        vp_GlobalEvent.Register(EventName.BUYSPECIALBULLET, BuyBulletSucess);
        vp_GlobalEvent.Register(EventName.UPDATESPECIALBULLET, UpdateDataAUI);
        vp_GlobalEvent.Register(EventName.UNUSESPECIALBULLET, UnUseSpecialBulletCip);
    }

    void OnDestroy()
    {
        vp_GlobalEvent<int>.Unregister(EventName.UIADDBULLET, UIAddBullet);
        vp_GlobalEvent.Unregister(EventName.BUYSPECIALBULLET, BuyBulletSucess);
        vp_GlobalEvent.Unregister(EventName.UNUSESPECIALBULLET, UnUseSpecialBulletCip);
        vp_GlobalEvent.Unregister(EventName.UPDATESPECIALBULLET, UpdateDataAUI);

    }

    private bool m_IsEnable = true;
    public override void SetIsEnable( bool _isEnabled )
    {
        // The call is ignored, colours included, until InitUI has found the Button.
        if (m_BulletButton != null)
        {
            m_BulletButton.interactable = _isEnabled;
        }
        else
        {
            return;
        }

		if (_isEnabled)
        {
            m_tBulletClipNum.color = m_ColorEnable;
            m_ibuttonBackImage.color = m_ColorEnable;
        }
		else
        {
            m_tBulletClipNum.color = m_ColorDisable;
            m_ibuttonBackImage.color = m_ColorDisable;

        }
    }

    public override void SetIsVisiable( bool _IsVisiable )
    {
        // Falls back to a scene search when InitUI did not find the effect.
        if(m_SpecialEffect == null && GameObject.Find("ef_teshudanjia_jihuo")!= null)
        {
            m_SpecialEffect = GameObject.Find("ef_teshudanjia_jihuo");
        }
        //解决特殊子弹特效从编辑器挂为激活的遗留问题
        if (m_SpecialEffect)
        {
            m_SpecialEffect.SetActive(false);
        }

        // Clicks check this flag, so a hidden button also ignores presses.
        m_IsEnable = _IsVisiable;
        base.SetIsVisiable( _IsVisiable );

        if(_IsVisiable)
        {
            SetIsEnable( _IsVisiable );
        }
        else
        {
            if(m_tBulletClipNum)
            {
                m_tBulletClipNum.color = m_ColorDisVisiable;
            }

            if(m_ibuttonBackImage)
            {
                m_ibuttonBackImage.color = m_ColorDisVisiable;
            }
        }

    }

    #region PublicFunction

    // Use this for initialization
    void Start ()
    {
        // Created here because UpdateUI below writes into it.
        m_BulletNum = new StringBuilder();
        m_PlayerData = vp_GlobalEventReturn<PlayerData>.Send(EventName.GETPLAYERDATA);
        m_IsLoadSpecialBullet = false;
        // Needs m_PlayerData from the line above. InitUI must then run before SetIsEnable and
        // UpdateUI, which use the components it finds.
        InitData();
        InitUI();
        SetIsEnable(true);
        UpdateUI();  
        BattleUIManager.Instance.HideEventMask(false, BattleUIManager.HideMaskType.E_commom);
        // When interface 1 is locked the button is hidden. The reload-special lock is copied into
        // LevelLockManager's own flag.
        if (LevelLockManager.Instance().GetInterfaceIsLock(1))
            SetIsVisiable(false);
        else
            SetIsVisiable(true);

        if (LevelLockManager.Instance().GetInterfaceIsLock(LevelLockManager.btnId_ReloadSpecialBullet))
            LevelLockManager.Instance().setReloadSpecialBullet(false);
        else
            LevelLockManager.Instance().setReloadSpecialBullet(true);
    }

    /// <summary>
    /// 使用完子弹夹子换弹的时候刷新UI
    /// </summary>
    void UpdateDataAUI()
    {
        reloadSpeed = m_PlayerData.WeaponData.Weapon_reload_speed;
        m_BulletClipnum = ItemManager.instance.getItemNumById((int)m_PlayerData.WeaponData.BulletItem.item_ID);
        // Inventory counts below zero are treated as no clips.
        if (m_BulletClipnum < 0)
        {
            m_BulletClipnum = 0;
        }
        m_isAddBullet = false;
        UpdateUI();
    }

    void BuyBulletSucess()
    {
        //添加道具
        GameDefine.ObjectInfo info = new GameDefine.ObjectInfo();
        info.objectType = GameDefine.EN_ObjectType.ObjectItem;
        // One purchase adds item_number clips, and the clip count is then reread from inventory.
        info.objectNum = m_PlayerData.WeaponData.BulletItem.item_number;
        info.objectId = (int)m_PlayerData.WeaponData.BulletItem.item_ID;
        AddObjectManager.Instance.AddObjectByObjectInfo(info);

        // InitData also resets the magazine to the stored count for the current type and clears
        // m_isAddBullet.
        InitData();
        m_BulletClipnum = ItemManager.instance.getItemNumById((int)m_PlayerData.WeaponData.BulletItem.item_ID);
        UpdateUI();

        //花费气泡
        if (m_CostText != null)
        {
            // Reset to the stored start position so each cost bubble starts from the same spot. It
            // then fades out while moving up over 1.5 seconds.
            m_CostText.transform.position = m_costTextOrgPos;
            m_CostText.color = Color.green;
            m_CostText.text = "-" + m_PlayerData.WeaponData.BulletItem.item_price.ToString();
            m_CostText.gameObject.SetActive(true);
            m_CostText.DOFade(0, 1.5f);
            m_CostText.transform.DOLocalMoveY(m_CostText.transform.position.y + 100f, 1.5f);
        }
    }

	/// <summary>
	/// Sweaps the bullet.
	/// </summary>
	/// <param name="_type">0普通弹夹  1.曳光弹  2.爆裂弹</param>
	public void SweapBullet(int _type)
	{
		// Saves the current count under the old type before loading the new one. For example, type
		// 0 with 5 rounds left switching to type 1, whose slot holds 3, stores 5 in slot 0 and
		// shows 3.
		m_curBulletArr [(int)m_curBulletType] = m_CurBulletnum;
		// InitData refreshes weapon values, and the next line replaces the magazine count it sets.
		InitData ();
		m_CurBulletnum = m_curBulletArr [_type];
		m_curBulletType = (ChangeWeapon.EN_WeaponTakeType)_type;
		UpdateUI();
		m_BattleUIManager.CommonBulletClick ();
	}
	private void InitUI()
	{
        m_ibuttonBackImage = GetComponent<Image>();
        m_BulletButton = GetComponent<Button>();
        m_iSelectImage = transform.Find("SelectImage").GetComponent<Image>();
		m_iSelectImage.color = m_ColorDisVisiable;

        // 子弹数
        m_tBulletClipNum = transform.Find("bulletClipNum").GetComponent<Text>();
        // These objects are looked up by name, so they must exist in the scene when Start runs.
        m_BattleUIManager = GameObject.Find("joyStickControl").GetComponent<BattleUIManager>();

        //特殊弹夹特效
        m_SpecialEffect = GameObject.Find("ef_teshudanjia_jihuo");
        //改变子弹数量 计时器
        GameObject addBulletEffect = GameObject.Find("addBulletEffect");
		m_addBulletEffect = addBulletEffect.transform.Find("addBulletEffectImage").gameObject;
		m_addBulletProgress = m_addBulletEffect.transform.Find("addbullet_progress").gameObject.GetComponent<Image>();
		m_addBulletText = m_addBulletEffect.transform.Find("addbullet_text").gameObject.GetComponent<Text>();

        m_CostText = GameObject.Find("CostText").GetComponent<Text>();
        if(m_CostText)
        {
            m_CostText.gameObject.SetActive(false);
            m_costTextOrgPos = m_CostText.transform.position;
        }
	}

	private void InitData()
	{
        reloadSpeed = m_PlayerData.WeaponData.Weapon_reload_speed;
        // 每个弹夹子数量
        m_MaxBulletnum = (ObscuredInt)(float)(m_PlayerData.WeaponData.Weapon_magazine_size);
		m_CurBulletnum = m_curBulletArr[(int)m_curBulletType];
        // 子弹夹数；
        m_BulletClipnum = ItemManager.instance.getItemNumById((int)m_PlayerData.WeaponData.BulletItem.item_ID);
        if (m_BulletClipnum < 0)
        {
            m_BulletClipnum = 0;
        }
		m_isAddBullet = false;
    }

    /// <summary>
    /// 断线重连没有使用特殊子弹的时候需要回退特殊弹选择状态
    /// </summary>
    public void UnUseSpecialBulletCip()
    {
        m_IsLoadSpecialBullet = false;
        UpdateSelectState();
        // The switch to common bullets is made only while a ReloadSpecialBullet object exists in
        // the scene.
        if (GameObject.Find("ReloadSpecialBullet") != null)
        {
            m_BattleUIManager.CommonBulletClick();
        }

    }
    #endregion

    #region DetectTouch

    /// <summary>
    /// 换弹
    /// </summary>
    public override void OnPointerClick(PointerEventData eventData)
	{
        if (!gameObject.activeInHierarchy)
            return;
        // Ignored while the button is hidden or a timed reload is pending.
        if (!m_IsEnable)
        {
            return;
        }
		if (m_isAddBullet) {
			return;
		}
        vp_GlobalEvent<int>.Send("GUIDE_FINISH", 53);
        // When special ammo is already selected, a click only reloads, and only when the magazine
        // is not full and a clip is left. The selection itself stays on.
        if (m_IsLoadSpecialBullet)                  // 正在使用特殊子弹，需要恢复普通子弹
        {
            if (m_CurBulletnum < m_MaxBulletnum && m_BulletClipnum > 0)
            {
                m_IsReload = true;
                vp_GlobalEvent<int>.Send(EventName.RELOADCLIP, 1);
                SetIsEnable(false);
            }
        }
        else if(m_CurBulletnum > 0 || m_BulletClipnum > 0)
        {
            m_IsReload = false;
            if(m_CurBulletnum <= 0 && m_BulletClipnum > 0)
            {
                m_IsReload = true;
            }
            m_IsLoadSpecialBullet = !m_IsLoadSpecialBullet;
            vp_GlobalEvent<bool>.Send(EventName.RELOADSPECIALCLIP, m_IsLoadSpecialBullet);
            vp_GlobalEvent<int>.Send(EventName.RELOADCLIP, 1);
            SetIsEnable(false);
        }
        UpdateSelectState();
        // With no rounds and no clips, a buy popup opens if the player setting asks for it;
        // otherwise the clip is bought straight away.
        if (m_CurBulletnum <= 0  && m_BulletClipnum <= 0)
        {
            //购买穿甲弹
            if (PlayerDataManager.GetInstance().IsPopBuyUI)
            {
                PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_BuybulletBoard, true);
            }
            else
            {
                BuyBullet();
            }
        }
    }
    /// <summary>
    /// 购买穿甲弹
    /// </summary>
    void BuyBullet()
    {
        // The price is passed as a negative money change, and clips are added only if MoneyChange
        // reports success.
        if (PlayerDataManager.GetInstance().MoneyChange((ObscuredInt)(-(float)m_PlayerData.WeaponData.BulletItem.item_price)))
        BuyBulletSucess();
    }
    /// <summary>
    /// 更新选择的弹夹
    /// </summary>
    public void SelectBullet(bool _select)
    {
        m_IsLoadSpecialBullet = _select;
        vp_GlobalEvent<bool>.Send(EventName.RELOADSPECIALCLIP, m_IsLoadSpecialBullet);
        UpdateSelectState();
    }
    /// <summary>
    /// 获取特殊弹夹选择状态
    /// </summary>
    /// <returns> true-穿甲弹 false-普通</returns>
    public bool GetIsLoadSpecialBullet()
    {
        return m_IsLoadSpecialBullet;
    }
    /// <summary>
    /// Shoot this instance.
    /// </summary>
    public void Shoot(float _deley = 0.75f)
    {
        // Reads the weapon data's own special flag, so shots fired with common ammo leave this
        // count alone.
        if (!m_PlayerData.WeaponData.m_IsLoadSpecialBullet || m_IsReloading)
        {
            return;
        }
        if (m_CurBulletnum > 0)
        {
            m_CurBulletnum--;
        }
        // An empty magazine starts a reload after _deley seconds. With clips left the reload will
        // spend one; with none, the button switches back to common bullets and drops the special
        // selection.
        if (m_CurBulletnum <= 0)                            // 换弹
        {
            m_IsReloading = true;
            if(m_BulletClipnum > 0)
            {
                m_IsReload = true;
                Invoke("ReloadBulletDelay", _deley);
                SetIsEnable(false);
            }
            else
            {
                m_BattleUIManager.CommonBulletClick();
                m_IsReload = false;
                Invoke("ReloadBulletDelay", _deley);
                SetIsEnable(false);
                m_ibuttonBackImage.color = m_ColorDisable;
                m_BulletClipnum = 0;
                m_IsLoadSpecialBullet = false;
                vp_GlobalEvent<bool>.Send(EventName.RELOADSPECIALCLIP, m_IsLoadSpecialBullet);
                UpdateSelectState();
            }
        }
        UpdateUI(); 
        
    }
    /// <summary>
    /// Reloads the bullet delay.
    /// </summary>
    void ReloadBulletDelay()
    {
        // Sends the same RELOADCLIP request, with 1, that the click handler sends.
        vp_GlobalEvent<int>.Send(EventName.RELOADCLIP, 1);
    }
    /// <summary>
    /// Updates the UI.
    /// </summary>
    private void UpdateUI()
    {
        UpdateBulletNum();
        UpdateBulletClipNum();
        UpdateSelectState();
    }

    /// <summary>
    /// Only the selected state is reported to BattleUIManager here. The switch back to common
    /// bullets is made by Shoot, SweapBullet and UnUseSpecialBulletCip.
    /// </summary>
    private void UpdateSelectState()
    {
        if (m_IsLoadSpecialBullet)
        {
            m_BattleUIManager.SpecialBulletClick();
        }
        //选中显示特效
        if(m_SpecialEffect)
            m_SpecialEffect.SetActive(m_IsLoadSpecialBullet);
    }

    void UpdateBulletNum()
    {
        m_BulletNum.Remove(0, m_BulletNum.Length);
        m_BulletNum.Append(m_CurBulletnum.ToString());
        m_BulletNum.Append("/");
        m_BulletNum.Append(m_MaxBulletnum.ToString());
        //突击步枪 无特殊子弹  
        if (m_CurBulletnum <= 0 &&  m_BulletClipnum <= 0)
        {
            SetIsEnable(false);
        }
        else
            SetIsEnable(true);
    }

    private void UpdateBulletClipNum()
    {
        m_BulletNum.Remove(0, m_BulletNum.Length);
        m_BulletNum.Append(m_BulletClipnum.ToString());
        m_tBulletClipNum.text = m_BulletNum.ToString();
        if (m_BulletClipnum < 0)
        {
            m_tBulletClipNum.color = m_ColorDisable;
        }
    }

	/// <summary>
	/// Uis the add bullet.
	/// </summary>
	/// <param name="_type">0 获取子弹    1.置换子弹</param>
	private void UIAddBullet(int _type)
	{
		// Type 1 schedules ReloadBulletSucess after the weapon's reload time. Type 0 does nothing
		// here.
		if (_type == 1) {
			Invoke ("ReloadBulletSucess", (float)reloadSpeed);
			m_isAddBullet = true;
		}
	}

	/// <summary>
	/// 置换成功
	/// </summary>
	void ReloadBulletSucess()
	{
        m_IsReloading = false;
		m_addBulletEffect.SetActive (false);
		m_isAddBullet = false;
		m_updateTime = 0f;
		// Only a reload that spends a clip refills the magazine. The count is set to full, the
		// clip count drops by one but not below zero, and one item is removed from inventory.
		if (m_IsReload)
        {
            m_CurBulletnum = m_MaxBulletnum;
            m_BulletClipnum -- ;

            if (m_BulletClipnum <= 0)
            {
                m_BulletClipnum = 0;
            }

            //减少特殊子弹
            GameDefine.ObjectInfo info = new GameDefine.ObjectInfo();
            info.objectType = GameDefine.EN_ObjectType.ObjectItem;
            info.objectNum = -1;
            info.objectId = (int)m_PlayerData.WeaponData.BulletItem.item_ID;
            AddObjectManager.Instance.AddObjectByObjectInfo(info);
        }
        // 换弹	
        UpdateUI();
        // Tells BattleUIManager to change weapon once the counts are redrawn.
        m_BattleUIManager.ChangeWeapon();

	}
	private void addBulletProgressAction()
	{
		m_updateTime += Time.deltaTime;
		// Progress is elapsed time over reload time, clamped to 0..1 by Lerp. A reload time of 2
		// with 0.5 s elapsed gives a fill of 0.25 and the label "1.5".
		float newProgress = Mathf.Lerp(0f, 1f, m_updateTime / reloadSpeed);
		m_addBulletProgress.fillAmount = newProgress;
		m_addBulletText.text = ((float)reloadSpeed - m_updateTime).ToString("f1");
	}
	/// <summary>
	/// Games the count.
	/// </summary>
	public void GameCount()
	{
		// A full magazine is returned to stock: the clip count grows by one and the magazine
		// empties, so 30 of 30 becomes 0 with one more clip. The inventory item is added back only
		// when player data is present.
		if (m_CurBulletnum == m_MaxBulletnum) {
			m_BulletClipnum++;
			m_CurBulletnum = 0;

			//加特殊子弹
			GameDefine.ObjectInfo info = new GameDefine.ObjectInfo();
			info.objectType = GameDefine.EN_ObjectType.ObjectItem;
			info.objectNum = 1;
		    if(m_PlayerData!=null)
		    {
		        info.objectId = (int) m_PlayerData.WeaponData.BulletItem.item_ID;
		        AddObjectManager.Instance.AddObjectByObjectInfo(info);
		    }
		}


	}
	private void SaveDate()
	{
	}
    #endregion
}
