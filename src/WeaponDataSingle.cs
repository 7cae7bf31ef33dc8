/*
 * Fills one stat row of the weapon panel: m_dataId picks a config column, the selected weapon's
 * current and maximum values fill two bars and a text, and the weapon equipped in the same slot is
 * compared to show an up/down arrow and the gap. updateUi runs when the component is enabled, and
 * again on each WEAPONUIREFRESH global event while it stays enabled. The handler is registered in
 * OnEnable and removed in both OnDisable and OnDestroy. Awake must run first because updateUi uses
 * the child components it looks up.
 */
using UnityEngine;
using UnityEngine.UI;


public class WeaponDataSingle : MonoBehaviour {

    //0:攻击
    //1:格挡值
    //2:暴击
    //3:射速
    //4:弹夹
    //5:换弹速度
    //6:精准度
    //7:后坐力
    private Image m_barUp;
    private Image m_bar;
    private Text m_textBase;
    private Text m_textUp;
    private Image m_imgCompare;


    /// <summary>
    /// Indexes both m_useField and m_fieldArray, so it must lie in 0..7; nothing here assigns it,
    /// so each row gets its index from outside.
    /// </summary>
    public int m_dataId;
    /// <summary>
    /// Level cap used to build the max-level model id and to empty the preview bar.
    /// </summary>
    static int MAXLEVEL = 40;

    //加成配置表中的数据发生了变化，替换掉原来的脚本接口
    public static string[] m_useField = { "fire_power", "penetrate", "crit", "fire_rate", "magazine_size",
                                            "reload_speed", "accuracy","recoil" };
    /// <summary>
    /// Maps a row index to the EN_WEAPONPART value passed to the part-attribute getters, e.g. row 2
    /// (crit) passes 3 and row 4 (magazine_size) passes 2; row 0 never reads it because attack has
    /// its own getters.
    /// </summary>
    int[] m_fieldArray = { 0, 1, 3, 6, 2, 7, 5, 4 };

    // Use this for initialization
    void Awake() {
        m_bar = transform.Find("barPower").GetComponent<Image>();
        m_barUp = transform.Find("barPowerUp").GetComponent<Image>();

        m_textBase = transform.Find("Text").GetComponent<Text>();
        m_textUp = transform.Find("TextSpeedUp").GetComponent<Text>();

        m_imgCompare = transform.Find("ImageUpOrDown").GetComponent<Image>();
        m_imgCompare.gameObject.SetActive(true);
    }
    private void OnEnable()
    {

        updateUi();
        // Refreshing before registering fills the row at once, then the event keeps it current.
        vp_GlobalEvent.Register(EventName.WEAPONUIREFRESH, updateUi);
    }
    private void OnDisable()
    {
        vp_GlobalEvent.Unregister(EventName.WEAPONUIREFRESH, updateUi);
    }

