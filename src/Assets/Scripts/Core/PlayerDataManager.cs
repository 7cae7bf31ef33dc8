/*
 * Keeps the player's persistent state in one lazily created shared instance: role and hero stats,
 * three weapon slots, items, gold, diamonds, strength and the audio and aim settings. Saved
 * records are read through SaveManager (LoadPlayerData) or seeded from the initial_info table
 * (initDefaultData). Init then builds the runtime HeroData and the three HeroWeaponData objects
 * from those records and subscribes to game-over and audio events. Currency, experience, weapon
 * and setting changes write back to the record structures, persist them through SaveManager right
 * away, and broadcast refresh events through vp_GlobalEvent. Destory removes the event
 * subscriptions that Init added.
 */
using UnityEngine;
using static GameDefine;
using LogSystem;
using CodeStage.AntiCheat.ObscuredTypes;

public class PlayerDataManager
{
    /// <summary>
    /// Created on first use by GetInstance, under the locker lock.
    /// </summary>
    private static PlayerDataManager m_PlayerDatamanager;
    private static readonly object locker = new object();
    public GameDefine.P_RoleData P_playerData;

    /// <summary>
    /// A single cached HeroData reused by GetHeroDataByLevel, so each call overwrites the object
    /// that the previous call returned.
    /// </summary>
    private HeroData Lv_herodata = null;
    /// <summary>
    /// Gold and diamonds are copied into P_playerinfo when saved, and LoadPlayerData restores them
    /// from it; strength is not copied to P_playerinfo in this class.
    /// </summary>
    private ObscuredInt m_GoldMoney;
    private ObscuredInt m_Diamonds;
    private ObscuredInt m_Strength;
    //角色信息
    public HeroData m_playerData;
    public int m_PlayerweaponID = 1101001;
    /// <summary>
    /// Runtime weapon objects that match P_weaponData slots 0–2 by index; each one is loaded by ID
    /// and bound to m_playerData.
    /// </summary>
    public HeroWeaponData[] m_weaponData;
    public GameDefine.P_WeaponData[] P_weaponData;
    public GameDefine.P_ItemData[] P_itemData;

    public bool m_IsGameOver;
    public int m_battlebuffID;
    public float m_battlebuffValue;//战斗中buffer
    public bool m_IsPlayerShoot;

    public GameDefine.P_PlayerInfo P_playerinfo;
    public GameDefine.P_GameData P_gameData;
    /// <summary>
    /// Every set is mirrored into P_playerinfo and saved at once (see IsPopBuyUI).
    /// </summary>
    private bool m_IsPopBuyUI = true;
    private bool m_isAssistAnim = true;       //自动瞄准开关

    public GameDefine.E_GameState m_gameState;

    private PlayerDataManager()
    {
        m_gameState = GameDefine.E_GameState.E_UI;
        P_playerData = new P_RoleData();
        P_playerData.m_UniqueID = 1;
        // Five equipment slots; initDefaultData writes indexes 0–4, so the array must hold at
        // least five.
        P_playerData.m_equipID = new ObscuredInt[5];
        for (int i = 0; i < 5; i++)
        {
            P_playerData.m_equipID[i] = 0;
        }

        // The weapon and item loops in this class index slots 0–2 directly, so these arrays need
        // at least three entries.
        P_itemData = new GameDefine.P_ItemData[3];
        P_weaponData = new GameDefine.P_WeaponData[3];

        //ROLE表角色ID
        if (P_playerData.m_roleID == 0)
        {
            // A role ID of 0 falls back to the first row of the hero table, and a level at or
            // below 0 falls back to the first row of hero_up.
            P_playerData.m_roleID = (int)hero.Instance().getFloat(0, "hero_ID");
        }
        if (P_playerData.m_level <= 0)
        {
            P_playerData.m_level = (int)hero_up.Instance().getFloat(0, "hero_LV");
        }
        // Created here so initWeapenData and ChangeWeaponInPackage can index the slots before any
        // weapon is loaded.
        m_weaponData = new HeroWeaponData[3];

        m_weaponData[0] = new HeroWeaponData();
        m_weaponData[1] = new HeroWeaponData();
        m_weaponData[2] = new HeroWeaponData();
    }

