/*
 * Drives the equipment upgrade screen for five equipment slots. Awake looks up every UI element by
 * path, builds one EquipUIData per slot (ids 201 to 205), and sets each slot's level from the
 * player's saved equipment ids. SetData then redraws all panels from the selected slot's data.
 * Selecting a slot, upgrading it with gold and materials, with diamonds, or to max level, and
 * paying for a max-all purchase each change the slot data first and then call SetData and
 * SetCanLevelUpTag to redraw. Global events keep the gold colour and red dots current while the
 * screen exists, and the handlers registered in Awake are removed in OnDestroy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class EquipManager : MonoBehaviour {
    /// <summary>
    /// Set in Awake, so other scripts can reach the screen only after it has woken at least once.
    /// </summary>
    public static EquipManager Instance = null;
    private Transform m_equipSelectImg;
    /// <summary>
    /// Slot icons in slot order, 0 to 4. Upgrade effects are reparented onto these, and the
    /// selection frame copies their local positions.
    /// </summary>
    private Transform[] m_equipNormalImg;

    /// <summary>
    /// Red-dot markers per slot, shown by SetCanLevelUpTag when that slot can be upgraded and is
    /// not at max.
    /// </summary>
    private GameObject[] m_canLevelUp;


    private const int m_normalLength = 5;
    private const int m_equipLength = 5;
    private const int m_equipTextLength = 5;

    /// <summary>
    /// One entry per slot, indexed by m_selectIndex. The same index picks sprites, marks, frames
    /// and line effects, so every per-slot array must keep this slot order.
    /// </summary>
    private EquipUIData[] m_equipDatas;

    private Text m_equipName;

    /// <summary>
    /// Index of the shown slot, 0 to 4. Every redraw and upgrade goes through GetSeleteData with
    /// it.
    /// </summary>
    private int m_selectIndex;

    private Text m_hpText;
    private Text m_nextHpText;

    /// <summary>
    /// Four progress bars in the order level, hp, defense, other, matching how SetData fills them.
    /// </summary>
    private Image[] m_scheduleImg;

    private Image m_equipBigImg;
    private Text m_needGold;

    private Text m_powerOldText;
    private Text m_powerNewText;
    private Text m_levelOldText;
    private Text m_levelNewText;
    private Text m_defOldText;
    private Text m_defNewText;

    private Text m_otherText;
    private Text m_otherOldText;
    private Text m_otherNewText;

    private GameObject m_LevelUpeffect;
    private GameObject m_LevelUpeffectSmall;

    /// <summary>
    /// Arrow order is power, level, hp, other, defense. All are shown or hidden together, so the
    /// order only matters for per-arrow changes.
    /// </summary>
    private GameObject[] m_arrows;

    private Button m_LevelUp;
    private Button m_diamondUpgradeBtn;
    private Text m_diamondText;
    private Text m_LevelUpText;

    /// <summary>
    /// Delay in seconds handed to the level-up sound, set to 0.25 in Awake.
    /// </summary>
    protected float m_levelUpDelay;

    [SerializeField]
    private Sprite[] m_sprite;

    [SerializeField]
    private GameObject m_effect;

    [SerializeField]
    private GameObject m_effectSmall;

    private Transform[] m_markSmallImg;

    private Transform m_markLightSelectImg;

    private GameObject[] m_lineEffects;

    /// <summary>
    /// Line effect currently shown. SelectEquip hides it before switching, so at most one stays
    /// active.
    /// </summary>
    private GameObject m_curLineEffect;

    private GameObject[] m_frameEffect;

    /// <summary>
    /// Frame effect currently shown, swapped the same way as m_curLineEffect.
    /// </summary>
    private GameObject m_curFrameEffect;

    private GameObject m_itemGetGo;

    private GameObject m_maxGo;

    private Button m_onceButton;
    private Button m_allButton;

    //材料升级部分
    private GameObject m_noMaters;//没有需要材料的时候的图片

    private GameObject m_needMaters;//需要材料的根节点

    private Image m_curIcon;//当前升级部位
    private Text m_curEquipLevel;//当前升级部位等级

    private GridLayoutGroup m_horizontallGrid;

    [SerializeField]
    private GameObject m_materItemPrefab;//材料item

    private List<EquipMaterItem> m_materItems = new List<EquipMaterItem>();//材料item集合

    private void Awake() {
        // Events are registered before anything else, so OnDestroy must unregister the same four
        // handlers or callbacks would reach a destroyed object.
        RegisterAll();
        Instance = this;
        m_selectIndex = 0;


        m_equipSelectImg = transform.Find("equipBg/equipSingleSelect");
        m_equipNormalImg = new Transform[m_normalLength];

        m_canLevelUp = new GameObject[m_normalLength];
        for (int i = 0; i < m_normalLength; i++) {
            m_equipNormalImg[i] = transform.Find("equipBg/equipSingleNormal_" + i);
            m_canLevelUp[i] = transform.Find("equipBg/canLevelUp_" + i).gameObject;
        }

        // Indexed by slot, 0 to 4. SelectEquip moves m_markLightSelectImg onto the entry for the
        // chosen slot.
        m_markSmallImg = new Transform[5];

        m_markSmallImg[0] = transform.Find("equipBg/Mark/eyeMarkSmall");
        m_markSmallImg[1] = transform.Find("equipBg/Mark/armorMarkSmall");
        m_markSmallImg[2] = transform.Find("equipBg/Mark/bduMarkSmall");
        m_markSmallImg[3] = transform.Find("equipBg/Mark/shoeMarkSmall");
        m_markSmallImg[4] = transform.Find("equipBg/Mark/gloveMarkSmall");

        m_markLightSelectImg = transform.Find("equipBg/Mark/marklightSelect");

        m_lineEffects = new GameObject[5];

        m_lineEffects[0] = transform.Find("equipBg/Mark/uief_tuowei_zuo1").gameObject;
        m_lineEffects[1] = transform.Find("equipBg/Mark/uief_tuowei_zuo2").gameObject;
        m_lineEffects[2] = transform.Find("equipBg/Mark/uief_tuowei_you1").gameObject;
        m_lineEffects[3] = transform.Find("equipBg/Mark/uief_tuowei_zuo3").gameObject;
        m_lineEffects[4] = transform.Find("equipBg/Mark/uief_tuowei_you2").gameObject;
        // All line effects start hidden. SelectEquip turns on only the one for the selected slot.
        for (int i = 0; i < m_lineEffects.Length; i++) {
            m_lineEffects[i].SetActive(false);
        }

        m_frameEffect = new GameObject[5];

        m_frameEffect[0] = transform.Find("equipBg/frame/eyeFrame").gameObject;
        m_frameEffect[1] = transform.Find("equipBg/frame/armorFrame").gameObject;
        m_frameEffect[2] = transform.Find("equipBg/frame/budFrame").gameObject;
        m_frameEffect[3] = transform.Find("equipBg/frame/shoeFrame").gameObject;
        m_frameEffect[4] = transform.Find("equipBg/frame/gloveFrame").gameObject;

        for (int i = 0; i < m_frameEffect.Length; i++) {
            m_frameEffect[i].SetActive(false);
        }
        // m_equipTextLength is 5, so this holds 4 bars. The power row has no progress bar.
        m_scheduleImg = new Image[m_equipTextLength - 1];

        m_scheduleImg[0] = transform.Find("equipBg/levelText/progress").gameObject.GetComponent<Image>();
        m_scheduleImg[1] = transform.Find("equipBg/hpText/progress").gameObject.GetComponent<Image>();
        m_scheduleImg[2] = transform.Find("equipBg/defText/progress").gameObject.GetComponent<Image>();
        m_scheduleImg[3] = transform.Find("equipBg/otherText/progress").gameObject.GetComponent<Image>();

        m_arrows = new GameObject[5];

        m_arrows[0] = transform.Find("equipBg/powerText/arrows").gameObject;
        m_arrows[1] = transform.Find("equipBg/levelText/arrows").gameObject;
        m_arrows[2] = transform.Find("equipBg/hpText/arrows").gameObject;
        m_arrows[3] = transform.Find("equipBg/otherText/arrows").gameObject;
        m_arrows[4] = transform.Find("equipBg/defText/arrows").gameObject;

        m_LevelUp = transform.Find("equipBg/buttonGrid/upgradeButton").gameObject.GetComponent<Button>();
        m_diamondUpgradeBtn = transform.Find("equipBg/buttonGrid/diamondUpgrade").GetComponent<Button>();
        m_diamondText = transform.Find("equipBg/buttonGrid/diamondUpgrade/numText").GetComponent<Text>();

        m_equipName = transform.Find("equipBg/equipName").gameObject.GetComponent<Text>();

        m_hpText = transform.Find("equipBg/hpText/hpOldText").gameObject.GetComponent<Text>();
        m_nextHpText = transform.Find("equipBg/hpText/hpNewText").gameObject.GetComponent<Text>();

        m_equipBigImg = transform.Find("equipBg/equip_big").gameObject.GetComponent<Image>();
        m_needGold = transform.Find("equipBg/buttonGrid/upgradeButton/gold/costGoldNumber").gameObject.GetComponent<Text>();

        m_powerOldText = transform.Find("equipBg/powerText/powerOldText").gameObject.GetComponent<Text>();
        m_powerNewText = transform.Find("equipBg/powerText/powerNewText").gameObject.GetComponent<Text>();

        m_levelOldText = transform.Find("equipBg/levelText/levelOldText").gameObject.GetComponent<Text>();
        m_levelNewText = transform.Find("equipBg/levelText/levelNewText").gameObject.GetComponent<Text>();

        m_defOldText = transform.Find("equipBg/defText/defOldText").gameObject.GetComponent<Text>();
        m_defNewText = transform.Find("equipBg/defText/defNewText").gameObject.GetComponent<Text>();


        m_otherText = transform.Find("equipBg/otherText").gameObject.GetComponent<Text>();
        m_otherOldText = transform.Find("equipBg/otherText/otherOldText").gameObject.GetComponent<Text>();
        m_otherNewText = transform.Find("equipBg/otherText/otherNewText").gameObject.GetComponent<Text>();


        m_maxGo = transform.Find("equipBg/max").gameObject;


        m_noMaters = transform.Find("equipBg/noMaters").gameObject;
        m_needMaters = transform.Find("equipBg/needMaters").gameObject;
        m_curIcon = transform.Find("equipBg/Icon/curIcon").GetComponent<Image>();
        m_curEquipLevel = transform.Find("equipBg/curEquipLevelText").GetComponent<Text>();

        // Created once and parented to the large equipment image at z -16, so the level-up burst
        // plays in front of it for every slot.
        m_LevelUpeffect = GameObject.Instantiate(m_effect);
        m_LevelUpeffect.transform.parent = m_equipBigImg.transform; 
        m_LevelUpeffect.transform.localPosition = new Vector3(0, 0, -16);

        // The small effect stays unparented until an upgrade moves it under the upgraded slot's
        // icon.
        m_LevelUpeffectSmall = GameObject.Instantiate(m_effectSmall);

      

        // Slot i gets data id 201 + i. EnterAndChoseEquip reverses this with value % 100 - 1, so
        // 203 maps back to index 2.
        m_equipDatas = new EquipUIData[5];
        for (int i = 0; i < 5; i++) {
            int num = 0;
            switch (i) {
                case 0: { num = 201; break; }
                case 1: { num = 202; break; }
                case 2: { num = 203; break; }
                case 3: { num = 204; break; }
                case 4: { num = 205; break; }
                default: { num = 0; break; }
            }
            m_equipDatas[i] = new EquipUIData(num);
        }
        // Keep this lookup before the loops below. SetData, reached at the end of Awake, needs the
        // grid through MatersInit and SetEquipm_maxData.
        m_levelUpDelay = 0.25f;
        m_horizontallGrid = transform.Find("equipBg/grid").gameObject.GetComponent<GridLayoutGroup>();

        m_itemGetGo = transform.Find("ItemGetUi").gameObject;
        m_itemGetGo.SetActive(false);

        m_diamondUpgradeBtn.onClick.AddListener(QuickUpgrade);

        m_LevelUp.onClick.AddListener(LevelUp);

        // Saved entries are equipment ids, and % 100 keeps the last two digits as the level: an id
        // of 205 gives level 5. Entry i is written to slot i.
        int level = 1;
        for (int i = 0; i < PlayerDataManager.GetInstance().P_playerData.m_equipID.Length; i++) {
            level = PlayerDataManager.GetInstance().P_playerData.m_equipID[i];//这里是id
            level %= 100;//这样就改成等级了
            m_equipDatas[i].m_mainData.m_level = level;
        }
        // Max state and derived stats are computed only after every level is loaded, so
        // SetCanLevelUpTag sees final values for all slots.
        for (int i = 0; i < m_equipDatas.Length; i++) {
            m_equipDatas[i].SetEquipMaxState();
            m_equipDatas[i].SetUpData();
        }
        SetCanLevelUpTag();
        SetData();

    }
    void Start() {
        // Starts guide step 39 one second after the screen first starts. LevelUp sends the finish
        // signal for the same step.
        TimerUtil.In(1, () => {
            vp_GlobalEvent<int>.Send("GUIDE_START", 39);
        });
    }


    /// <summary>
    /// Recomputes the selected slot's max state and stats, then writes every text, image, button
    /// and bar. Every upgrade path calls it right after changing the slot data.
    /// </summary>
    private void SetData() {
        EquipUIData seleteData = GetSeleteData();

        m_curIcon.sprite = m_sprite[m_selectIndex];
        m_curEquipLevel.text = "Lv." + seleteData.m_nowData.m_level;

        // Max state is refreshed here because an upgrade may have just reached the top level, and
        // its red dot is then cleared.
        seleteData.SetEquipMaxState();
        if (seleteData.m_isMax) {
            m_canLevelUp[m_selectIndex].SetActive(false);
        }
        seleteData.SetUpData();

        // Must run before the lines below. It hides or shows the next-level widgets by max state,
        // and the diamond button, the no-materials image and the material root are then set again
        // by their own rules.
        SetEquipm_maxData();

        EquipUIData.ST_EQUIPINFO itemData = seleteData.m_mainData;
        EquipUIData.ST_EQUIPINFO nowData = seleteData.m_nowData;
        EquipUIData.ST_EQUIPINFO nextData = seleteData.m_nextData;

        m_equipName.text = itemData.m_name;
        m_hpText.text = (itemData.m_hp + nowData.m_hp).ToString();
        m_equipBigImg.sprite = m_sprite[m_selectIndex];
        m_equipBigImg.SetNativeSize();
        m_needGold.text = nowData.m_need_gold.ToString();//升级价钱

        // Overrides the visibility set in SetEquipm_maxData, so IsShowQuickUpgrade has the final
        // say on the diamond button.
        m_diamondUpgradeBtn.gameObject.SetActive(seleteData.IsShowQuickUpgrade());//是否显示钻石快速升级按钮
        m_diamondText.text = nowData.m_need_diamond.ToString();//钻石升级价钱

        m_powerOldText.text = (itemData.m_power + nowData.m_power).ToString();
        m_levelOldText.text = itemData.m_level.ToString();
        m_defOldText.text = (itemData.m_defense + nowData.m_defense).ToString();
        // Values 0, 1, 2 and 3 pick the current, second current, next and max values of the slot's
        // extra stat. Absolute values are taken so bars and texts never show negatives.
        float otherNow1 = Mathf.Abs(seleteData.GetOtherInfo(0, GetOtherTypeByIndex(m_selectIndex)));//ek为百分制 这里取出基础值
        float otherNow2 = Mathf.Abs(seleteData.GetOtherInfo(1, GetOtherTypeByIndex(m_selectIndex)));//ek为百分制 这里取出基础值
        float otherNext = Mathf.Abs(seleteData.GetOtherInfo(2, GetOtherTypeByIndex(m_selectIndex)));//ek为百分制 这里取出基础值
        float otherMax = Mathf.Abs(seleteData.GetOtherInfo(3, GetOtherTypeByIndex(m_selectIndex)));//ek为百分制 这里取出基础值
        m_otherText.text = TextAll.EQUIP_OTHER_NAME[m_selectIndex];

        //材料升级部分
        MatersInit(nowData.m_request_count, nowData);
        // Overrides the state set in SetEquipm_maxData. The image shows only when the next level
        // needs no materials and the slot is not maxed.
        m_noMaters.SetActive(nowData.m_request_count == 0 && !seleteData.m_isMax);
        // Slots 0 and 4 show their extra stat as a percentage. The other slots show the two parts
        // as a sum through Tools.GetTwoValueAdd.
        if (m_selectIndex == 0 || m_selectIndex == 4) {
            m_otherOldText.text = Tools.getPercentToFloat(otherNow1 + otherNow2);
        }//显示个数的
        else {
            m_otherOldText.text = Tools.GetTwoValueAdd(otherNow1, otherNow2);
        }
        if (seleteData.m_isMax) {
            m_LevelUp.interactable = false;
            // At max level all four bars are drawn full and the upgrade button is disabled.
            for (int i = 0; i < m_scheduleImg.Length; i++) {
                m_scheduleImg[i].fillAmount = 1f;
            }

        } else {
            m_LevelUp.interactable = true;
            // Level fills as level / (max + 1). For example, level 4 with max level 9 gives 4 / 10
            // = 0.4, so the bar never fills before max.
            m_scheduleImg[0].fillAmount = (float)itemData.m_level / ((float)seleteData.m_maxData.m_level + 1);
            // Hp and defense fill as (base + current bonus) / (base + max bonus). For example,
            // base 100, current 50 and max 150 gives 150 / 250 = 0.6.
            m_scheduleImg[1].fillAmount = (float)(itemData.m_hp + nowData.m_hp) / (float)(itemData.m_hp + seleteData.m_maxData.m_hp);
            m_scheduleImg[2].fillAmount = (float)(itemData.m_defense + nowData.m_defense) / (float)(itemData.m_defense + seleteData.m_maxData.m_defense);
            m_scheduleImg[3].fillAmount = (float)(otherNow1 + otherNow2) / (float)(otherNow1 + otherMax);

            m_nextHpText.text = (itemData.m_hp + nextData.m_hp).ToString();//血条
            m_powerNewText.text = (itemData.m_power + nextData.m_power).ToString();
            m_levelNewText.text = ((int)itemData.m_level + 1).ToString();
            m_defNewText.text = (itemData.m_defense + nextData.m_defense).ToString();
            if (m_selectIndex == 0 || m_selectIndex == 4) {
                m_otherNewText.text = Tools.getPercentToFloat(otherNow1 + otherNext);
            } else {
                m_otherNewText.text = Tools.GetTwoValueAdd(otherNow1, otherNext);
            }
            RefreshData();//如果没有达到最大等级，刷新金钱文字颜色

        }
    }
    /// <summary>
    /// Always reads the slot at m_selectIndex, so callers must set the index before using it.
    /// </summary>
    EquipUIData GetSeleteData() {
        EquipUIData _equipUIData = m_equipDatas[m_selectIndex];
        return _equipUIData;
    }

    /// <summary>
    /// Everything that describes the next level or its cost is hidden at max level, and the max
    /// badge is shown in its place.
    /// </summary>
    private void SetEquipm_maxData() {
        //是最大的话部分控件是不能显示的
        EquipUIData seleteData = GetSeleteData();
        bool isShowTheRefactor = !seleteData.m_isMax;//不是最大等级时候应该显示重构
        m_nextHpText.gameObject.SetActive(isShowTheRefactor);
        m_powerNewText.gameObject.SetActive(isShowTheRefactor);
        m_levelNewText.gameObject.SetActive(isShowTheRefactor);
        m_defNewText.gameObject.SetActive(isShowTheRefactor);
        m_otherNewText.gameObject.SetActive(isShowTheRefactor);
        for (int i = 0; i < m_arrows.Length; i++) {
            m_arrows[i].SetActive(isShowTheRefactor);
        }
        m_needGold.gameObject.SetActive(isShowTheRefactor);
        m_horizontallGrid.gameObject.SetActive(isShowTheRefactor);//升级需求grid
        m_LevelUp.gameObject.SetActive(isShowTheRefactor);
        m_diamondUpgradeBtn.gameObject.SetActive(isShowTheRefactor);
        m_maxGo.SetActive(!isShowTheRefactor);
        m_noMaters.SetActive(isShowTheRefactor);
        m_needMaters.SetActive(isShowTheRefactor);
    }
    //检查是否可以升级 显示红点提示
    private void SetCanLevelUpTag() {
        for (int i = 0; i < m_canLevelUp.Length; i++) {
            if (m_equipDatas[i].CheckUpgradeCondition()) {
                m_canLevelUp[i].SetActive(true);
            } else {
                m_canLevelUp[i].SetActive(false);
            }
            if (m_equipDatas[i].m_isMax) {
                m_canLevelUp[i].SetActive(false);
            }
        }
    }

    #region 升级
    //播放小粒子

    public void PlaySmallEquipEffect() {
        m_LevelUpeffectSmall.gameObject.SetActive(true);
        m_LevelUpeffectSmall.GetComponentInChildren<ParticleSystem>().Play();
    }

    /// <summary>
    /// Upgrade button handler. Checks run in order: materials first, then gold. MoneyChange deducts
    /// the gold itself and returns false when the player cannot pay, and a popup follows in either
    /// case.
    /// </summary>
    public void LevelUp() {
        AudioMusicManager.PlayEffectByID("UI_button");
        vp_GlobalEvent<int>.Send("GUIDE_FINISH", 39);
        EquipUIData seleteData = GetSeleteData();
        EquipUIData.ST_EQUIPINFO nowData = seleteData.m_nowData;
        if (!seleteData.CheckMater()) {
            PopUiManager.GetInstance().ShowPresentPopUI(PopUiManager.EN_PopType.e_CustomDialog, string.Format("升级材料不足，请去关卡获取！"));
            return;
        }
        bool isHave = PlayerDataManager.GetInstance().MoneyChange(-nowData.m_need_gold);
        if (!isHave) {//提示商店升级
            PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_ABigGold);
            return;
        }

        // From here gold is spent and materials are taken. The level rises only when CanSuccess
        // returns true, otherwise only the spend stays.
        seleteData.CostMater();
        if (seleteData.CanSuccess()) {
            GetSeleteData().LevelUp();
            SetData();
            // The saved player data rises by one level to match the UI data, and the effects,
            // sound and guide status follow only on this branch.
            PlayerDataManager.GetInstance().m_playerData.UpgradeEquip(m_selectIndex, 1);
            m_LevelUpeffect.GetComponent<ParticleSystem>().Play();

            TimerUtil.In(0.5f, PlaySmallEquipEffect);
            m_LevelUpeffectSmall.transform.parent = m_equipNormalImg[m_selectIndex].transform;
            m_LevelUpeffectSmall.transform.localPosition = new Vector3(0, 0, -16);
            AudioMusicManager.PlayEffectByID("UI_levelup_wpn", GetComponent<AudioSource>(), m_levelUpDelay);
            GuideManager.Instance().SetGuideModeStatus(GameDefine.GuideMode.e_equipSucceed);
            UDActMgr.Instance.StatisticsData(EN_CDTYPE.UpgradeEquip, 1);
        }


        // These counters are updated after every attempt that got past both checks, whether or not
        // the level rose.
        SaveManager.Instance.addEquipUpNum(1);
        SaveManager.Instance.addDailyDataByType(GameDefine.DailyDataType.e_equipUp, 1);
    }

    #endregion

    /// <summary>
    /// Single-argument handler that always plays the click sound.
    /// </summary>
    public void SelectEquipFun(int index) {
        SelectEquip(index, true);
    }
    /// <summary>
    /// 点击装备头标
    /// </summary>
    /// <param name="index"></param>
    public void SelectEquip(int index, bool isMusic = true) {
        if (index == 0) {
            vp_GlobalEvent<int>.Send("GUIDE_FINISH", 38);
        }
        m_equipSelectImg.localPosition = m_equipNormalImg[index].localPosition;
        m_markLightSelectImg.localPosition = m_markSmallImg[index].localPosition;
        if (m_curLineEffect == null) {
            m_curLineEffect = m_lineEffects[index];
        } else if (m_curLineEffect != m_lineEffects[index]) {
            m_curLineEffect.SetActive(false);
            m_curLineEffect = m_lineEffects[index];
        }
        m_lineEffects[index].gameObject.SetActive(true);
        if (m_curFrameEffect == null) {
            m_curFrameEffect = m_frameEffect[index];
        } else if (m_curFrameEffect != m_frameEffect[index]) {
            m_curFrameEffect.SetActive(false);
            m_curFrameEffect = m_frameEffect[index];
        }
        m_frameEffect[index].gameObject.SetActive(true);
        m_selectIndex = index;
        SetData();
        if (isMusic) {
            AudioMusicManager.PlayEffectByID("UI_button");
        }

    }
    /// <summary>
    /// Maps slot index to the extra-stat type passed to GetOtherInfo. Slots 0 to 4 map to
    /// themselves, and any other value gives -1.
    /// </summary>
    private int GetOtherTypeByIndex(int index) {
        switch (index) {
            case 0: {
                    return 0;
                }
            case 1: {
                    return 1;
                }
            case 2: {
                    return 2;
                }
            case 3: {
                    return 3;
                }
            case 4: {
                    return 4;
                }
            default:
                return -1;
        }
    }
    /// <summary>
    /// Handler for the back event registered on this transform. It tells listeners the equipment
    /// view closed, then navigates back.
    /// </summary>
    private void BackFromEquip() {
        vp_GlobalEvent.Send(EventName.EXITEQUIPMODEL);
        MainFunc.back();
    }

    #region 事件注册

    /// <summary>
    /// Each registration here has a matching Unregister in OnDestroy. Add or remove handlers in
    /// pairs.
    /// </summary>
    void RegisterAll() {
        vp_GlobalEvent.Register(EventName.PLAYERDATACHANGE, RefreshData);
        vp_TargetEvent.Register(transform, EventName.MAINMENUBACK, BackFromEquip);
        vp_GlobalEvent<BuyManager.EN_KindType, EN_PAYSTATE>.Register(EventName.SDKPAYHANDLE, OnPayCallBack);
        vp_GlobalEvent<int>.Register(EventName.ITEMSOURCEOFGETOPEN, ShowItemSourceOfGet);
    }

    void OnDestroy() {
        vp_TargetEvent.Unregister(transform, EventName.MAINMENUBACK, BackFromEquip);
        vp_GlobalEvent.Unregister(EventName.PLAYERDATACHANGE, RefreshData);
        vp_GlobalEvent<int>.Unregister(EventName.ITEMSOURCEOFGETOPEN, ShowItemSourceOfGet);
        vp_GlobalEvent<BuyManager.EN_KindType, EN_PAYSTATE>.Unregister(EventName.SDKPAYHANDLE, OnPayCallBack);
    }
    #endregion
    void OnDisable() {
    }
    /// <summary>
    /// Each time the screen opens, slot 0 is selected silently, the small effect is hidden, and the
    /// audio clip is cleared.
    /// </summary>
    void OnEnable() {
        SelectEquip(0, false);
        SetData();
        m_LevelUpeffectSmall.gameObject.SetActive(false);
        GetComponent<AudioSource>().clip = null;
    }
    /// <summary>
    /// Only a successful max-all purchase reaches OnceUpgradeAllMax. Other purchases and failed
    /// states are ignored.
    /// </summary>
    private void OnPayCallBack(BuyManager.EN_KindType kindID, EN_PAYSTATE state) {
        if (kindID == BuyManager.EN_KindType.e_EQUIPALLMAX && state == EN_PAYSTATE.HANDLE_OK) {
            OnceUpgradeAllMax();
        }
    }
    /// <summary>
    /// Colours the gold cost by whether the selected slot's cost is affordable, then refreshes all
    /// red dots. It runs on every player data change event.
    /// </summary>
    private void RefreshData() {
        EquipUIData seleteData = GetSeleteData();
        if (seleteData.IsMoneyEnough()) {
            m_needGold.color = new Color(255, 255, 255);
        } else {
            m_needGold.color = new Color(255, 0, 0);
        }
        SetCanLevelUpTag();
    }

    //进入界面后直接定位到装备
    public void EnterAndChoseEquip(EN_EquipType equipType) {
        // Both branches select the same slot. The menu is only activated first when it is hidden.
        if (MainFunc.m_equipMenu.activeSelf) {
            // The enum value keeps its last two digits and subtracts one, so a value of 201
            // selects slot 0.
            int index = (int)equipType % 100 - 1;
            SelectEquip(index, true);
        } else {
            MainFunc.m_equipMenu.SetActive(true);
            int index = (int)equipType % 100 - 1;
            SelectEquip(index, true);
        }
    }

    /// <summary>
    /// Shows one material item per required material, reusing pooled items in m_materItems. All
    /// pooled items are hidden first, so a count of 0 leaves the row empty. data.m_request_maters
    /// must hold at least requestCount entries.
    /// </summary>
    public void MatersInit(int requestCount, EquipUIData.ST_EQUIPINFO data) {
        m_needMaters.SetActive(requestCount > 0);
        for (int i = 0; i < m_materItems.Count; i++) {
            m_materItems[i].gameObject.SetActive(false);
        }
        if (requestCount == 0) { return; }
        //第一次点击的时候没有预制体实例化预制体
        if (m_materItemPrefab == null) {
            // With no prefab assigned, the hidden template child named materItem under the grid
            // becomes the source, and requestCount copies are created at once.
            m_materItemPrefab = m_horizontallGrid.transform.Find("materItem").gameObject;
            for (int i = 0; i < requestCount; i++) {
                GameObject gameObject = GameObject.Instantiate(m_materItemPrefab);
                EquipMaterItem materItem = gameObject.GetComponent<EquipMaterItem>();
                gameObject.gameObject.SetActive(true);
                gameObject.transform.SetParent(m_horizontallGrid.transform);
                gameObject.transform.localPosition = Vector3.zero;
                gameObject.transform.localRotation = Quaternion.identity;
                gameObject.transform.localScale = Vector3.one;
                m_materItems.Add(materItem);
            }
        }
        //已经的集合数量已经大于了需求数量
        else if (requestCount <= m_materItems.Count) {
            for (int i = 0; i < requestCount; i++) {
                m_materItems[i].gameObject.SetActive(true);
            }
        }
        //需要的转的数量大于集合数量
        else {
            // The pool is too small, so further copies of the template are added under the grid
            // before the items are filled.
            for (int i = m_materItems.Count - 1; i < requestCount - 1; i++) {
                GameObject gameObject = GameObject.Instantiate(m_materItemPrefab);
                EquipMaterItem materItem = gameObject.GetComponent<EquipMaterItem>();
                gameObject.gameObject.SetActive(true);
                gameObject.transform.parent = m_horizontallGrid.transform;
                gameObject.transform.localPosition = Vector3.zero;
                gameObject.transform.localRotation = Quaternion.identity;
                gameObject.transform.localScale = Vector3.one;
                m_materItems.Add(materItem);
            }
        }
        // Each shown item is filled from the material entry with the same index.
        for (int i = 0; i < requestCount; i++) {
            m_materItems[i].InitUIByEquipData(data.m_request_maters[i]);
        }
    }

    /// <summary>
    /// Opens the item source panel for the given item id, triggered by the ITEMSOURCEOFGETOPEN
    /// event.
    /// </summary>
    void ShowItemSourceOfGet(int id) {
        m_itemGetGo.SetActive(true);
        m_itemGetGo.GetComponent<ItemGet>().setData(id);
    }

    //快速升级
    public void QuickUpgrade() {
        AudioMusicManager.PlayEffectByID("UI_button");
        EquipUIData seleteData = GetSeleteData();
        EquipUIData.ST_EQUIPINFO nowData = seleteData.m_nowData;
        bool isHave = PlayerDataManager.GetInstance().DiamondsChange(-nowData.m_need_diamond);
        if (isHave) {
            // The slot data is raised before SetData so the redraw shows the new level. The saved
            // player data is then raised by one.
            GetSeleteData().LevelUp();
            SetData();
            PlayerDataManager.GetInstance().m_playerData.UpgradeEquip(m_selectIndex, 1);

            m_LevelUpeffect.GetComponent<ParticleSystem>().Play();
            TimerUtil.In(0.5f, PlaySmallEquipEffect);
            m_LevelUpeffectSmall.transform.parent = m_equipNormalImg[m_selectIndex].transform;
            m_LevelUpeffectSmall.transform.localPosition = new Vector3(0, 0, -16);
            AudioMusicManager.PlayEffectByID("UI_levelup_wpn", GetComponent<AudioSource>(), m_levelUpDelay);
            GuideManager.Instance().SetGuideModeStatus(GameDefine.GuideMode.e_equipSucceed);
            UDActMgr.Instance.StatisticsData(EN_CDTYPE.UpgradeEquip, 1);

            SaveManager.Instance.addEquipUpNum(1);
            SaveManager.Instance.addDailyDataByType(GameDefine.DailyDataType.e_equipUp, 1);
        } else {
            PopUiManager.GetInstance().ShowDiamondGift(nowData.m_need_diamond);
        }
    }
    /// <summary>
    /// Sets BuyManager.OnceUpgrade to 2 before starting the max-level purchase.
    /// </summary>
    private void ClickOnceButton() {
        AudioMusicManager.PlayEffectByID("UI_button");
        GuideManager.Instance().SetGuideModeStatus(GameDefine.GuideMode.e_equipSucceed);
        BuyManager.OnceUpgrade = 2;
        BuyManager.GetInstance().ShopBuy(BuyManager.EN_KindType.e_OnceMaxLevel);
    }

    //一键升级 升到满级 
    public void OnceUpgradeMax() {
        EquipUIData seleteData = GetSeleteData();
        // The level must be read before OnceMaxLevel changes it, or the difference passed below
        // would be zero.
        int originalLevel = seleteData.m_nowData.m_level;
        GetSeleteData().OnceMaxLevel();
        SetData();
        PlayerDataManager.GetInstance().m_playerData.UpgradeEquip(m_selectIndex, seleteData.m_maxData.m_level - originalLevel);

        m_LevelUpeffect.GetComponent<ParticleSystem>().Play();
        TimerUtil.In(0.5f, PlaySmallEquipEffect);
        m_LevelUpeffectSmall.transform.parent = m_equipNormalImg[m_selectIndex].transform;
        m_LevelUpeffectSmall.transform.localPosition = new Vector3(0, 0, -16);
        AudioMusicManager.PlayEffectByID("UI_levelup_wpn", GetComponent<AudioSource>(), m_levelUpDelay);

        SaveManager.Instance.addEquipUpNum(1);
        SaveManager.Instance.addDailyDataByType(GameDefine.DailyDataType.e_equipUp, 1);
        // Counted as 40 upgrades for activity statistics, while save counters add only 1.
        UDActMgr.Instance.StatisticsData(EN_CDTYPE.UpgradeEquip, 40);
    }

    //一键升级 升到满级 
    public void OnceUpgradeAllMax() {
        GuideManager.Instance().SetGuideModeStatus(GameDefine.GuideMode.e_equipSucceed);
        for (int i = 0; i < m_equipDatas.Length; i++) {
            EquipUIData seleteData = m_equipDatas[i];
            int originalLevel = seleteData.m_nowData.m_level;

            seleteData.OnceMaxLevel();
            SetData();
            PlayerDataManager.GetInstance().m_playerData.UpgradeEquip(i, seleteData.m_maxData.m_level - originalLevel);
            AudioMusicManager.PlayEffectByID("UI_levelup_wpn", GetComponent<AudioSource>(), m_levelUpDelay);

            SaveManager.Instance.addEquipUpNum(1);
            SaveManager.Instance.addDailyDataByType(GameDefine.DailyDataType.e_equipUp, 1);
            UDActMgr.Instance.StatisticsData(EN_CDTYPE.UpgradeEquip, 40);
            RefreshData();
        }
    }

    //是否有装备可以升级
    public bool EquipCanUpgrade() {
        for (int i = 0; i < m_equipDatas.Length; i++) {
            if (m_equipDatas[i].CheckUpgradeCondition()) {
                return true;
            }
        }
        return false;
    }

    //是否全装备是满级状态
    public bool AllEquipIsMax() {
        for (int i = 0; i < m_equipDatas.Length; i++) {
            if (!m_equipDatas[i].m_isMax) {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Adds each slot's GetEquipCanUpCout result into a single total.
    /// </summary>
    public int GetAllEquipUpCount() {
        int UpCount = 0;
        for (int i = 0; i < m_equipDatas.Length; i++) {
            UpCount += m_equipDatas[i].GetEquipCanUpCout();
        }
        return UpCount;
    }

    /// <summary>
    /// Starts the max-all purchase. Its success arrives through the SDKPAYHANDLE event and
    /// OnPayCallBack.
    /// </summary>
    private void ClickAllButton() {
        AudioMusicManager.PlayEffectByID("UI_button");
        BuyManager.GetInstance().ShopBuy(BuyManager.EN_KindType.e_EQUIPALLMAX);
    }
}
