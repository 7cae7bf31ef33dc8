/*
 * Builds a hero's stats from two table layers. hero_up gives the level's base values and the
 * experience needed for the next level, and each equipped item adds its equip row plus the
 * equip_up row for its level. LoadHeroData finds the level row and then always calls
 * InitTotalData, which resets the totals to the base values before adding equipment, so totals are
 * rebuilt rather than accumulated. Experience gain, level-ups and equipment upgrades all end in
 * that same rebuild.
 */
using CodeStage.AntiCheat.ObscuredTypes;

//英雄数据：等级属性(hero_up) + 装备加成(equip, equip_up)
public class HeroData
{
    public int hero_ID;
    public int hero_cur_level;
    public float hero_cur_EXP;
    public float hero_MaxEXP;
    public float hero_cur_crit;          //暴击伤害倍数
    public int hero_cur_weaponID;
    public float hero_Energy_max;

    public int hero_total_HP;
    public float hero_total_def;
    public float hero_total_crit;        //暴击率
    public float hero_total_wpn;         //武器伤害加成
    public float hero_total_speed;
    public float hero_total_reload_speed;
    public float hero_total_item_cool;
    public float hero_total_item_power;
    public float hero_total_ExpAdd;
    public float hero_Equip_combat_add;

    private int m_baseHP;
    private float m_baseDef;
    private float m_baseSpeed;
    /// <summary>
    /// For example, 12305 is equip 123 at level 5; a level past 99 carries into the ID.
    /// </summary>
    private ObscuredInt[] m_equipID;     //装备ID = 装备表ID*100+等级

    public HeroData()
    {
    }

    public HeroData(int _roleID, int _level)
    {
        LoadHeroData(_roleID, _level);
    }

    public HeroData(int _roleID, int _level, int _weaponID, ObscuredInt[] _equipID)
    {
        initAllData(_roleID, _level, _weaponID, _equipID);
    }

    public void initAllData(int _roleID, int _level, int _weaponID, ObscuredInt[] _equipID)
    {
        // Must be set before LoadHeroData, because its final InitTotalData reads it.
        m_equipID = _equipID;
        hero_cur_weaponID = _weaponID;
        LoadHeroData(_roleID, _level);
    }

    //按 hero_up 表ID加载
    public void LoadHeroData(int _heroUpID)
    {
        string sid = _heroUpID.ToString();
        LoadHeroData(hero_up.Instance().getIntById(sid, "hero_ID"), hero_up.Instance().getIntById(sid, "hero_LV"));
    }

    public void LoadHeroData(int _roleID, int _level)
    {
        hero_ID = _roleID;
        hero_cur_level = _level;
        int row = FindLevelRow(_roleID, _level);
        // -1 marks a missing level row; the base fields then keep whatever they held before, and
        // HeroAddExp stops levelling.
        hero_MaxEXP = -1;
        if (row >= 0)
        {
            hero_MaxEXP = hero_up.Instance().getFloat(row, "hero_EXP");
            m_baseHP = hero_up.Instance().getInt(row, "hero_HP");
            m_baseDef = hero_up.Instance().getFloat(row, "hero_def");
            m_baseSpeed = hero_up.Instance().getFloat(row, "hero_speed");
            hero_cur_crit = hero_up.Instance().getFloat(row, "hero_crit");
            hero_Energy_max = hero_up.Instance().getFloat(row, "hero_Energy_max");
        }
        InitTotalData();
    }

    private int FindLevelRow(int _roleID, int _level)
    {
        // Linear scan that returns the first row matching both role and level, or -1.
        for (int i = 0; i < hero_up.Instance().num(); i++)
        {
            if (hero_up.Instance().getInt(i, "hero_ID") == _roleID && hero_up.Instance().getInt(i, "hero_LV") == _level)
            {
                return i;
            }
        }
        return -1;
    }