    public ObscuredInt GoldMoney { get { return m_GoldMoney; } }
    public ObscuredInt Diamonds { get { return m_Diamonds; } }
    public ObscuredInt Strength { get { return m_Strength; } }
    public bool IsPopBuyUI
    {
        get
        {
            return m_IsPopBuyUI;
        }

        set
        {
            m_IsPopBuyUI = value;
            P_playerinfo.m_IsPopBuyUI = m_IsPopBuyUI;
            // LoadPlayerData goes through this setter, so loading also saves the player info once
            // more.
            SaveManager.Instance.SavePlayerInfo(P_playerinfo);
        }
    }

    /// <summary>
    /// The setter goes through SetIsAssistAim, so every change is also saved.
    /// </summary>
    public bool IsAssistAim { get { return m_isAssistAnim; } set { SetIsAssistAim(value); } }

    private void RegisterAll()
    {

        // BattleOver runs on GAMEOVER; the music and effect flags arrive as bool payloads.
        vp_GlobalEvent.Register(EventName.GAMEOVER, BattleOver);
        vp_GlobalEvent<bool>.Register(EventName.MUSIC, SwitchMusic);
        vp_GlobalEvent<bool>.Register(EventName.EFFECT, SwitchEffect);
    }

    private void UnregisterAll()
    {
        vp_GlobalEvent.Unregister(EventName.GAMEOVER, BattleOver);
        vp_GlobalEvent<bool>.Unregister(EventName.MUSIC, SwitchMusic);
        vp_GlobalEvent<bool>.Unregister(EventName.EFFECT, SwitchEffect);
    }

    public static PlayerDataManager GetInstance()
    {
        // The lock keeps two concurrent first calls from building two instances.
        lock (locker)
        {
            if (m_PlayerDatamanager == null)
            {
                m_PlayerDatamanager = new PlayerDataManager();
            }
        }
        return m_PlayerDatamanager;
    }

    public void Init()
    {
        // The order matters: initPlayerData creates m_playerData, which initWeapenData needs to
        // bind each weapon (it only logs an error when it is null). initItemData then replaces
        // P_itemData with new entries.
        initPlayerData();
        initWeapenData();
        initItemData();
        RegisterAll();
    }

    public void initPlayerData()
    {
        if (m_playerData == null)
        {
            // Because the parameterless HeroData is created here, the null branch of the overload
            // never runs from this path.
            m_playerData = new HeroData();
        }
        initPlayerData(P_playerData);
    }

    public void initPlayerData(GameDefine.P_RoleData _role)
    {
        P_playerData = _role;
        if (m_playerData == null)
        {
            // The slot 0 weapon ID and the equipment IDs are passed along with the role so the
            // hero's stats can include them.
            m_playerData = new HeroData(_role.m_roleID, _role.m_level, P_weaponData[0].m_weaponID, P_playerData.m_equipID);
        }
        if (_role.m_roleID == 0)
        {
            // With no role ID, the hero starts as the first hero-table row at level 1 and ignores
            // the stored level.
            m_playerData.initAllData((int)hero.Instance().getFloat(0, "hero_ID"), 1, P_weaponData[0].m_weaponID, P_playerData.m_equipID);
        }
        else
        {
            m_playerData.initAllData(_role.m_roleID, _role.m_level, P_weaponData[0].m_weaponID, P_playerData.m_equipID);
        }

        m_playerData.hero_cur_EXP = P_playerData.m_curExp;

        // The assist-aim flag is restored from the save each time player data is initialised.
        m_isAssistAnim = SaveManager.Instance.GetAssistAim();
    }


    /// <summary>
    /// Like initPlayerData(_role), but a role ID of 0 is passed through without a fallback, and the
    /// assist-aim setting is not reloaded.
    /// </summary>
    public void SetPlayerData(P_RoleData _data)
    {
        P_playerData = _data;
        if (m_playerData != null)
        {
            m_playerData.initAllData(P_playerData.m_roleID, P_playerData.m_level, P_weaponData[0].m_weaponID, P_playerData.m_equipID);
        }
        else
        {
            m_playerData = new HeroData(P_playerData.m_roleID, P_playerData.m_level, P_weaponData[0].m_weaponID, P_playerData.m_equipID);
        }
        m_playerData.hero_cur_EXP = _data.m_curExp;
    }