    void updateUi()
    {
        m_imgCompare.enabled = true;
        m_textUp.enabled = true;

        int wpnId = WeaponDataManager.instance.getWeaponId();
        // Model ids pack weapon id and level as id*1000+level, e.g. weapon 1203 at level 5 gives
        // 1203005; the same packing is decoded below with /1000 and %1000.
        int wpnModelId = wpnId * 1000 + WeaponDataManager.instance.getCurrentWeaponLevel();
        int wpnModelMaxId = wpnId * 1000 + MAXLEVEL;
        float baseData = wpnConfig.Instance().getFloatById(wpnId.ToString(), m_useField[m_dataId]);
        /// 获取数据
        /// 使用武器数值算法获得数据
        float curData = baseData + wpn_up.Instance().getFloatById(wpnModelId.ToString(), m_useField[m_dataId] + "_add");
        // nextData stays the upgrade-table value for level+1, while curData and endData from the
        // table are overwritten right below by the manager's getters.
        float nextData = baseData + wpn_up.Instance().getFloatById((wpnModelId + 1).ToString(), m_useField[m_dataId] + "_add");
        float endData = baseData + wpn_up.Instance().getFloatById(wpnModelMaxId.ToString(), m_useField[m_dataId] + "_add");
        if (m_dataId == 0) {
            curData = baseData + WeaponDataManager.instance.GetWeaponCurAttack(wpnId, WeaponDataManager.instance.m_currentDataIndex);
            endData = baseData + WeaponDataManager.instance.GetWeaponMaxAttack(wpnId);
        }
        else {
            curData = baseData + WeaponDataManager.instance.GetPartCurAttachAttr(wpnId, WeaponDataManager.instance.m_currentDataIndex, (WeaponDataManager.EN_WEAPONPART)(m_fieldArray[m_dataId]));
            endData = baseData + WeaponDataManager.instance.GetPartMaxAttachAttr(wpnId, (WeaponDataManager.EN_WEAPONPART)m_fieldArray[m_dataId]);
        }

        // Values with a fraction print with two decimals, whole values print bare, e.g. 12.5 gives
        // "12.50" and 30 gives "30".
        if (curData.ToString().Contains("."))
            m_textBase.text = curData.ToString("F2");
        else
            m_textBase.text = curData.ToString();

        ///获取对应武器的属性
        ///如果是最大级，用最大级进行对比

        int wpnId1 = -1;
        int wpnModelId1 = PlayerDataManager.GetInstance().GetFirstWeaponIDs();
        // Decodes the equipped weapon's index, e.g. 1203015 / 1000 = 1203, % 10 = 3, minus 1 = 2;
        // types 1 and 2 then add one or two times WEAPONNUM.
        wpnId1 = wpnModelId1 / 1000 % 10 - 1;
        if (WeaponDataManager.instance.m_currentWeaponType == 1)
        {
            wpnModelId1 = PlayerDataManager.GetInstance().GetSecondWeaponIDs();
            wpnId1 = wpnModelId1 / 1000 % 10 - 1;
            wpnId1 += WeaponDataManager.WEAPONNUM;
        }
        else if (WeaponDataManager.instance.m_currentWeaponType == 2)
        {
            wpnModelId1 = PlayerDataManager.GetInstance().GetThirdWeaponIDs();
            wpnId1 = wpnModelId1 / 1000 % 10 - 1;
            wpnId1 += WeaponDataManager.WEAPONNUM * 2;
        }
        // Splits the packed equipped id into level and weapon, e.g. 1203015 gives level 15 and
        // weapon 1203.
        int level = wpnModelId1 % 1000;
        wpnModelId1 /= 1000;


        // Bars show progress toward the max-level value; if endData is 0 the float division gives
        // infinity or NaN.
        m_bar.fillAmount = curData / (endData);
        m_barUp.fillAmount = nextData / (endData);

        // At the cap there is no next level to preview, so the upgrade bar is emptied.
        if (WeaponDataManager.instance.getCurrentWeaponLevel() == MAXLEVEL)
        {
            m_barUp.fillAmount = 0;
        }

        ///获取对应武器的属性
        baseData = wpnConfig.Instance().getFloatById(wpnModelId1.ToString(), m_useField[m_dataId]);
        float curData1 = baseData + wpn_up.Instance().getFloatById((wpnModelId1 * 1000 + level).ToString(), m_useField[m_dataId] + "_add");
        // In max-compare mode both sides are compared at their maximum: the shown text and bar
        // become the selected weapon's max, and the equipped weapon is read at its max too.
        if (WeaponDataManager.instance.m_compareModel == WeaponDataManager.WEAPONCOMPAREMAX)
        {
            ///修改打勾的对比数值
            if (curData.ToString().Contains("."))
                m_textBase.text = endData.ToString("F2");
            else
                m_textBase.text = endData.ToString();

            // Replaced after the text is set so the gap below is computed from the max value.
            curData = endData;
            m_bar.fillAmount = 1;


            if (m_dataId == 0) {
                curData1 = baseData + WeaponDataManager.instance.GetWeaponMaxAttack(wpnModelId1);
            } else {
                curData1 = baseData + WeaponDataManager.instance.GetPartMaxAttachAttr(wpnModelId1, (WeaponDataManager.EN_WEAPONPART)m_fieldArray[m_dataId]);
            }
        }
        else {
            // Otherwise the equipped weapon is read in its current state, using the index decoded
            // above.
            if (m_dataId == 0) {
                curData1 = baseData + WeaponDataManager.instance.GetWeaponCurAttack(wpnModelId1, wpnId1);
            } else {
                curData1 = baseData + WeaponDataManager.instance.GetPartCurAttachAttr(wpnModelId1, wpnId1, (WeaponDataManager.EN_WEAPONPART)m_fieldArray[m_dataId]);
            }
        }


        // The gap is unsigned; only the arrow chosen next shows its direction.
        float wpnGapAttack = Mathf.Abs(curData - curData1);
        if (wpnGapAttack.ToString().Contains("."))
            m_textUp.text = wpnGapAttack.ToString("F2");
        else
            m_textUp.text = wpnGapAttack.ToString();


        ///改变图片
        Sprite spriteBase = m_imgCompare.sprite;
        // Down appears when the equipped weapon's value is higher; equal values show up.
        if (curData1 - curData > 0)
        {
            Texture2D tex = Resources.Load("down") as Texture2D;
            // The new sprite reuses the old sprite's texture rectangle with a centred pivot, so
            // the loaded texture must cover that rectangle.
            m_imgCompare.sprite = Sprite.Create(tex, spriteBase.textureRect, new Vector2(0.5f, 0.5f));
        }
        else
        {
            Texture2D tex = Resources.Load("up") as Texture2D;
            m_imgCompare.sprite = Sprite.Create(tex, spriteBase.textureRect, new Vector2(0.5f, 0.5f));
        }

        // The comparison is hidden when the selected model is the equipped one, or when slot 1 or
        // 2 holds no weapon (id 0 or less).
        if (PlayerDataManager.GetInstance().IsEquipedWeapon(wpnModelId))
        {
            m_imgCompare.enabled = false;
            m_textUp.enabled = false;
        }
        else {
            if (WeaponDataManager.instance.m_currentWeaponType == 1)
            {
                if(PlayerDataManager.GetInstance().GetSecondWeaponIDs() <= 0)
                {
                    m_imgCompare.enabled = false;
                    m_textUp.enabled = false;
                }
            }else if(WeaponDataManager.instance.m_currentWeaponType == 2)
            {
                if (PlayerDataManager.GetInstance().GetThirdWeaponIDs() <= 0)
                {
                    m_imgCompare.enabled = false;
                    m_textUp.enabled = false;
                }
            }
        }
        // Rows 1 and 2 are fractions shown as percentages, e.g. 0.125 becomes "12.5%"; this
        // overrides any text set above, including the max-mode text.
        if (m_dataId == 1|| m_dataId == 2)
        {
            curData *= 100;
            wpnGapAttack *= 100;
            m_textBase.text = curData.ToString("F1") + "%";
            m_textUp.text = wpnGapAttack.ToString("F1") + "%";
        }
    }
    void OnDestroy() {
        // Unregisters again so a destroyed object leaves no handler behind.
        vp_GlobalEvent.Unregister(EventName.WEAPONUIREFRESH, updateUi);
    }
}
