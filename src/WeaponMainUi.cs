/*
 * Drives the weapon detail screen: Awake looks up named scene objects, and updateWeaponUi fills
 * name, type, description, combat power, buttons, price, stars and the 3D gun preview for the
 * weapon chosen by the manager's current type and UI index. Combat power is compared with the
 * weapon equipped in the same slot, at its current level or, in max-compare mode, with both sides
 * at the maximum level. updateWeaponUi runs on enable and on each WEAPONUIREFRESH event, and the
 * back event targeted at this transform calls MainFunc.back. Each enable also schedules a
 * GUIDE_START event with value 38 one second later.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


public class WeaponMainUi : MonoBehaviour {

    Text m_textPrice;
    Text m_textTypeName;
    Text m_textName;
    Text m_textLevel;
    Text m_textDes;
    Text m_textPower;
    Text m_textPowerUp;
    Image m_imgPowerUp;
    Image m_imageWordEquip;
    Image m_imageLock;
    GameObject m_priceBoard;
    Image m_imageWpLevelBar;
    Button m_buttonLevelUp;
    Button m_buttonEquip;
	static TimerUtil.Callback ge;

    GameObject m_gunModel;

    /// <summary>
    /// At least ten entries are needed, since index 9 is read.
    /// </summary>
    public Sprite[] m_sprite; //0:等级最大的图片 1:装备 2:加等级锁住 3:装备锁住 4:等级可升级 5:左边是等级升级图 6:平均 7:左边是满级数据对比 8 右边满级 9右边是等级
    /// <summary>
    /// Holds ImageStar00 to ImageStar05; a highest_star value above 6 would index past this array.
    /// </summary>
    GameObject[] m_star;

    Image m_buttonLeft;
    Image m_buttonRight;

    //是否两边是满级对比
    Image m_buttonMaxCompare;
    Image m_buttonLevelCompare;


    GameObject m_effectBarMax;
    GameObject m_effectButtonMax;

    GameObject _gun;


    // Use this for initialization
    void Awake() {
        // GameObject.Find searches the scene by name and returns only active objects, so each
        // named object must exist and be active when Awake runs, or GetComponent is called on null
        // and throws.
        m_textPrice = GameObject.Find("TextPrice").GetComponent<Text>();
        m_textTypeName = GameObject.Find("TextTypeName").GetComponent<Text>();
        m_textName = GameObject.Find("TextWpName").GetComponent<Text>();
        m_textLevel = GameObject.Find("TextWpLevel").GetComponent<Text>();
        m_textDes = GameObject.Find("TextDes").GetComponent<Text>();
        m_textPower = GameObject.Find("TextPower").GetComponent<Text>();
        m_textPowerUp = GameObject.Find("TextPowerUp").GetComponent<Text>();

        m_imageWordEquip = GameObject.Find("ImageEquipWord").GetComponent<Image>();

        m_imgPowerUp = GameObject.Find("ImagePowerUp").GetComponent<Image>();
        m_imageLock = GameObject.Find("ImageLock").GetComponent<Image>();

        m_buttonLevelUp = GameObject.Find("ButtonLevelUp").GetComponent<Button>();
        m_buttonEquip = GameObject.Find("ButtonEquip").GetComponent<Button>();
        m_buttonRight = GameObject.Find("ButtonWpRight").GetComponent<Image>();
        m_buttonLeft = GameObject.Find("ButtonWpLeft").GetComponent<Image>();

        m_buttonLevelCompare = GameObject.Find("ButtonLevelComp").GetComponent<Image>();
        m_buttonMaxCompare = GameObject.Find("ButtonMaxComp").GetComponent<Image>();

        m_imageWpLevelBar = GameObject.Find("ImageWpLevelExp").GetComponent<Image>();

        m_effectBarMax = GameObject.Find("ef_barMax");
        m_effectButtonMax = GameObject.Find("ef_buttonMax");
        // Hidden only after lookup because Find cannot reach them once inactive; later code
        // toggles them through the stored references.
        m_effectBarMax.SetActive(false);
        m_effectButtonMax.SetActive(false);

        m_priceBoard = GameObject.Find("ImagePriceBoard");
        m_gunModel = GameObject.Find("gun");

        m_star = new GameObject[6];
        for (int i = 0; i < 6; i++) {
            // Names are built as "ImageStar0" plus i, e.g. ImageStar03 for i = 3.
            m_star[i] = GameObject.Find("ImageStar0" + i);
            m_star[i].SetActive(false);
        }
        // Loads and instantiates the M4A1 model, then destroys the instance at once; _gun is
        // reassigned on every refresh.
        _gun = Instantiate(Resources.Load("items/wpn_model_M4A1")) as GameObject;
        Destroy(_gun);
    }

    void OnEnable() {
        vp_TargetEvent.Register(transform, EventName.MAINMENUBACK, backFromWeapon);
        vp_GlobalEvent.Register(EventName.WEAPONUIREFRESH, updateWeaponUi);

        // Refreshes immediately so the screen is filled before any event arrives.
        updateWeaponUi();
		 
		// Scheduled again on every enable; nothing here cancels it when the screen is disabled.
		TimerUtil.In(1f,()=>{
			vp_GlobalEvent<int>.Send("GUIDE_START",38);
		});
    }
    void OnDisable() {
        vp_GlobalEvent.Unregister(EventName.WEAPONUIREFRESH, updateWeaponUi);
        vp_TargetEvent.Unregister(transform, EventName.MAINMENUBACK, backFromWeapon);
    }

    void initWeaponUi() {
        
    }

    //整个武器界面的更新函数
    void updateWeaponUi() {

        //默认啥东西都显示
        m_imageWordEquip.enabled = false;
        // Each refresh first restores the default state, so elements hidden for a previous weapon
        // (equipped, locked, max level) do not carry over.
        m_imgPowerUp.enabled = true;
        m_textPowerUp.enabled = true;
        m_buttonLevelUp.enabled = true;
        m_buttonEquip.enabled = true;

        m_priceBoard.SetActive(true);
        m_effectBarMax.SetActive(false);
        m_effectButtonMax.SetActive(false);
        for (int i = 0; i < 6; i++) {
            m_star[i].SetActive(false);
        }


        // Builds the config id from type and UI index, e.g. type 1 and UI weapon 2 give 1000 + 200
        // + 3 = 1203.
        int wpnId = 1000 + (WeaponDataManager.instance.m_currentWeaponType + 1) * 100 + WeaponDataManager.instance.m_currentUiWeapon + 1;

        string wpnModel = wpnConfig.Instance().getById(wpnId.ToString(), "wpn_model");
		
        // Instantiates the configured model from Resources/items only to copy its mesh and
        // material onto the fixed preview object, then destroys the temporary instance; the model
        // needs a MeshFilter and a Renderer.
        _gun = Instantiate(Resources.Load("items/"+ wpnModel)) as GameObject;
        m_gunModel.GetComponent<MeshFilter>().mesh = _gun.GetComponent<MeshFilter>().mesh;
        m_gunModel.GetComponent<Renderer>().material = _gun.GetComponent<Renderer>().material;
        Destroy(_gun);
		
        m_textName.text = wpnConfig.Instance().getById(wpnId.ToString(), "wpn_name");
        m_textTypeName.text = wpnConfig.Instance().getById(wpnId.ToString(), "type_name");
        // The level is fixed at 1, so the level bar, model id, price and the max-level check below
        // all use level 1.
        int wpnLevel = 1;
        m_textLevel.text = "Lv." + wpnLevel;
        m_imageWpLevelBar.fillAmount = (float)wpnLevel / WeaponDataManager.WEAPONMAXLEVEL;
        m_textDes.text = wpnConfig.Instance().getById(wpnId.ToString(), "wpn_introduce");
        int wpnModelId = wpnId * 1000 + wpnLevel;
        // Combat power is the base wpn_combat plus wpn_combat_add from the upgrade row of the
        // packed model id, e.g. weapon 1203 at level 1 reads row 1203001.
        int wpnCombat = wpnConfig.Instance().getIntById(wpnId.ToString(), "wpn_combat") + wpn_up.Instance().getIntById(wpnModelId.ToString(), "wpn_combat_add");

        // Max-compare mode reads the max-level row and uses compare sprites 6 and 7 instead of 5
        // and 8.
        if (WeaponDataManager.instance.m_compareModel == WeaponDataManager.WEAPONCOMPAREMAX)
        {
            int wpnModelMaxId = wpnId * 1000 + WeaponDataManager.WEAPONMAXLEVEL;
            wpnCombat = wpnConfig.Instance().getIntById(wpnId.ToString(), "wpn_combat") + wpn_up.Instance().getIntById(wpnModelMaxId.ToString(), "wpn_combat_add");
            m_buttonLevelCompare.sprite = m_sprite[6];
            m_buttonMaxCompare.sprite = m_sprite[7];
        }
        else{
            m_buttonLevelCompare.sprite = m_sprite[5];
            m_buttonMaxCompare.sprite = m_sprite[8];
        }
        m_textPower.text = wpnCombat.ToString();

        //更新下面对比的战力
        int wpnId1 = PlayerDataManager.GetInstance().GetFirstWeaponIDs();
        if (WeaponDataManager.instance.m_currentWeaponType == 1)
        {
            wpnId1 = PlayerDataManager.GetInstance().GetSecondWeaponIDs();
        }
        else if (WeaponDataManager.instance.m_currentWeaponType == 2)
        {
            wpnId1 = PlayerDataManager.GetInstance().GetThirdWeaponIDs();
        }

        //正在佩戴的武器等级
        int level = wpnId1 % 1000;
        // Splits a packed id such as 1203015 into level 15 and weapon 1203; an empty slot id of 0
        // gives weapon 0 and level 0.
        wpnId1 /= 1000;


        if (WeaponDataManager.instance.m_compareModel == WeaponDataManager.WEAPONCOMPAREMAX)
        {
            // In max mode the equipped weapon is also read at WEAPONMAXLEVEL, so both sides use
            // the same level.
            level = WeaponDataManager.WEAPONMAXLEVEL;
        }
        int wpnId1Combat = wpnConfig.Instance().getIntById(wpnId1.ToString(), "wpn_combat");

        //正在使用的武器根据等级计算战力差
        int wpnId1CombatUp = wpnId1Combat + wpn_up.Instance().getIntById((wpnId1 * 1000 + level).ToString(), "wpn_combat_add");
        

        // Only the magnitude is shown; the arrow below gives the direction, down when the equipped
        // weapon is stronger and up on a tie.
        m_textPowerUp.text = Mathf.Abs(wpnCombat - wpnId1CombatUp).ToString();

        //改变图片
        Sprite spriteBase = m_imgPowerUp.sprite;
        if (wpnId1CombatUp - wpnCombat > 0)
        {
            Texture2D tex = Resources.Load("down") as Texture2D;
            m_imgPowerUp.sprite = Sprite.Create(tex, spriteBase.textureRect, new Vector2(0.5f, 0.5f));
        }
        else
        {
            Texture2D tex = Resources.Load("up") as Texture2D;
            m_imgPowerUp.sprite = Sprite.Create(tex, spriteBase.textureRect, new Vector2(0.5f, 0.5f));
        }

        //恰好对应的就是现在所正佩戴的武器
        if (PlayerDataManager.GetInstance().IsEquipedWeapon(wpnModelId))
        {
            m_imgPowerUp.enabled = false;
            m_textPowerUp.enabled = false;
        }
        else {
            // For types 1 and 2, an empty slot (id 0 or less) leaves nothing equipped to compare
            // against, so the comparison is hidden.
            if (WeaponDataManager.instance.m_currentWeaponType == 1)
            {
                if (PlayerDataManager.GetInstance().GetSecondWeaponIDs() <= 0)
                {
                    m_imgPowerUp.enabled = false;
                    m_textPowerUp.enabled = false;
                }
            }
            else if (WeaponDataManager.instance.m_currentWeaponType == 2)
            {
                if (PlayerDataManager.GetInstance().GetThirdWeaponIDs() <= 0)
                {
                    m_imgPowerUp.enabled = false;
                    m_textPowerUp.enabled = false;
                }
            }
        }


        //更新按钮图片和价格
        int price = 0;
        // Locked weapons get the locked button sprites and no price board, and price stays 0.
        if (WeaponDataManager.instance.weaponIsLocked())
        {
            m_imageLock.enabled = true;
            m_imageWordEquip.enabled = false;
            m_buttonLevelUp.image.sprite = m_sprite[2];
            m_buttonEquip.image.sprite = m_sprite[3];
            m_priceBoard.SetActive(false);
        }
        else
        {
            
            // Price comes from the upgrade row of the current model id and is clamped to 0 when
            // the table gives a negative value.
            price = wpn_up.Instance().getIntById(wpnModelId.ToString(), "wpn_money");
            if (price < 0) { price = 0; }
            m_imageLock.enabled = false;
            //是否装备
            if (PlayerDataManager.GetInstance().IsEquipedWeapon(wpnModelId))
            {
                // The equip button is disabled for the equipped model and shows sprite 1; any
                // other model shows sprite 9.
                m_buttonEquip.enabled = false;
                m_buttonEquip.image.sprite = m_sprite[1];
                m_imageWordEquip.enabled = false;
            }
            else
            {
                m_buttonEquip.image.sprite = m_sprite[9];
            }

            m_buttonLevelUp.image.sprite = m_sprite[4];
        }

        // At the level cap the price board is hidden and the max sprite and effects are shown,
        // overriding the locked or unlocked level-up sprite set above.
        if (wpnLevel == WeaponDataManager.WEAPONMAXLEVEL)
        {
            m_textLevel.text = "Lv.Max";
            m_priceBoard.SetActive(false);
            m_buttonLevelUp.image.sprite = m_sprite[0];
            m_effectBarMax.SetActive(true);
            m_effectButtonMax.SetActive(true);
        }
		// Resizes the level-up button so whichever sprite was set above is drawn at its own size.
		m_buttonLevelUp.GetComponent<Image>().SetNativeSize();
        m_textPrice.text = price.ToString();
        // The price turns red when gold is below it; a locked weapon compares against a price of
        // 0.
        if (PlayerDataManager.GetInstance().GoldMoney < price)
        {
            m_textPrice.color = new Color(255, 0, 0, 255);
        }
        else
        {
            m_textPrice.color = new Color(0, 0, 0, 255);
        }

        ///查看星星数
        int hightStar = wpnConfig.Instance().getIntById(wpnId.ToString(), "highest_star");
        // Shows the first highest_star stars; the rest stay hidden from the reset at the top.
        for (int tmp = 0; tmp < hightStar; tmp++)
        {
            m_star[tmp].SetActive(true);
        }

        // The left and right arrows dim to 0.3 alpha at the ends of the list, index 0 and
        // WEAPONNUM - 1.
        if (WeaponDataManager.instance.m_currentUiWeapon == 0)
        {
            m_buttonLeft.color = new Color(255, 255, 255, 0.3f);
        }
        else
        {
            m_buttonLeft.color = new Color(255, 255, 255, 1f);
        }

        if (WeaponDataManager.instance.m_currentUiWeapon == WeaponDataManager.WEAPONNUM - 1)
        {
            m_buttonRight.color = new Color(255, 255, 255, 0.3f);
        }
        else
        {
            m_buttonRight.color = new Color(255, 255, 255, 1f);
        }
    }

    void addWeaponId(int id)
    {
        // Passes the id straight to the manager's unlock call.
        WeaponDataManager.instance.weaponUnLock(id);
    }

    void backFromWeapon() {
        MainFunc.back();
    }
}