    public void initWeapenData()
    {
        initWeapenData(P_weaponData);
    }

    public void initWeapenData(P_WeaponData[] _wpnID)
    {
        if (m_playerData != null)
        {
            for (int i = 0; i < 3; i++)
            {
                // IDs are passed as strings; for example, ID 1101001 becomes "1101001".
                m_weaponData[i].LoadDataById("" + _wpnID[i].m_weaponID);
                m_weaponData[i].PlayerAdd(m_playerData);
            }
        }
        else
        {
            LogSystem.Logger.LogError("playerData is null !!!");
        }
    }

    /// <summary>
    /// Replaces the slot array reference, fills in any missing runtime slot, then reloads all three
    /// and binds them to m_playerData.
    /// </summary>
    public void SetWeaponData(P_WeaponData[] _data)
    {
        P_weaponData = _data;
        if (m_weaponData != null)
        {
            for (int i = 0; i < 3; i++)
            {
                if (m_weaponData[i] == null)
                    m_weaponData[i] = new HeroWeaponData();
                int tmpID = _data[i].m_weaponID;
                m_weaponData[i].LoadDataById(tmpID.ToString());
                m_weaponData[i].PlayerAdd(m_playerData);
            }
        }
    }

    public void ChangeWeaponInPackage(int _pos, int _weaponID)
    {
        // _pos must be 0–2; the saved slot and the runtime object are both updated before
        // everything is persisted.
        P_weaponData[_pos].m_weaponID = _weaponID;
        m_weaponData[_pos].LoadDataById(_weaponID + "");
        m_weaponData[_pos].PlayerAdd(m_playerData);
        SavePlayerData();
    }

    public void initItemData()
    {
        for (int i = 0; i < 3; i++)
        {
            P_itemData[i] = new GameDefine.P_ItemData();
            // Slots get IDs 401, 402 and 403 in order; counts keep the value of a freshly created
            // entry.
            P_itemData[i].m_itemID = 401 + i;
        }
    }

    public HeroData GetHeroDataByLevel(int _level)
    {
        if (Lv_herodata == null)
        {
            // Uses the current role with the requested level; the returned object is shared with
            // later calls.
            Lv_herodata = new HeroData(P_playerData.m_roleID, _level);
        }
        else
        {
            Lv_herodata.LoadHeroData(P_playerData.m_roleID, _level);
        }
        return Lv_herodata;
    }

    public float GetPlayerLevel()
    {
        return m_playerData.hero_cur_level;
    }

    public int GetFirstWeaponIDs()
    {
        // A slot that is missing from a shorter array reports 0 instead of throwing.
        if (P_weaponData.Length > 0)
            return P_weaponData[0].m_weaponID;
        return 0;
    }

    public int GetSecondWeaponIDs()
    {
        if (P_weaponData.Length > 1)
            return P_weaponData[1].m_weaponID;
        return 0;
    }

    public int GetThirdWeaponIDs()
    {
        if (P_weaponData.Length > 2)
            return P_weaponData[2].m_weaponID;
        return 0;
    }

    public bool IsEquipedWeapon(int id)
    {
        // Missing slots report 0, so an id of 0 matches when the weapon array holds fewer than
        // three entries.
        if (id == this.GetFirstWeaponIDs())
            return true;
        if (id == this.GetSecondWeaponIDs())
            return true;
        if (id == this.GetThirdWeaponIDs())
            return true;
        return false;
    }

