/*
 * Builds the upgrade view of one piece of equipment from config tables. The constructor reads base
 * stats from the equip table, finds the highest-level row in the equip_up table and sets the max
 * flag. SetUpData then fills the current and next level rows for the level held in m_mainData.
 * Callers must run SetUpData, directly or through LevelUp or OnceMaxLevel, before any check that
 * reads m_nowData, because its material array stays null until then. The checks compare the
 * player's gold and material counts against the current row.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;

public class EquipUIData
{
    /// <summary>
    /// One level of equipment data: in m_mainData it holds the id, the tracked level and the base
    /// stats, and in the other fields a row from the upgrade table.
    /// </summary>
    public struct ST_EQUIPINFO
    {
        public int m_id;
        public ObscuredInt m_level;
        public int m_power;

        public int m_type;
        public string m_name;

        public int m_hp;
        public float m_defense;
        public float m_crit;
        public float m_reloadSpeed;
        public float m_cool;
        public float m_heroSpeed;
        public float m_itemPower;
        public float m_hero_wpn;

        public ObscuredInt m_need_gold;//升级需要的金币
        public ObscuredInt m_need_diamond;//升级需要的钻石
        public ObscuredInt m_request_count;//升级需要的物品数量
        /// <summary>
        /// Holds m_request_count entries, read from the cost table's numbered object columns.
        /// </summary>
        public ST_EQUIPREQUESTINFO[] m_request_maters;//升级需要的物品

        public float m_success;

        public string m_costID;
    }

    public struct ST_EQUIPREQUESTINFO
    {
        public ObscuredInt m_id;
        public ObscuredInt m_count;
    }

    /// <summary>
    /// After construction only m_level changes here; m_nowData and m_nextData are rebuilt from it
    /// by SetUpData.
    /// </summary>
    public ST_EQUIPINFO m_mainData;
    public ST_EQUIPINFO m_nowData;
    public ST_EQUIPINFO m_nextData;
    public ST_EQUIPINFO m_maxData;

    /// <summary>
    /// Set true once the tracked level reaches the top row's level; nothing in this class sets it
    /// back to false.
    /// </summary>
    public bool m_isMax;

    public EquipUIData(int id)
    {
        string sid = id.ToString();
        m_mainData.m_level = 1;
        m_mainData.m_id = id;
        m_mainData.m_type = equip.Instance().getIntById(sid, "equip_type");
        m_mainData.m_name = equip.Instance().getById(sid, "equip_name");
        m_mainData.m_power = equip.Instance().getIntById(sid, "equip_combat");
        m_mainData.m_hp = equip.Instance().getIntById(sid, "hero_HP_add");
        m_mainData.m_defense = equip.Instance().getFloatById(sid, "hero_def_add");
        m_mainData.m_crit = equip.Instance().getFloatById(sid, "hero_crit_add");
        m_mainData.m_reloadSpeed = equip.Instance().getFloatById(sid, "hero_reload_speed_add");
        m_mainData.m_cool = equip.Instance().getFloatById(sid, "hero_item_cool_add");
        m_mainData.m_heroSpeed = equip.Instance().getFloatById(sid, "hero_speed_add");
        m_mainData.m_itemPower = equip.Instance().getFloatById(sid, "hero_item_power_add");
        m_mainData.m_hero_wpn = equip.Instance().getFloatById(sid, "hero_wpn_add");

        SetMaxData();
        SetEquipMaxState();
    }

    //根据等级判断有几率升级成功
    public bool CanSuccess()
    {
        // Unity's float Range includes both ends, so a rate of 0.3 passes about 30% of rolls and a
        // rate of 1 always passes.
        bool value = UnityEngine.Random.Range(0, 1f) <= m_nowData.m_success;
        return value;
    }

    //判断材料是否足够
    public bool CheckMater()
    {
        // Returns false at the first material the player holds fewer of than required; an empty
        // material list passes.
        for (int i = 0; i < m_nowData.m_request_maters.Length; i++)
        {
            int haveCount = ItemManager.instance.getItemNumById((int)m_nowData.m_request_maters[i].m_id);
            if (haveCount < (int)m_nowData.m_request_maters[i].m_count)
            {
                return false;
            }
        }
        return true;
    }

    //扣除需要的材料
    public void CostMater()
    {
        // Each material is taken by granting a negative amount of it, so a need of 5 becomes
        // objectNum -5.
        for (int i = 0; i < m_nowData.m_request_maters.Length; i++)
        {
            GameDefine.ObjectInfo obj;
            obj.objectId = (int)m_nowData.m_request_maters[i].m_id;
            obj.objectNum = -(int)m_nowData.m_request_maters[i].m_count;
            obj.objectType = GameDefine.EN_ObjectType.ObjectItem;
            AddObjectManager.Instance.AddObjectByObjectInfo(obj);
        }
    }

    public bool IsShowQuickUpgrade()
    {
        // A diamond cost of -1 in the current row marks a level with no diamond upgrade.
        return m_nowData.m_need_diamond != -1;
    }

    public bool CheckUpgradeCondition()
    {
        bool canMoney = true;
        bool canPar = true;

        if (PlayerDataManager.GetInstance().GoldMoney < m_nowData.m_need_gold)
        {
            canMoney = false;
        }

        // Materials are counted only when the row lists some and the equipment is not at max; at
        // max the result is false anyway.
        if (m_nowData.m_request_count > 0 && m_isMax == false)
        {
            for (int i = 0; i < m_nowData.m_request_maters.Length; i++)
            {
                int haveCount = ItemManager.instance.getItemNumById((int)m_nowData.m_request_maters[i].m_id);
                if (haveCount < (int)m_nowData.m_request_maters[i].m_count)
                {
                    canPar = false;
                    break;
                }
            }
        }


        return canMoney && canPar && m_isMax == false;
    }

    //返回装备可升级的最大级数
    public int GetEquipCanUpCout()
    {
        // For example, a top level of 10 and a current level of 3 give 7.
        return m_maxData.m_level - m_nowData.m_level;
    }

    public void LevelUp()
    {
        // The max flag is refreshed before SetUpData because SetUpData loads the next row only
        // while the flag is false; at the top level m_nextData keeps its earlier value.
        m_mainData.m_level++;
        SetEquipMaxState();
        SetUpData();
    }

    public void OnceMaxLevel()
    {
        // Jumps straight to the top level, so SetEquipMaxState always sets the flag and only the
        // current row is reloaded.
        m_mainData.m_level = m_maxData.m_level;
        SetEquipMaxState();
        SetUpData();
    }

    public bool IsMoneyEnough()
    {
        if (PlayerDataManager.GetInstance().GoldMoney >= m_nowData.m_need_gold)
        {
            return true;
        }
        return false;
    }

    public void SetEquipMaxState()
    {
        if (m_mainData.m_level >= m_maxData.m_level)
        {
            m_isMax = true;
        }
    }

    //获取属性额外加成数据
    public float GetOtherInfo(int type, int index)
    {
        // type picks the data set (0 main, 1 current, 2 next, 3 max) and index picks the stat (0
        // crit, 1 reload speed, 2 cool, 3 hero speed, 4 item power); any other type or index
        // yields 0.
        ST_EQUIPINFO info = new ST_EQUIPINFO();
        float value = 0;
        //0:主数据 1：当前 2：下一级 3：满级
        switch (type)
        {
            case 0:
                info = m_mainData;
                break;
            case 1:
                info = m_nowData;
                break;
            case 2:
                info = m_nextData;
                break;
            case 3:
                info = m_maxData;
                break;
        }

        switch (index)
        {
            case 0:
                value = info.m_crit;
                break;
            case 1:
                value = info.m_reloadSpeed;
                break;
            case 2:
                value = info.m_cool;
                break;
            case 3:
                value = info.m_heroSpeed;
                break;
            case 4:
                value = info.m_itemPower;
                break;
        }
        return value;
    }

    public void SetUpData()
    {
        m_nowData = GetEquipInfoById(GetEquipIndexByLevel(m_mainData.m_level));
        if (m_isMax == false)
        {
            m_nextData = GetEquipInfoById(GetEquipIndexByLevel(m_mainData.m_level + 1));
        }
    }
    //根据等级返回Equip表中的Index
    public int GetEquipIndexByLevel(int level)
    {
        // Scans the rows in order and returns the first whose level and equipment id both match,
        // or -1 when none does.
        for (int i = 0; i < equip_up.Instance().num(); i++)
        {
            if (equip_up.Instance().getInt(i, "equip_LV") == level && equip_up.Instance().getInt(i, "equip_ID") == m_mainData.m_id)
            {
                return i;
            }
        }
        return -1;
    }

    public ST_EQUIPINFO GetEquipInfoById(int index)
    {
        ST_EQUIPINFO equip = new ST_EQUIPINFO();

        equip.m_id = equip_up.Instance().getInt(index, "equip_ID");
        equip.m_level = equip_up.Instance().getInt(index, "equip_LV");
        equip.m_power = equip_up.Instance().getInt(index, "equip_combat_add");
        equip.m_hp = equip_up.Instance().getInt(index, "hero_HP_add");
        equip.m_defense = equip_up.Instance().getFloat(index, "hero_def_add");
        equip.m_crit = equip_up.Instance().getFloat(index, "hero_crit_add");
        equip.m_reloadSpeed = equip_up.Instance().getFloat(index, "hero_reload_speed_add");
        equip.m_cool = equip_up.Instance().getFloat(index, "hero_item_cool_add");
        equip.m_heroSpeed = equip_up.Instance().getFloat(index, "hero_speed_add");
        equip.m_itemPower = equip_up.Instance().getFloat(index, "hero_item_power_add");


        equip.m_need_diamond = equip_up.Instance().getInt(index, "equip_diamond");
        equip.m_need_gold = equip_up.Instance().getInt(index, "equip_gold");
        equip.m_costID = equip_up.Instance().get(index, "cost_ID");
        // cost_type holds the number of materials; for example, 2 reads obj_ID_1/obj_nub_1 into
        // slot 0 and obj_ID_2/obj_nub_2 into slot 1.
        equip.m_request_count = cost.Instance().getIntById(equip.m_costID, "cost_type");
        equip.m_request_maters = new ST_EQUIPREQUESTINFO[equip.m_request_count];
        for (int i = 1; i <= equip.m_request_count; i++)
        {
            equip.m_request_maters[i - 1].m_id = cost.Instance().getIntById(equip.m_costID, "obj_ID_" + i);
            equip.m_request_maters[i - 1].m_count = cost.Instance().getIntById(equip.m_costID, "obj_nub_" + i);
        }

        equip.m_success = equip_up.Instance().getFloat(index, "equip_success");

        return equip;
    }

    public void SetMaxData()
    {
        int index = 0;
        int maxLevel = 0;
        // Keeps the row with the highest equip_LV for this equipment; if no row matches, index
        // stays 0 and the table's first row is used.
        for (int i = 0; i < equip_up.Instance().num(); i++)
        {
            if (equip_up.Instance().getInt(i, "equip_ID") == m_mainData.m_id && equip_up.Instance().getInt(i, "equip_LV") > maxLevel)
            {
                maxLevel = equip_up.Instance().getInt(i, "equip_LV");
                index = i;
            }
        }

        m_maxData = GetEquipInfoById(index);
    }
}
