/*
 * Builds and drives the weapon part upgrade panel: the left grid holds one button per part, and
 * the right side shows the selected part's current and next stats, material needs and costs. Awake
 * creates the seven part buttons and the upgrade effect once. OnEnable wires their clicks and the
 * data-change and payment events, and OnDisable undoes all of that. Every click, upgrade or
 * data-change event goes through UpdatePartInfoUI, which asks WeaponDataManager to select the part
 * and then reads m_curPartData and m_nextPartData from it. Upgrades go through WeaponDataManager
 * or a BuyManager purchase, and a successful one refreshes the panel and plays the effect.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WeaponPartUI : MonoBehaviour
{
    //枪支部件UI
    private Text m_nameText;
    private Button m_partPrefab;
    private GridLayoutGroup m_partGrid;
    private Text m_curLevel;
    private Text m_nextLevel;
    private Text m_curFire;
    private Text m_nextFire;
    private Text m_curDamage;
    private Text m_nextDamage;
    private Text m_curAccuracy;
    private Text m_nextAccuracy;
    private Text m_needGold;
    private Button[] m_partItems;
    private Button m_curSelectBtn;
    private Button m_upgradeBtn;
    private Button m_diamondUpgradeBtn;
    private Text m_diamondText;
    private Text m_localText_4;
    private HorizontalLayoutGroup m_horizontallGrid;
    private GameObject m_materItemPrefab;
    private Text m_typeName;
    private Text m_weaponName;
    /// <summary>
    /// Filled from GetComponentsInChildren, so element 0 is the "start" transform itself and the
    /// star children follow it.
    /// </summary>
    private Transform[] m_startArray;
    private Transform m_arrows;
    private Transform m_gold;
    private GameObject m_max;
    /// <summary>
    /// Count of part buttons; the loops in OnDisable rely on m_partItems having this length.
    /// </summary>
    private const int PARTSNUM = 7;

    /// <summary>
    /// Indexed by the 1-based part index minus one, like partInfoNames and m_textExcelAtts, so all
    /// three must keep the same order.
    /// </summary>
    private string[] partNames = { "枪管", "弹夹", "枪身", "枪托","瞄准镜","扳机","枪膛"};
    private string[] partInfoNames = { "穿透率:", "弹夹容量:", "暴击率:", "后坐力:", "精准度:", "射击速度:", "装填速度:" };
    //excel枪支属性对应名称，顺序和partNames一致
    private string[] m_textExcelAtts = { "penetrate_add", "magazine_size_add", "crit_add", "recoil_add", "accuracy_add", "fire_rate_add", "reload_speed_add" };
    /// <summary>
    /// Pool of material slots, which LoadMaters reuses and grows but never shrinks; only the first
    /// requestCount are filled each time.
    /// </summary>
    private List<EquipMaterItem> m_materItems = new List<EquipMaterItem>();
    private AudioSource m_audio;
    public GameObject UpgradeEffectPrefab;
    private ParticleSystem m_upgradeParticle;
    //是否是一次性升级
    private Button m_onceButton;
    private Button m_allButton;
    /// <summary>
    /// Maps the 0-based part index to that button's "UpIdentify" image, which SetRedState shows or
    /// hides.
    /// </summary>
    private Dictionary<int, Transform> m_upIdentify = new Dictionary<int, Transform>();
    //当前制作的枪械id
    private int m_weaponID;
    private GameObject m_noMaters;
    private GameObject m_needMaters;
    private Image m_partIcon;
    private Text m_levelText;

    void Awake()
    {
        m_partPrefab = transform.Find("part/grid/partItem").GetComponent<Button>();
        m_partGrid = transform.Find("part/grid").GetComponent<GridLayoutGroup>();
        m_curLevel = transform.Find("partInfo/level/curText").GetComponent<Text>();
        m_nextLevel = transform.Find("partInfo/level/nextText").GetComponent<Text>();
        m_curFire = transform.Find("partInfo/fire/curText").GetComponent<Text>();
        m_nextFire = transform.Find("partInfo/fire/nextText").GetComponent<Text>();
        m_curDamage = transform.Find("partInfo/damage/curText").GetComponent<Text>();
        m_nextDamage = transform.Find("partInfo/damage/nextText").GetComponent<Text>();
        m_curAccuracy = transform.Find("partInfo/accuracy/curText").GetComponent<Text>();
        m_nextAccuracy = transform.Find("partInfo/accuracy/nextText").GetComponent<Text>();
        m_needGold = transform.Find("partInfo/buttonGrid/upgradeButton/gold/costGoldNumber").GetComponent<Text>();
        m_localText_4 = transform.Find("partInfo/localize/Text_4").GetComponent<Text>();
        m_upgradeBtn = transform.Find("partInfo/buttonGrid/upgradeButton").GetComponent<Button>();
        m_diamondUpgradeBtn = transform.Find("partInfo/buttonGrid/diamondUpgrade").GetComponent<Button>();
        m_diamondText = transform.Find("partInfo/buttonGrid/diamondUpgrade/numText").GetComponent<Text>();
        m_horizontallGrid = transform.Find("partInfo/grid").GetComponent<HorizontalLayoutGroup>();
        m_typeName = transform.Find("name/typeNameText").GetComponent<Text>();
        m_weaponName = transform.Find("name/weaponNameText").GetComponent<Text>();
        m_startArray = transform.Find("start").GetComponentsInChildren<Transform>();
        m_nameText = transform.Find("partInfo/nameText").GetComponent<Text>();
        m_arrows = transform.Find("partInfo/arrow");
        m_gold = transform.Find("partInfo/buttonGrid/upgradeButton/gold");
        m_max = transform.Find("partInfo/max").gameObject;
        m_upgradeBtn.onClick.AddListener(UpgradePart);
        m_diamondUpgradeBtn.onClick.AddListener(DiamondUpgrade);
        m_noMaters = transform.Find("partInfo/noMaters").gameObject;
        m_needMaters = transform.Find("partInfo/needMaters").gameObject;
        m_partIcon = transform.Find("partInfo/particon").GetComponent<Image>();
        m_levelText = transform.Find("partInfo/levelText").GetComponent<Text>();
        m_audio = GetComponent<AudioSource>();
        // Each clone is named "1" to "7"; the handlers later parse that name back into the 1-based
        // part index, so the names must stay numeric.
        m_partItems = new Button[7];
        for (int i = 1; i <= 7; i++)
        {
            GameObject partItem = Instantiate(m_partPrefab.gameObject);
            partItem.SetActive(true);
            partItem.transform.SetParent(m_partGrid.transform);
            partItem.transform.localPosition = Vector3.zero;
            partItem.transform.localEulerAngles = Vector3.zero;
            partItem.transform.localScale = Vector3.one;
            partItem.transform.Find("Text").GetComponent<Text>().text = partNames[i - 1];
            partItem.name = i.ToString();
            m_partItems[i - 1] = partItem.GetComponent<Button>();

            Transform img = partItem.transform.Find("UpIdentify");
            m_upIdentify.Add(i - 1, img);
        }

        GameObject upgradeEffObj = Instantiate(UpgradeEffectPrefab);
        upgradeEffObj.transform.SetParent(this.transform);
        m_upgradeParticle = upgradeEffObj.GetComponent<ParticleSystem>();
        // Placed under this panel and kept inactive until an upgrade succeeds and turns it on to
        // play.
        upgradeEffObj.transform.localPosition = new Vector3(-200.0f, 35.0f, -160.0f);
        upgradeEffObj.SetActive(false);
    }

    void OnEnable()
    {
		// Clearing the clip first means a clip set by a previous sound effect doesn't carry over
		// into a new opening of the panel.
		m_audio.clip = null;
        SetWeaponUI();
        for (int i = 0; i < m_partItems.Length; i++)
        {
            Button btn = m_partItems[i];
            Image partIconImage = m_partItems[i].transform.Find("iconImage").GetComponent<Image>();
            partIconImage.sprite = WeaponDataManager.instance.GetPartIcon(i + 1);
            partIconImage.SetNativeSize();
            // The lambda captures the per-iteration local btn rather than i, so each button opens
            // its own part; the listeners are removed in OnDisable, so reopening does not stack
            // them.
            m_partItems[i].onClick.AddListener(() =>
            {
                this.UpdatePartInfoUI(btn);
            });
            SetRedState(m_weaponID, i);
        }
        // Opens on the part the manager reports as current, converted from its 1-based value to an
        // array index.
        UpdatePartInfoUI(m_partItems[(int)WeaponDataManager.instance.CurPartIndex - 1]);
        vp_GlobalEvent.Register(EventName.PLAYERDATACHANGE, OnceUpdate);
        TimerUtil.In(0.5f, () => { 
            vp_GlobalEvent<int>.Send("GUIDE_START", (int)GuideType.WEAPON); 
        });

		//注册支付状态回调
		vp_GlobalEvent<BuyManager.EN_KindType,EN_PAYSTATE>.Register (EventName.SDKPAYHANDLE,OnPayCallback);
    }

	private void OnPayCallback(BuyManager.EN_KindType kindID,EN_PAYSTATE state)
	{
		if (kindID == BuyManager.EN_KindType.e_WEAPONALLMAX) 
		{
			if (state == EN_PAYSTATE.PAY_SUCCESS) 
			{
				AllUpgrade ();
			}
		}
	}

    /// <summary>
    /// Shows the part's red-dot marker when WeaponDataManager says part i+1 of this weapon is
    /// upgradable; i is 0-based.
    /// </summary>
    void SetRedState(int weaponID, int i)
    {
        bool isUp = WeaponDataManager.instance.IsPartUp(weaponID, i + 1);
        if (isUp)
        {
            m_upIdentify[i].gameObject.SetActive(true);
        }
        else
        {
            m_upIdentify[i].gameObject.SetActive(false);
        }
    }

    void OnDisable()
    {
        vp_GlobalEvent.Unregister(EventName.PLAYERDATACHANGE, OnceUpdate);
		vp_GlobalEvent<BuyManager.EN_KindType,EN_PAYSTATE>.Unregister (EventName.SDKPAYHANDLE,OnPayCallback);
        for (int i = 0; i < PARTSNUM; i++)
        {
            m_partItems[i].onClick.RemoveAllListeners();
        }
        // Resets the manager's chosen part to the barrel when the panel closes.
        WeaponDataManager.instance.ChoosePart(WeaponDataManager.EN_WEAPONPART.Barrel);
        m_audio.clip = null;
        m_curSelectBtn.transform.Find("selectImage").gameObject.SetActive(false);
        // Clearing the selection makes the next UpdatePartInfoUI take its first-selection branch,
        // so reopening plays no click sound.
        m_curSelectBtn = null;
        m_upgradeParticle.gameObject.SetActive(false);
    }

    private void SetWeaponUI()
    {
        // For example, weapon type 0 and UI weapon 2 give 1000 + 1*100 + 3 = 1103.
        m_weaponID = 1000 + (WeaponDataManager.instance.m_currentWeaponType + 1) * 100 + WeaponDataManager.instance.m_currentUiWeapon + 1;
        m_typeName.text = wpnConfig.Instance().getById(m_weaponID.ToString(), "wpn_name");
        m_weaponName.text = wpnConfig.Instance().getById(m_weaponID.ToString(), "type_name");
        //隐藏星星
        for (int i = 0; i < m_startArray.Length; i++)
        {
            m_startArray[i].gameObject.SetActive(false);
        }
        int star = wpnConfig.Instance().getIntById(m_weaponID.ToString(), "highest_star");
        // The loop is inclusive and starts at the root, so highest_star = 3 activates element 0
        // plus the first three star children.
        for (int i = 0; i <= star; i++)
        {
            m_startArray[i].gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// 更新右边参数部分数值
    /// </summary>
    private void UpdatePartInfoUI(Button btn)
    {
        //激活显示
        m_nextLevel.gameObject.SetActive(true);
        m_nextFire.gameObject.SetActive(true);
        m_nextDamage.gameObject.SetActive(true);
        m_nextAccuracy.gameObject.SetActive(true);
        m_horizontallGrid.gameObject.SetActive(true);
        m_arrows.gameObject.SetActive(true);
        m_upgradeBtn.gameObject.SetActive(true);
        m_gold.gameObject.SetActive(true);
        //隐藏部分
        m_max.SetActive(false);
        int index = 0;
        // The button name "1" to "7" becomes the 1-based part index; it is cast to GuideType but
        // used only as an int index.
        int.TryParse(btn.name, out index);
        GuideType i = (GuideType)index;
        if (m_curSelectBtn == null)
        {
            m_curSelectBtn = btn;
            m_max.SetActive(false);
        }
        else if (m_curSelectBtn != btn)
        {
            // The click sound and deselecting the old highlight only happen when switching to a
            // different button; clicking the selected one again just refreshes the values.
            AudioMusicManager.PlayEffectByID("UI_button", m_audio);
            m_curSelectBtn.transform.Find("selectImage").gameObject.SetActive(false);
            m_curSelectBtn = btn;
        }

        m_partIcon.sprite = WeaponDataManager.instance.GetPartIcon((int)i);
        m_curSelectBtn.transform.Find("selectImage").gameObject.SetActive(true);
        // Has to run before the reads below, because m_curPartData and m_nextPartData are read
        // from the manager after this selection.
        WeaponDataManager.instance.ChosePartByWeapon((int)i);
        m_nameText.text = partNames[(int)i - 1];
        m_levelText.text = string.Format("Lv.{0}", WeaponDataManager.instance.m_curPartData.m_level);
        m_curLevel.text = WeaponDataManager.instance.m_curPartData.m_level.ToString();
        m_curFire.text = WeaponDataManager.instance.m_curPartData.m_combat.ToString();
        m_curDamage.text = WeaponDataManager.instance.m_curPartData.m_attack.ToString();
        m_diamondText.text = WeaponDataManager.instance.m_curPartData.m_needDiamond.ToString();
        m_localText_4.text = partInfoNames[(int)i - 1];

        m_diamondUpgradeBtn.gameObject.SetActive(WeaponDataManager.instance.IsShowQuickUpgrade());

        // Reads the part's column in the wpn_parts table, using the row id returned by
        // GetPartTrueID.
        float curAccuracy = wpn_parts.Instance().getFloatById(WeaponDataManager.instance.GetPartTrueID((int)i).ToString(), m_textExcelAtts[(int)i - 1]);
        if (m_textExcelAtts[(int)i - 1] == "penetrate_add" || m_textExcelAtts[(int)i - 1] == "crit_add")
        {
            // Penetration and crit are stored as fractions; for example 0.125 is shown as "12.5%".
            m_curAccuracy.text = string.Format("{0:0.0%}", curAccuracy);//把数值转换成百分比
        }
        else
            m_curAccuracy.text = curAccuracy.ToString();
        LoadMaters((int)WeaponDataManager.instance.m_curPartData.m_reqestCount, WeaponDataManager.instance.m_curPartData);

        // Next-level values exist only below max; at max the else branch hides the comparison, the
        // material grid and both upgrade buttons, and shows the max marker.
        if (!WeaponDataManager.instance.IsWeaponPartMax((int)i))
        {
            m_nextLevel.text = WeaponDataManager.instance.m_nextPartData.m_level.ToString();
            m_nextFire.text = WeaponDataManager.instance.m_nextPartData.m_combat.ToString();
            m_nextDamage.text = WeaponDataManager.instance.m_nextPartData.m_attack.ToString();

            // The cost is drawn in red when it is above the player's gold and in white otherwise.
            if (WeaponDataManager.instance.m_curPartData.m_needGold > PlayerDataManager.GetInstance().GoldMoney)
            {
                m_needGold.text = string.Format("<color=#ff0000>{0}</color>", WeaponDataManager.instance.m_curPartData.m_needGold);
            }
            else
            {
                m_needGold.text = string.Format("<color=#ffffff>{0}</color>", WeaponDataManager.instance.m_curPartData.m_needGold);
            }

            // The next level's value is read from the row id one above the current one, so that
            // table's rows for a part's levels must be consecutive.
            float nextAccuracy = wpn_parts.Instance().getFloatById((WeaponDataManager.instance.GetPartTrueID((int)i) + 1).ToString(), m_textExcelAtts[(int)i - 1]);
            if (m_textExcelAtts[(int)i - 1] == "penetrate_add" || m_textExcelAtts[(int)i - 1] == "crit_add")
            {
                m_nextAccuracy.text = string.Format("{0:0.0%}", nextAccuracy);//把数值转换成百分比
            }
            else
                m_nextAccuracy.text = nextAccuracy.ToString();
        }
        else
        {
            m_nextLevel.gameObject.SetActive(false);
            m_nextFire.gameObject.SetActive(false);
            m_nextDamage.gameObject.SetActive(false);
            m_nextAccuracy.gameObject.SetActive(false);
            m_horizontallGrid.gameObject.SetActive(false);
            m_arrows.gameObject.SetActive(false);
            m_upgradeBtn.gameObject.SetActive(false);
            m_diamondUpgradeBtn.gameObject.SetActive(false);
            m_gold.gameObject.SetActive(false);
            m_max.SetActive(true);
            m_noMaters.SetActive(false);
        }

        // Every part's marker is refreshed, because an upgrade here can change which parts are
        // upgradable.
        for (int k = 0; k < m_partItems.Length; k++)
        {
            SetRedState(m_weaponID, k);
        }
    }
    //升级某个部件满级
    private void OnceUpgrade()
    {
        AudioMusicManager.PlayEffectByID("UI_button", m_audio);
        GuideManager.Instance().SetGuideModeStatus(1);
        int index = 0;
        // The parsed index is not used afterwards; the purchase is for e_OnceMaxLevel, with the
        // BuyManager.OnceUpgrade flag set to 1 before ShopBuy.
        int.TryParse(m_curSelectBtn.name, out index);
        BuyManager.OnceUpgrade = 1;
        BuyManager.GetInstance().ShopBuy(BuyManager.EN_KindType.e_OnceMaxLevel);
    }

    /// <summary>
    /// Handler for the player-data-change event: it always refreshes the selected part, and plays
    /// the level-up feedback only if the part is now max and the OnceUpgrade flag is 1.
    /// </summary>
    private void OnceUpdate()
    {
        UpdatePartInfoUI(m_curSelectBtn);
        int num = 0;
        int.TryParse(m_curSelectBtn.name, out num);
        if (WeaponDataManager.instance.IsWeaponPartMax((int)num) && BuyManager.OnceUpgrade == 1)
        {
            UDActMgr.Instance.StatisticsData(EN_CDTYPE.UpgradeWeaponPart, 40);
            AudioMusicManager.PlayEffectByID("UI_levelup_wpn", m_audio);
            m_upgradeParticle.gameObject.SetActive(true);
            m_upgradeParticle.Play();
        }
    }

    private void ClickAllButton()
    {
        AudioMusicManager.PlayEffectByID("UI_button", m_audio);
        // Only starts the purchase; the upgrade itself runs in AllUpgrade when OnPayCallback gets
        // a success for e_WEAPONALLMAX.
        BuyManager.GetInstance().ShopBuy(BuyManager.EN_KindType.e_WEAPONALLMAX);
    }

    private void AllUpgrade()
    {
        GuideManager.Instance().SetGuideModeStatus(1);
        WeaponDataManager.instance.OnceUpgradeAllMax();
        // Refreshes the selected part after OnceUpgradeAllMax has changed the data.
        UpdatePartInfoUI(m_curSelectBtn);
        UDActMgr.Instance.StatisticsData(EN_CDTYPE.UpgradeWeaponPart, 280);
        m_upgradeParticle.gameObject.SetActive(true);
        m_upgradeParticle.Play();
    }

    /// <summary>
    /// 点击升级
    /// </summary>
    private void UpgradePart()
    {
        vp_GlobalEvent<int>.Send("GUIDE_FINISH", (int)GuideType.WEAPON);
        AudioMusicManager.PlayEffectByID("UI_button", m_audio);
        int index = 0;
        int.TryParse(m_curSelectBtn.name, out index);
        // A maxed part exits right after the guide-finish event and click sound, without any cost
        // check.
        if (WeaponDataManager.instance.IsWeaponPartMax((int)index))
        {
            return;
        }
        // Materials are checked before gold, so a player short on both sees the materials message.
        if (WeaponDataManager.instance.CheckMater())
        {
            // A false result here is treated as too little gold and opens the gold pop-up.
            if (WeaponDataManager.instance.WeaponPartUpgrade(index))
            {
                UpdatePartInfoUI(m_curSelectBtn);
                AudioMusicManager.PlayEffectByID("UI_levelup_wpn", m_audio);
                m_upgradeParticle.gameObject.SetActive(true);
                m_upgradeParticle.Play();

                UDActMgr.Instance.StatisticsData(EN_CDTYPE.UpgradeWeaponPart, 1);
            }
            else//金币不足
            {
                PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_ABigGold);
            }
        }
        else
        {
			PopUiManager.GetInstance().ShowPresentPopUI(PopUiManager.EN_PopType.e_CustomDialog,string.Format("升级材料不足，请去关卡获取！"));
        }
    }
    /// <summary>
    /// 点击钻石升级
    /// </summary>
    private void DiamondUpgrade()
    {
        AudioMusicManager.PlayEffectByID("UI_button", m_audio);
        int index = 0;
        int.TryParse(m_curSelectBtn.name, out index);
        // On failure the diamond gift pop-up receives the diamond cost, parsed back from the label
        // that UpdatePartInfoUI set from m_needDiamond.
        if (WeaponDataManager.instance.QuickPartUpgrade(index))
        {
            UpdatePartInfoUI(m_curSelectBtn);
            AudioMusicManager.PlayEffectByID("UI_levelup_wpn", m_audio);
            m_upgradeParticle.gameObject.SetActive(true);
            m_upgradeParticle.Play();

            UDActMgr.Instance.StatisticsData(EN_CDTYPE.UpgradeWeaponPart, 1);
        }
        else
        {
            PopUiManager.GetInstance().ShowDiamondGift((float)int.Parse(m_diamondText.text));
        }
    }
    private void LoadMaters(int requestCount, WeaponDataManager.ST_WEAPONPART data)
    {
        // Exactly one of the "no materials" and "needs materials" hints is shown; the whole pool
        // is hidden before the needed slots are shown again.
        m_noMaters.SetActive(requestCount == 0);
        m_needMaters.SetActive(requestCount > 0);
        for (int i = 0; i < m_materItems.Count; i++)
        {
            m_materItems[i].gameObject.SetActive(false);
        }
        if (requestCount == 0)
            return;
        // On the first call, the template "materItem" is taken from the grid and requestCount
        // clones are made, so the pool starts at that size.
        if (m_materItemPrefab == null)
        {
            m_materItemPrefab = m_horizontallGrid.transform.Find("materItem").gameObject;
            for (int i = 0; i < requestCount; i++)
            {
                GameObject go = GameObject.Instantiate(m_materItemPrefab) as GameObject;
                EquipMaterItem materItem = go.GetComponent<EquipMaterItem>();
                if (!go.activeSelf)
                    go.SetActive(true);
                go.transform.SetParent(m_horizontallGrid.transform);
                go.transform.localPosition = Vector3.zero;
                go.transform.localRotation = Quaternion.identity;
                go.transform.localScale = Vector3.one;

                m_materItems.Add(materItem);
            }
        }
        else if (requestCount <= m_materItems.Count)
        {
            // When the pool is large enough, only the first requestCount slots are reactivated;
            // the rest stay hidden.
            for (int i = 0; i < requestCount; i++)
            {
                m_materItems[i].gameObject.SetActive(true);
            }
        }
        else
        {
            // The range runs from Count-1 to requestCount-2, which adds requestCount - Count new
            // slots; for example Count 2 and requestCount 4 add two.
            for (int i = m_materItems.Count - 1; i < requestCount -1; i++)
            {
                GameObject go = GameObject.Instantiate(m_materItemPrefab) as GameObject;
                EquipMaterItem materItem = go.GetComponent<EquipMaterItem>();
                if (!go.activeSelf)
                    go.SetActive(true);
                go.transform.parent = m_horizontallGrid.transform;
                go.transform.localPosition = Vector3.zero;
                go.transform.localRotation = Quaternion.identity;
                go.transform.localScale = Vector3.one;

                m_materItems.Add(materItem);
            }
        }
        // Fills the slots in order from data.m_requestMaters, which must hold at least
        // requestCount entries.
        for (int i = 0; i < requestCount; i++)
        {
            m_materItems[i].InitUIByPartDAta(data.m_requestMaters[i]);
        }
    }
}