    /// <summary>
    /// 更改玩家身上的金币数量
    /// </summary>
    /// <param name="_value">金币变化量，可正可负</param>
    /// <returns>此次修改是否生效</returns>
    public bool MoneyChange(ObscuredInt _value)
    {
        //超出就变为上限
        if (m_GoldMoney + _value > 9999999)
        {
            // Going over the cap clamps gold to 9999999 yet returns false, with no event or save;
            // for example, 9999990 + 20 stores 9999999.
            m_GoldMoney = 9999999;
            return false;
        }
        //返回假  修改失败
        if (m_GoldMoney + _value < 0)
        {
            // A result below zero leaves the balance untouched; for example, 50 + (-80) returns
            // false and gold stays 50.
            return false;
        }
        //修改数值
        m_GoldMoney += _value;
        vp_GlobalEvent.Send(EventName.PLAYERDATACHANGE);
        vp_GlobalEvent.Send(EventName.WEAPONUIREFRESH);
        // Gold is saved as part of P_playerinfo inside SavePlayerData, together with all the other
        // records.
        SavePlayerData();
        return true;
    }
    //判断当前金额是否足够
    public bool MoneyEnough(ObscuredInt _value)
    {
        // An exact balance is enough: 100 against a cost of 100 gives 0, which is not below zero.
        if ((int)m_GoldMoney - _value < 0)
        {
            return false;
        }
        return true;
    }
    public bool StrengthChange(ObscuredInt _value)
    {
        // The value is added before the check, so an overdraw empties strength instead of being
        // refused: 3 + (-5) stores 0 and returns false. There is no upper cap and no save here.
        m_Strength += _value;
        if (m_Strength < 0)
        {
            m_Strength = 0;
            return false;
        }
        vp_GlobalEvent.Send(EventName.PLAYERDATACHANGE);
        return true;
    }

    public bool DiamondsChange(ObscuredInt _value)
    {
        // Uses the same 9999999 cap and negative-result rules as MoneyChange.
        if ((int)m_Diamonds + _value > 9999999)
        {
            m_Diamonds = 9999999;
            return false;
        }
        if ((int)m_Diamonds + _value < 0)
        {
            return false;
        }
        m_Diamonds += _value;
        P_playerinfo.m_Diamonds = m_Diamonds;
        vp_GlobalEvent.Send(EventName.PLAYERDATACHANGE);
        // Only the player info is saved here, not the other records.
        SaveManager.Instance.SavePlayerInfo(P_playerinfo);
        if (_value < 0)
        {
            //扣钻统计
            UDActMgr.Instance.StatisticsData(EN_CDTYPE.CostDiamond, (int)_value);
        }
        return true;
    }

    public bool AddExp(ObscuredFloat _value)
    {
		// Negative experience, or a hero whose maximum experience is negative, is refused before
		// any change.
		if ((float)_value < 0)
		{
			return false;
		}
		if ((float)m_playerData.hero_MaxEXP < 0)
		{
			return false;
		}
        bool ret = m_playerData.HeroAddExp(_value);
        // The new experience and level are copied back and saved even when HeroAddExp returns
        // false.
        P_playerData.m_curExp = (int)m_playerData.hero_cur_EXP;
        P_playerData.m_level = (int)m_playerData.hero_cur_level;
        vp_GlobalEvent.Send(EventName.PLAYERDATACHANGE);

        SaveManager.Instance.SavePlayerData(GetInstance().P_playerData);
        if (ret)
            return true;
        return false;
    }

    public bool SetIsAssistAim(bool value)
    {
        m_isAssistAnim = value;
        SaveManager.Instance.SaveAssistAim(value);
        // Returns the value that was just stored, read back through the property.
        return IsAssistAim;
    }

    #region 战斗事件及统计事件接收与运行
    //开始战斗事件  等待收集
    public void GameBegin()
    {
        // Enters gameplay and clears the flags that BattleOver left set.
        m_gameState = GameDefine.E_GameState.E_GamePlay;
        m_IsGameOver = false;
        m_IsPlayerShoot = false;
    }


    /// <summary>
    /// Runs on the GAMEOVER event; it clears the battle buff and shooting state before telling the
    /// battle UI.
    /// </summary>
    public void BattleOver()
    {
        m_IsPlayerShoot = false;
        m_battlebuffID = 0;
        m_battlebuffValue = 0;
        m_IsGameOver = true;
        m_gameState = GameDefine.E_GameState.E_GameOver;
        BattleUIManager.Instance.GameOver();
    }

