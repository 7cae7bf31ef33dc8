/*
 * Drives the big-skill button for item 901. It shows how many the player holds, opens the purchase
 * popup when none are left, and on release drops a volley of six bombs around the player. Global
 * events keep the shown count in sync: PLAYSKILLUPDATE re-reads it from ItemManager, BUYITEMS adds
 * one purchase bundle, UPDATESKILL only redraws, and SkillAct spends one. Start must run before a
 * release, since FireDelay reads the PlayerData that Start fetches.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;

public class PlaySkills : MonoBehaviour {
    GameObject[] m_AvatarBomb;
    Button m_SkillButton;
    int m_curNum;
    Text m_TextNum;
    PlayerData m_playerdata;
    BuyItemTips.ItemData m_buyItem;
    /// <summary>
    /// Item id sent to AddObjectManager when a skill is spent; the count and table lookups use 901
    /// directly.
    /// </summary>
    private int m_ItemnID = 901;
    void Awake()
    {
        vp_GlobalEvent.Register(EventName.PLAYSKILLUPDATE, updateUIData);
        vp_GlobalEvent.Register(EventName.SHOW_BIG_SKILL, showButton);
        vp_GlobalEvent.Register(EventName.BUYITEMS, BuyItemsSucess);
        vp_GlobalEvent.Register(EventName.UPDATESKILL, UpdateUI);
        vp_GlobalEvent.Register("SkillAct", SkillRelease);
        m_SkillButton = transform.GetComponent<Button>();
        // One slot per bomb in a volley; FireDelay overwrites the slots on each release.
        m_AvatarBomb = new GameObject[6];
        m_TextNum = transform.Find("BombNumText").GetComponent<Text>();
    }

    void OnDestroy()
    {
        vp_GlobalEvent.Unregister(EventName.PLAYSKILLUPDATE, updateUIData);
        vp_GlobalEvent.Unregister(EventName.SHOW_BIG_SKILL, showButton);
        vp_GlobalEvent.Unregister(EventName.BUYITEMS, BuyItemsSucess);
        vp_GlobalEvent.Unregister("SkillAct", SkillRelease);
        vp_GlobalEvent.Unregister(EventName.UPDATESKILL, UpdateUI);
    }

    public void updateUIData()
    {
        m_curNum = ItemManager.instance.getItemNumById(901);
        UpdateUI();
    }
	// Use this for initialization
	void Start () {
        m_curNum = ItemManager.instance.getItemNumById(901);
        m_buyItem.m_Des = item_use.Instance().getById(901.ToString(), "item_describe");
        m_buyItem.m_Num = item_use.Instance().getIntById(901.ToString(), "item_nub");
        m_buyItem.m_Name = item_use.Instance().getById(901.ToString(), "item_name");
        m_buyItem.m_Price = item_use.Instance().getIntById(901.ToString(), "item_price");
        m_buyItem.m_Type = item_use.Instance().getIntById(901.ToString(), "item_type");
        m_playerdata = vp_GlobalEventReturn<PlayerData>.Send(EventName.GETPLAYERDATA);
        // The button is hidden while the level-lock table marks the big skill as locked;
        // SHOW_BIG_SKILL can reveal it later.
        if (LevelLockManager.Instance().GetInterfaceIsLock(LevelLockManager.btnId_BigSkill))
        {
            SetButtonVisiable(false);
        }
        else
        {
            SetButtonVisiable(true);
        }
        
        UpdateUI();
	}

    void UpdateUI()
    {
        m_TextNum.text = m_curNum.ToString();
    }

    void PlaySkillClick()
    {
        m_curNum = ItemManager.instance.getItemNumById(901);
        // With stock left, the release is only announced through RELEASSKILL; the count itself
        // drops in SkillRelease.
        if (m_curNum > 0)
        {
            vp_GlobalEvent.Send(EventName.RELEASSKILL);
            TimerUtil.In(0.5f, SkillRecover);
        }
        else
        {
            PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_BuyAvatarBombBoard, true);
        }
    }

    private void SkillRecover()
    {
    }

    private void SkillRelease()
    {
        // Lowers the local count immediately and sends a -1 change of item m_ItemnID to
        // AddObjectManager, so the shown number does not wait for the inventory.
        m_curNum--;
        GameDefine.ObjectInfo info = new GameDefine.ObjectInfo();
        info.objectType = GameDefine.EN_ObjectType.ObjectItem;
        info.objectNum = -1;
        info.objectId = m_ItemnID;
        AddObjectManager.Instance.AddObjectByObjectInfo(info);
        StartCoroutine("FireDelay");
        UpdateUI();
    }

    
    void BuyItemsSucess()
    {
        // A purchase adds m_Num, the bundle size read from the item table in Start.
        m_curNum += m_buyItem.m_Num;
        UpdateUI();
    }

    IEnumerator FireDelay()
    {
        ItemUseData m_itemData = new ItemUseData();
        m_itemData.Item_type = 9;
        m_itemData.Item_range = item_use.Instance().getIntById(901.ToString(), "item_range");
        m_itemData.Item_damage_lower = item_use.Instance().getIntById(901.ToString(), "item_damage_lower");
        m_itemData.Item_damage_upper = item_use.Instance().getIntById(901.ToString(), "item_damage_upper");
        m_itemData.AddFactor += m_playerdata.HeroData.hero_total_item_power;
        // Grid origin: 6 units ahead of the player and 4 to the left.
        Vector3 m_basepos = m_playerdata.transform.position + m_playerdata.transform.forward * 6f;
        m_basepos -= m_playerdata.transform.right * 4f;
        Vector3 m_target = Vector3.zero;
        for (int i = 0; i < 6; i++)
        {
            m_AvatarBomb[i] = ResoucesLoading.Instance.Instantiate(ResoucesLoading.AVATAR_BOMB);
            // i / 2 picks the column, so i = 0 to 5 gives 0, 0, 4, 4, 8, 8 units to the right. i %
            // 2 picks the row, 0 or 4 units back, giving a 3 × 2 grid. For i = 3 the target is 2
            // units straight ahead of the player.
            m_target = m_basepos + m_playerdata.transform.right * (i / 2) * 4f;
            m_target -= m_playerdata.transform.forward * (i % 2) * 4f;
            // Each bomb spawns 10 units above its target and receives that target through
            // CREATE_AVATARBOMB. With 0.267 s between spawns, the sixth bomb appears about 1.34 s
            // after the first.
            m_AvatarBomb[i].transform.position = m_target + Vector3.up * 10f;
            vp_TargetEvent<DamageInfo.DamageType, ItemUseData, Vector3>.Send(m_AvatarBomb[i], EventName.CREATE_AVATARBOMB, DamageInfo.DamageType.PlayerExplosion, m_itemData, m_target, vp_TargetEventOptions.DontRequireReceiver);
            yield return new WaitForSeconds(0.267f);
        }
    }

    public void SetButtonEnable(bool _value)
    {
        m_SkillButton.interactable = _value;
    }

    public void SetButtonVisiable(bool _value)
    {
        m_SkillButton.gameObject.SetActive(_value);
    }

    public void showButton()
    {
        SetButtonVisiable(true);
    }
}