    //加经验，返回是否升级
    public bool HeroAddExp(float _exp)
    {
        hero_cur_EXP += _exp * (1 + hero_total_ExpAdd);
        bool isLevelUp = false;
        // Levels up while experience covers the current requirement and a next-level row exists:
        // at 50 of 100, a gain of 120 gives 170, then a level-up leaves 70, which is checked again
        // against the new requirement.
        while (hero_MaxEXP > 0 && hero_cur_EXP >= hero_MaxEXP && FindLevelRow(hero_ID, hero_cur_level + 1) >= 0)
        {
            hero_cur_EXP -= hero_MaxEXP;
            LoadHeroData(hero_ID, hero_cur_level + 1);
            isLevelUp = true;
        }
        // At the top level, where no next row exists, surplus is cut to the requirement, so 170 of
        // 100 stays at 100.
        if (hero_MaxEXP > 0 && hero_cur_EXP > hero_MaxEXP)
        {
            hero_cur_EXP = hero_MaxEXP;
        }
        return isLevelUp;
    }

    //装备升级，保存玩家装备
    public void UpgradeEquip(int _index, int _levels)
    {
        // Levels add to the last two digits of the encoded ID, so 12305 plus 2 is 12307; m_equipID
        // must be non-null and _index within it.
        m_equipID[_index] += _levels;
        InitTotalData();
        SaveManager.Instance.SavePlayerData(PlayerDataManager.GetInstance().P_playerData);
    }

    public int GetHeroMaxHP()
    {
        return hero_total_HP;
    }

    //重算总属性（去掉战斗BUFF）
    public void InitTotalData()
    {
        hero_total_HP = m_baseHP;
        hero_total_def = m_baseDef;
        hero_total_speed = m_baseSpeed;
        hero_total_crit = 0;
        hero_total_wpn = 0;
        hero_total_reload_speed = 0;
        hero_total_item_cool = 0;
        hero_total_item_power = 0;
        hero_total_ExpAdd = 0;
        hero_Equip_combat_add = 0;
        // Without equipment, the totals stay at the level's base values.
        if (m_equipID == null)
        {
            return;
        }
        for (int i = 0; i < m_equipID.Length; i++)
        {
            int equipID = m_equipID[i] / 100;
            int level = m_equipID[i] % 100;
            string sid = equipID.ToString();
            // Equipment whose type reads -1 adds nothing.
            if (equip.Instance().getIntById(sid, "equip_type") == -1)
            {
                continue;
            }
            hero_Equip_combat_add += equip.Instance().getIntById(sid, "equip_combat");
            AddEquipBonus(_col => equip.Instance().getFloatById(sid, _col));
            hero_total_wpn += equip.Instance().getFloatById(sid, "hero_wpn_add");
            // Only the first equip_up row with this ID and level counts.
            for (int j = 0; j < equip_up.Instance().num(); j++)
            {
                if (equip_up.Instance().getInt(j, "equip_ID") == equipID && equip_up.Instance().getInt(j, "equip_LV") == level)
                {
                    hero_Equip_combat_add += equip_up.Instance().getInt(j, "equip_combat_add");
                    // AddEquipBonus invokes the lambda during this iteration, so it reads row j as
                    // matched.
                    AddEquipBonus(_col => equip_up.Instance().getFloat(j, _col));
                    break;
                }
            }
        }
    }

    //装备及其升级表共有的属性加成
    private void AddEquipBonus(System.Func<string, float> _get)
    {
        // Each source's HP bonus is truncated on its own, so 10.7 adds 10.
        hero_total_HP += (int)_get("hero_HP_add");
        hero_total_def += _get("hero_def_add");
        hero_total_crit += _get("hero_crit_add");
        hero_total_reload_speed += _get("hero_reload_speed_add");
        hero_total_item_cool += _get("hero_item_cool_add");
        hero_total_speed += _get("hero_speed_add");
        hero_total_item_power += _get("hero_item_power_add");
    }
}