    #endregion


    #region 设置相关 c
    /// <summary>
    /// effect音效开关
    /// </summary>
    /// <param name="_value"></param>
    void SwitchEffect(bool _value)
    {
        // True means effects are off; all playing effects are paused, and false resumes them.
        P_playerinfo.m_IsEffectclose = _value;
        AudioMusicManager.IsEffectClose = _value;
        if (_value)
        {
            AudioMusicManager.PauseAllEffect();
        }
        else
        {
            AudioMusicManager.RecoverAllEffect();
        }

        SaveManager.Instance.SavePlayerInfo(GetInstance().P_playerinfo);
    }

    /// <summary>
    /// 音乐开关
    /// </summary>
    /// <param name="_value"></param>
    void SwitchMusic(bool _value)
    {
        P_playerinfo.m_IsMusicClose = _value;
        AudioMusicManager.IsMusicClose = _value;

        SaveManager.Instance.SavePlayerInfo(GetInstance().P_playerinfo);
        // Other listeners get the same flag through MUSICSTOP after the setting is saved.
        vp_GlobalEvent<bool>.Send(EventName.MUSICSTOP, _value);
    }
    #endregion


    #region 背包及道具 c
    /// <summary>
    /// 道具增加
    /// </summary>
    /// <param name="_id"></param>
    public void AddItemNum(ObscuredInt _id, ObscuredInt _num)
    {
        // Every entry with a matching ID is increased; an unknown ID changes nothing, and nothing
        // is saved here.
        for (int i = 0; i < P_itemData.Length; i++)
        {
            if ((int)P_itemData[i].m_itemID == (int)_id)
            {
                P_itemData[i].m_itemNum += _num;
            }
        }
    }
    #endregion



    #region 存储 c
    /// <summary>
    /// 存储玩家数据
    /// </summary>
    public void SavePlayerData()
    {
        SaveManager.Instance.SavePlayerData(P_playerData);
        SaveManager.Instance.SaveWeaponData(P_weaponData);
        SaveManager.Instance.SaveItemData(P_itemData);
        // The currency fields are copied into the player info first, so the save carries the
        // current balances.
        P_playerinfo.m_Diamonds = m_Diamonds;
        P_playerinfo.m_GoldMoney = m_GoldMoney;
        SaveManager.Instance.SavePlayerInfo(P_playerinfo);
        SaveManager.Instance.SaveGameData(P_gameData);
    }

    /// <summary>
    /// 加载玩家数据
    /// </summary>
    public void LoadPlayerData()
    {
        P_playerData = SaveManager.Instance.LoadPlayerData();
        // The weapon and item arrays are replaced only when the save returns one; otherwise the
        // arrays built in the constructor stay.
        if (SaveManager.Instance.LoadWeapondata() != null)
        {
            P_weaponData = SaveManager.Instance.LoadWeapondata();
        }
        if (SaveManager.Instance.LoadItemData() != null)
        {
            P_itemData = SaveManager.Instance.LoadItemData();
        }
        P_playerinfo = SaveManager.Instance.LoadPlayerInfo();
        GetInstance().IsPopBuyUI = (bool)P_playerinfo.m_IsPopBuyUI;
        // The currency fields are restored from the loaded player info.
        m_Diamonds = P_playerinfo.m_Diamonds;
        m_GoldMoney = P_playerinfo.m_GoldMoney;
        P_gameData = SaveManager.Instance.LoadGameData();
        SaveManager.Instance.loadLuckBag();
    }

    public void initDefaultData()
    {
        // The starting hero is a hero_up row chosen by hero_all_ID from the first initial_info
        // row; role ID and level both come from that row.
        float hero_all_id = initial_info.Instance().getFloat(0, "hero_all_ID");
        P_playerData.m_roleID = (int)hero_up.Instance().getFloatById("" + hero_all_id, "hero_ID");
        P_playerData.m_curExp = (int)initial_info.Instance().getInt(0, "hero_EXP");
        P_playerData.m_level = (int)hero_up.Instance().getFloatById("" + hero_all_id, "hero_LV");

        P_playerinfo.m_Diamonds = (ObscuredInt)initial_info.Instance().getInt(0, "diamond_nub");
        P_playerinfo.m_GoldMoney = (ObscuredInt)initial_info.Instance().getInt(0, "gold_nub");
        P_playerinfo.m_TouchSen = (ObscuredInt)initial_info.Instance().getInt(0, "sensitivity");
        // Screens 1000 pixels wide or narrower get a sensitivity of 60 instead of the table value.
        if (UnityEngine.Screen.width <= 1000)
        {
            P_playerinfo.m_TouchSen = 60;
        }
        m_Diamonds = P_playerinfo.m_Diamonds;
        m_GoldMoney = P_playerinfo.m_GoldMoney;

        P_playerinfo.m_IsMusicClose = false;
        // A table value of 0 means music starts switched off; the same rule applies to sound
        // effects below.
        if (initial_info.Instance().getInt(0, "music") == 0)
        {
            P_playerinfo.m_IsMusicClose = true;
        }
        P_playerinfo.m_IsEffectclose = false;
        if (initial_info.Instance().getInt(0, "sound_effect") == 0)
        {
            P_playerinfo.m_IsEffectclose = true;
        }
        P_playerinfo.m_IsPopBuyUI = true;

        P_playerData.m_equipID[0] = initial_info.Instance().getInt(0, "equip_all_ID1");
        P_playerData.m_equipID[1] = initial_info.Instance().getInt(0, "equip_all_ID2");
        P_playerData.m_equipID[2] = initial_info.Instance().getInt(0, "equip_all_ID3");
        P_playerData.m_equipID[3] = initial_info.Instance().getInt(0, "equip_all_ID4");
        P_playerData.m_equipID[4] = initial_info.Instance().getInt(0, "equip_all_ID5");

        P_weaponData[0].m_weaponID = initial_info.Instance().getInt(0, "wpn_all_ID1");
        P_weaponData[1].m_weaponID = initial_info.Instance().getInt(0, "wpn_all_ID2");
        P_weaponData[2].m_weaponID = initial_info.Instance().getInt(0, "wpn_all_ID3");

        P_itemData[0].m_itemID = initial_info.Instance().getInt(0, "item_ID1");
        P_itemData[0].m_itemNum = initial_info.Instance().getInt(0, "item_nub1");

        P_itemData[1].m_itemID = initial_info.Instance().getInt(0, "item_ID2");
        P_itemData[1].m_itemNum = initial_info.Instance().getInt(0, "item_nub2");

        P_itemData[2].m_itemID = initial_info.Instance().getInt(0, "item_ID3");
        P_itemData[2].m_itemNum = initial_info.Instance().getInt(0, "item_nub3");

        P_gameData.m_level_no_s = initial_info.Instance().getInt(0, "level_no");

        for (int i = 0; i < 3; i++)
        {
            // A slot ID of -1 stops the upgrade loop, so the slots after it get no part levels.
            if (P_weaponData[i].m_weaponID == -1)
                break;
            // Integer division gives the weapon type; for example, 1101001 / 1000 = 1101.
            int tmptype = P_weaponData[i].m_weaponID / 1000;
            // The keys are "wpn_lv1" to "wpn_lv3", one for each slot.
            int level = initial_info.Instance().getInt(0, "wpn_lv" + (i + 1));

            for (int j = 0; j < WeaponDataManager.WEAPONPARTALLNUM; j++)
            {
                // Every part of the weapon type is raised by the table level minus one; for
                // example, a level of 3 adds 2.
                WeaponDataManager.instance.AddPartLevel(tmptype, j, level - 1);
            }
        }

        int autoaim = initial_info.Instance().getInt(0, "aim_assist");
        // A table value of 1 turns aim assist on; any other value turns it off, and the choice is
        // saved.
        SetIsAssistAim(autoaim == 1);
        SaveManager.Instance.saveWeaponLevel();
        SaveManager.Instance.saveWeaponLock();
    }

    #endregion

    public void Destory()
    {
        // Removes the three handlers that Init registered.
        UnregisterAll();
    }
}
