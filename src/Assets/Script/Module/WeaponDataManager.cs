/*
 * Keeps the weapon state as a single shared instance: one sorted dictionary of unlock and "new"
 * records for each weapon category, the weapon shown in the UI, and per-weapon part records that
 * drive upgrades. The selection methods set the category type and list index and turn them into a
 * weapon ID of 1000 + (type+1)*100 + index + 1, which keys the dictionaries and the config tables.
 * Part config IDs follow weaponID*1000 + part*100 + level, so an upgrade adds 1 to a stored ID and
 * max checks read its last two digits. ChosePartByWeapon must run before the cost and upgrade
 * checks, because they read the m_curPartData it fills. Changes are announced through
 * vp_GlobalEvent and persisted through PlayerPrefs-backed helpers.
 */
using UnityEngine;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;

public class WeaponDataManager
{
    #region ---field与property---
    /// <summary>
    /// Set to true only inside saveDiction, and never set back to false, so IsHaveFiveStarGun
    /// reports true only after a save has seen an unlocked five-star weapon.
    /// </summary>
    private bool m_haveFiveStarGun = false;

    /// <summary>
    /// Public and mutable: weponChange overwrites WEAPONNUM with the size of the current category.
    /// Every index built as type*WEAPONNUM + index reads whatever value it last received.
    /// </summary>
    public static int WEAPONALLNUM = 18;
    public static int WEAPONNUM = 4;
    public static int WEAPON_TYPE_NUM = 4;
    /// <summary>
    /// Highest part level. Compared against the last two digits of a part config ID, so it must
    /// stay below 100 for that encoding to hold.
    /// </summary>
    public static int WEAPONMAXLEVEL = 40;
    /// <summary>
    /// Number of part kinds. It matches the seven EN_WEAPONPART values, which run from 1 to 7.
    /// </summary>
    public static int WEAPONPARTALLNUM = 7;
    /// <summary>
    /// The three category sizes are the counts that loadDiction and saveDiction use. They are also
    /// the loop bounds for the per-category scans.
    /// </summary>
    private int WEAPON_TUJI_NUM = 6;//突击枪个数
    private int WEAPON_SNIPER_NUM = 6;//狙击枪个数
    private int WEAPON_MACHINE_NUM = 6;//机枪个数

    public static int WEAPONCOMPARELEVEL = 0;
    public static int WEAPONCOMPAREMAX = 1;
    /// <summary>
    /// Takes WEAPONCOMPARELEVEL or WEAPONCOMPAREMAX. It is changed only through
    /// weaponChangeCompareMode, which refreshes the UI when the value changes.
    /// </summary>
    public int m_compareModel = WEAPONCOMPARELEVEL;
    /// <summary>
    /// These prefixes form the persistence keys, with "Id" or "lock" appended. loadDiction also
    /// compares against them to choose the ID base 11, 12 or 13.
    /// </summary>
    private string KeyTujiGun = "tujiGun";
    private string KeySniperGun = "sniperGun";
    private string KeyMachineGun = "machineGun";


    /// <summary>
    /// 武器属性结构
    /// </summary>
    public class CL_WEAPONINFO
    {
        /// <summary>
        /// Dictionary key and stored ID, e.g. 1101 for the first weapon of type 0.
        /// </summary>
        public int m_id;
        //武器ID
        public bool m_isLock;
        //是否锁定
        public int m_star;
        //武器星级
        public int m_partsNum;
        //配件数
        public int m_obtainState;
        //获得状态 0未获得 1新获得 2已经现实
        public ObscuredInt[] m_weaponParts;

        /// <summary>
        /// Wraps m_isLock directly, so setting Lock is the same as writing the field.
        /// </summary>
        public bool Lock
        {
            set { m_isLock = value; }
            get { return m_isLock; }
        }
    }
    //当前UI显示的武器
    public CL_WEAPONINFO m_curUiWeapon = null;
    //当前武器
    public CL_WEAPONINFO m_curWeapon = null;
    public bool m_showAllWeapon = false;
    /// <summary>
    /// Index within the current category, starting at 0. Together with m_currentWeaponType it
    /// determines getWeaponId.
    /// </summary>
    public int m_currentUiWeapon = 0;
    //当前的一级武器类型
    public int m_currentWeaponType = 0;

    /// <summary>
    /// Flat index of the shown weapon across categories: type*WEAPONNUM + index. With 6 weapons per
    /// category, type 1 index 2 gives 8.
    /// </summary>
    public int m_currentDataIndex = 0;

    //所有武器数据
    public SortedDictionary<int, CL_WEAPONINFO> m_dicWeaponTuji = null;
    public SortedDictionary<int, CL_WEAPONINFO> m_dicWeaponSniper = null;
    public SortedDictionary<int, CL_WEAPONINFO> m_dicWeaponMachine = null;
    public SortedDictionary<int, CL_WEAPONINFO> m_dicWeaponShot = null;

    /// <summary>
    /// 涉及到UI修改配件，制作临时存储结构
    /// </summary>
    public ST_SAVEPARTS[] m_parts;
    #endregion

    #region public 对象
    /// <summary>
    /// Row for the selected part at its current level, filled by ChosePartByWeapon. The cost,
    /// diamond and success checks all read it.
    /// </summary>
    public ST_WEAPONPART m_curPartData;
    /// <summary>
    /// Row for the next level of the same part. At max level it repeats the current row.
    /// </summary>
    public ST_WEAPONPART m_nextPartData;
    public WeaponDataManager.EN_WEAPONPART CurPartIndex = WeaponDataManager.EN_WEAPONPART.Barrel;
    #endregion

    #region ---武器属性结构---
    /// <summary>
    /// Values start at 1, so a value minus 1 is the index into ST_SAVEPARTS.m_level. Methods taking
    /// a 1-based partID cast straight to this enum.
    /// </summary>
    public enum EN_WEAPONPART
    {
        Barrel = 1,//枪管  
        Magazine,//弹夹
        GunBody,//枪身
        GunStock,//枪托
        GunSight,//瞄准镜
        GunTrigger,//扳机
        Grip,//手套
    };

    public struct ST_WEAPONREQUESTINFO
    {
        public ObscuredInt m_id;
        public ObscuredInt m_count;
    };
    /// <summary>
    /// One record per weapon. Each entry of m_level holds a full part config ID rather than a bare
    /// level, so adding 1 to it moves to the next level's row.
    /// </summary>
    public struct ST_SAVEPARTS
    {
        public ObscuredInt m_weaponUniteID;//武器表Id
        public ObscuredInt m_weaponUniteCount;//武器总的配件的数量
        public ObscuredInt m_count;//配件数量
        public ObscuredInt[] m_level;//当前零件等级
    }
    /// <summary>
    /// A flat copy of one wpn_parts row plus its cost row. m_requestMaters is left null when the
    /// cost row lists no materials.
    /// </summary>
    public struct ST_WEAPONPART
    {
        public int m_id;
        public ObscuredInt m_level;
        public int m_combat;
        public int m_attack;
        public float m_penetrate;
        public float m_crit;
        public float m_rateSpeed;
        public float m_size;
        public float m_reloadSpeed;
        public float m_accuracy;
        public float m_recoil;
        public ObscuredInt m_needGold;
        public ObscuredInt m_needDiamond;
        public ObscuredInt m_reqestCount;
        public ST_WEAPONREQUESTINFO[] m_requestMaters;
        public float m_success;
        public string m_costID;
    };
    #endregion

    #region ---单例---
    /// <summary>
    /// Created eagerly. With the private constructor it is the only instance, and every method here
    /// operates on shared state.
    /// </summary>
    public static readonly WeaponDataManager instance = new WeaponDataManager();

    private WeaponDataManager()
    {
    }
    #endregion

    #region ---方法---

    /// <summary>
    /// Must run before anything reads the dictionaries. It replaces them with new empty ones, which
    /// loadDiction's Add calls need, then triggers the cached load.
    /// </summary>
    public void weaponDataInitLocal()
    {
        m_dicWeaponTuji = new SortedDictionary<int, CL_WEAPONINFO>();
        m_dicWeaponSniper = new SortedDictionary<int, CL_WEAPONINFO>();
        m_dicWeaponMachine = new SortedDictionary<int, CL_WEAPONINFO>();
        m_dicWeaponShot = new SortedDictionary<int, CL_WEAPONINFO>();


        //加载缓存数据
        SaveManager.Instance.loadWeaponData();
    }

    /// <summary>
    /// 存档
    /// </summary>
    public void weaponDataSave()
    {
    }

    /// <summary>
    /// 武器是否可以装备武器
    /// </summary>
    public bool weponCanEquip()
    {
        return true;
    }

    /// <summary>
    /// 装备武器
    /// </summary>
    public bool weponEquip()
    {
        // Locked weapons and weapons already in the package are both rejected before anything
        // changes. The equip ID is getWeaponId()*1000 + 1, e.g. 1101001.
        if (m_curUiWeapon.m_isLock)
            return false;
        // 判断
        if (PlayerDataManager.GetInstance().IsEquipedWeapon(getCurrentWeaponWithLevelId()))
            return false;

        // The current category type is used as the package slot, so each category fills its own
        // slot.
        PlayerDataManager.GetInstance().ChangeWeaponInPackage(m_currentWeaponType, getCurrentWeaponWithLevelId());
        vp_GlobalEvent.Send(EventName.WEAPONUIREFRESH);
        vp_GlobalEvent.Send(EventName.WEAPONEQUIPCHANGE);
        return true;
    }

    //武器上一把，切换武器
    public void weponChange(int idsrc)
    {
        // Each category has its own size, so WEAPONNUM is set to that size before the index is
        // clamped. Type 3 keeps the assault count.
        WEAPONNUM = WEAPON_TUJI_NUM;

        switch (m_currentWeaponType)
        {
            case 1:
                WEAPONNUM = WEAPON_SNIPER_NUM;
                break;
            case 2:
                WEAPONNUM = WEAPON_MACHINE_NUM;
                break;
            case 3:
                break;
        }

        int id = m_currentUiWeapon + idsrc;
            
        // Stepping past the end clamps to the last index. In show-all mode, from type 0 it instead
        // moves to type 1 at that same last index: type 0, index 5, +1 gives type 1, index 5.
        if (id >= WEAPONNUM)
        {
            id = WEAPONNUM - 1;
            if (m_showAllWeapon)
            {
                if (m_currentWeaponType < 1)
                    m_currentWeaponType += 1;
                else
                    id = WEAPONNUM - 1;
            }
        }
        else if (id < 0)
        {
            id = 0;
            if (m_showAllWeapon)
            {
                if (m_currentWeaponType > 0)
                    m_currentWeaponType -= 1;
                else
                    id = 0;
            }
        }

        m_currentUiWeapon = id;

        m_currentDataIndex = m_currentWeaponType * WEAPONNUM + m_currentUiWeapon;

        // The ID comes from the type and index just updated. Type 2, index 3 gives 1000 + 300 + 4
        // = 1304.
        int rid = getWeaponId();

        switch (m_currentWeaponType)
        {
            case 0:
                m_curUiWeapon = m_dicWeaponTuji[rid];
                break;
            case 1:
                m_curUiWeapon = m_dicWeaponSniper[rid];
                break;
            case 2:
                m_curUiWeapon = m_dicWeaponMachine[rid];
                break;
        }
    }

    /// <summary>
    /// 选择武器购买类型
    /// </summary>
    public void weponChangeType(int id)
    {
        // Resets the selection to the first weapon of the chosen type. For id 1 the key is 1000 +
        // 200 + 1 = 1201.
        m_currentWeaponType = id;
        m_currentUiWeapon = 0;
        //临时记录当前的索引id
        m_currentDataIndex = m_currentWeaponType * WEAPONNUM + m_currentUiWeapon;

        // Same formula as getWeaponId with the index fixed at 0.
        int rid = 1000 + (id + 1) * 100 + 1;
        switch (m_currentWeaponType)
        {
            case 0:
                m_curUiWeapon = m_dicWeaponTuji[rid];
                break;
            case 1:
                m_curUiWeapon = m_dicWeaponSniper[rid];
                break;
            case 2:
                m_curUiWeapon = m_dicWeaponMachine[rid];
                break;
        }

        vp_GlobalEvent.Send(EventName.WEAPONTYPECHANGE);
    }

    /// <summary>
    /// 选择武器购买  武器列表选择武器
    /// </summary>
    public void weaponGotoIndex(int index)
    {
        // Jumps straight to index within the current type. Type 0 with index 2 looks up key 1103,
        // and the dictionary indexer throws if that key is absent.
        m_currentUiWeapon = index;
        m_currentDataIndex = m_currentWeaponType * WEAPONNUM + m_currentUiWeapon;
        int rid = 1000 + (m_currentWeaponType + 1) * 100 + index + 1;
        switch (m_currentWeaponType)
        {
            case 0:
                m_curUiWeapon = m_dicWeaponTuji[rid];
                break;
            case 1:
                m_curUiWeapon = m_dicWeaponSniper[rid];
                break;
            case 2:
                m_curUiWeapon = m_dicWeaponMachine[rid];
                break;
        }

        vp_GlobalEvent.Send(EventName.WEAPONUIREFRESH);
    }

    //武器是否上锁
    public bool weaponIsLocked()
    {
        return m_curUiWeapon.m_isLock;
    }

    public void weaponUnLock(int id)
    {
        // Recovers the category from the ID: 1201/100 = 12, minus 11 gives type 1. Types 1 and 2
        // also equip the weapon when their package slot is empty, which is checked through a
        // negative slot value.
        int type = (id / 100 - 11);

        if (type == 1)
        {
            if (PlayerDataManager.GetInstance().GetSecondWeaponIDs() < 0)
            {
                // The equipped ID adds the level suffix 1, e.g. 1201 becomes 1201001. The guide
                // event is only sent for the sniper type.
                PlayerDataManager.GetInstance().ChangeWeaponInPackage(type, id * 1000 + 1);
                vp_GlobalEvent<int>.Send("GUIDE_START", 19);
                vp_GlobalEvent.Send(EventName.WEAPONEQUIPCHANGE);
            }
            m_dicWeaponSniper[id].m_isLock = false;
            m_dicWeaponSniper[id].m_obtainState = 1;
        }
        else if (type == 2)
        {
            if (PlayerDataManager.GetInstance().GetThirdWeaponIDs() < 0)
            {
                PlayerDataManager.GetInstance().ChangeWeaponInPackage(type, id * 1000 + 1);
                vp_GlobalEvent.Send(EventName.WEAPONEQUIPCHANGE);
            }
            m_dicWeaponMachine[id].m_isLock = false;
            m_dicWeaponMachine[id].m_obtainState = 1;
        }
        else if (type == 0)
        {
            m_dicWeaponTuji[id].m_isLock = false;
            m_dicWeaponTuji[id].m_obtainState = 1;
        }

        // Lock states are persisted after every unlock, including an ID whose type matches no
        // branch.
        SaveManager.Instance.saveWeaponLock();
    }

    //返回武器id wpn_ID
    public int getWeaponId()
    {
        // Index 0 of type 0 gives 1000 + 100 + 0 + 1 = 1101.
        int id = 1000 + (m_currentWeaponType + 1) * 100 + m_currentUiWeapon + 1;
        return id;
    }

    //返回武器编号 wpn_ID
    public int getCurrentWeaponLevel()
    {
        return 1;
    }

    //获得武器id 及等级
    public int getCurrentWeaponWithLevelId()
    {
        // Shifts the weapon ID three digits and adds the level: 1101*1000 + 1 = 1101001.
        return getWeaponId() * 1000 + getCurrentWeaponLevel();
    }

    //战斗中A键 切换武器时，获取持有武器数量
    public int getWeaponHaveNum()
    {
        int num = 0;
        // Looks each weapon up by consecutive keys starting at 1101, 1201 and 1301. It relies on
        // keys being contiguous, as loadDiction's defaults produce; a gap would throw on lookup.
        for (int i = 0; i < m_dicWeaponTuji.Count; i++)
        {
            if (m_dicWeaponTuji[1101 + i].m_isLock == false)
                num++;
        }

        for (int i = 0; i < m_dicWeaponSniper.Count; i++)
        {
            if (m_dicWeaponSniper[1201 + i].m_isLock == false)
                num++;
        }

        for (int i = 0; i < m_dicWeaponMachine.Count; i++)
        {
            if (m_dicWeaponMachine[1301 + i].m_isLock == false)
                num++;
        }
        return num;
    }

    /// <summary>
    /// 加载任务，武器列表是否有四星突击枪
    /// </summary>
    /// <returns></returns>
    public bool IsHaveFourStarTJGun()
    {
        // Only unlocked weapons count. The star rating comes from the config's highest_star
        // column, not from CL_WEAPONINFO.m_star.
        for (int i = 0; i < WEAPON_TUJI_NUM; i++)
        {
            if (m_dicWeaponTuji[1101 + i].m_isLock == false)
            {
                int str = wpnConfig.Instance().getIntById((1101 + i).ToString(), "highest_star");
                if (str == 4)
                    return true;
            }
        }

        return false;
    }

    /// <summary>
    /// 加载任务，武器列表是否有四星狙击枪
    /// </summary>
    /// <returns></returns>
    public bool IsHaveFourStarJJGun()
    {
        for (int i = 0; i < WEAPON_SNIPER_NUM; i++)
        {
            if (m_dicWeaponSniper[1201 + i].m_isLock == false)
            {
                int str = wpnConfig.Instance().getIntById((1201 + i).ToString(), "highest_star");
                if (str == 4)
                    return true;
            }
        }

        return false;
    }

    /// <summary>
    /// 加载任务 武器列表是否有五星枪
    /// </summary>
    /// <returns></returns>
    public bool IsHaveFiveStarGun()
    {
        return m_haveFiveStarGun;
    }

    /// <summary>
    /// 武器图鉴没解锁
    /// </summary>
    /// <returns></returns>
    public bool IsNoHaveGunById(int id)
    {
        // Same type decoding as weaponUnLock. An ID outside the three categories reports true,
        // meaning not owned.
        int type = (id / 100 - 11);
        switch (type)
        {
            case 0:
                return m_dicWeaponTuji[id].m_isLock;
            case 1:
                return m_dicWeaponSniper[id].m_isLock;
            case 2:
                return m_dicWeaponMachine[id].m_isLock;
        }

        return true;
    }

    public int getWeaponStarLevel(int id)
    {
        return wpnConfig.Instance().getIntById(id.ToString(), "highest_star");
    }
    /// <summary>
    /// Change武器对比模式
    /// </summary>    
    public void weaponChangeCompareMode(int model)
    {
        // An event is sent only on an actual change, so reselecting the active mode does not
        // refresh the UI.
        if (m_compareModel != model)
        {
            m_compareModel = model;
            vp_GlobalEvent.Send(EventName.WEAPONUIREFRESH);
        }
    }

    /// <summary>
    /// 这个等级是 从 11-19 或者 111-119
    /// </summary>
    public int getWeaponLevel(int id)
    {
        // Keeps the last three digits, e.g. 1101001 % 1000 = 1.
        int lv = id % 1000;
        return lv;
    }
    /// <summary>
    /// 获得武器的配件数据_____通过武器ID
    /// </summary>
    public void ChosePartByWeapon(int partID)
    {
        // Records the part kind, loads its current row, then loads the next row. A part ID of
        // 1101205 has level 5, which is below 40, so the next row is 1101206. At level 40 the
        // current row is reused.
        WeaponDataManager.instance.CurPartIndex = (EN_WEAPONPART)partID;
        int _curPartId = GetPartTrueID(partID);
        m_curPartData = SetPartData(_curPartId);
        int _nextId = (_curPartId % 100) < WEAPONMAXLEVEL ? _curPartId + 1 : _curPartId;
        m_nextPartData = SetPartData(_nextId);
    }

    /// <summary>
    /// 通过配私甲表的真实ID，给私佳数据赋值
    /// </summary>
    private ST_WEAPONPART SetPartData(int truePartID)
    {
        ST_WEAPONPART partData = new ST_WEAPONPART();
        // Every field comes from the same wpn_parts row, keyed by the ID as a string. The cost row
        // is then found through that row's cost_ID value.
        partData.m_id = (int)wpn_parts.Instance().getIntById(truePartID.ToString(), "wpn_parts_type");
        partData.m_level = wpn_parts.Instance().getIntById(truePartID.ToString(), "wpn_parts_lv");
        partData.m_combat = wpn_parts.Instance().getIntById(truePartID.ToString(), "wpn_combat_add");
        partData.m_attack = wpn_parts.Instance().getIntById(truePartID.ToString(), "fire_power_add");
        partData.m_penetrate = wpn_parts.Instance().getFloatById(truePartID.ToString(), "penetrate_add");
        partData.m_crit = wpn_parts.Instance().getFloatById(truePartID.ToString(), "crit_add");
        partData.m_rateSpeed = wpn_parts.Instance().getFloatById(truePartID.ToString(), "fire_rate_add");
        partData.m_size = wpn_parts.Instance().getFloatById(truePartID.ToString(), "magazine_size_add");
        partData.m_reloadSpeed = wpn_parts.Instance().getFloatById(truePartID.ToString(), "reload_speed_add");
        partData.m_accuracy = wpn_parts.Instance().getFloatById(truePartID.ToString(), "accuracy_add");
        partData.m_recoil = wpn_parts.Instance().getFloatById(truePartID.ToString(), "recoil_add");
        partData.m_needGold = wpn_parts.Instance().getIntById(truePartID.ToString(), "wpn_up_gold");
        partData.m_needDiamond = wpn_parts.Instance().getIntById(truePartID.ToString(), "wpn_up_diamond");
        partData.m_success = wpn_parts.Instance().getFloatById(truePartID.ToString(), "wpn_success");
        partData.m_costID = wpn_parts.Instance().getById(truePartID.ToString(), "cost_ID");
        partData.m_reqestCount = cost.Instance().getIntById(partData.m_costID, "cost_type");
        // With no requested materials the array stays null. Loops over m_requestMaters are bounded
        // by m_reqestCount, so they are safe to run when it is 0.
        if (partData.m_reqestCount <= 0)
            return partData;
        partData.m_requestMaters = new ST_WEAPONREQUESTINFO[partData.m_reqestCount];
        for (int i = 0; i < partData.m_reqestCount; i++)
        {
            // Cost columns are numbered from 1, as obj_ID_1 and obj_nub_1, while the array index
            // starts at 0.
            partData.m_requestMaters[i].m_id = cost.Instance().getIntById(partData.m_costID, "obj_ID_" + (i + 1).ToString());
            partData.m_requestMaters[i].m_count = cost.Instance().getIntById(partData.m_costID, "obj_nub_" + (i + 1).ToString());
        }

        return partData;
    }

    /// <summary>
    /// 获取零件真实ID
    /// </summary>
    public int GetPartTrueID(int partID)
    {
        // A partID of 0 is treated as the weapon itself and has no part row.
        if (partID == 0)
        {
            return 0;
        }
        int weaponID = getWeaponId();//根据当前武器获取武器ID
        // Converts the 1-based part kind to the 0-based m_level index for the currently shown
        // weapon.
        int truePartID = GetPartID(weaponID, partID-1);
        return truePartID;
    }

    /// <summary>
    /// 获得配件等级数据,传入武器表ID，和配件ID（枪管，弹夹...）
    /// </summary>
    public int GetPartID(int weaponID, int partID)
    {
        // m_parts must be filled before calling. The first record with a matching weapon ID wins,
        // and 0 is returned when none matches.
        for (int i = 0; i < m_parts.Length; ++i)
        {
            if (m_parts[i].m_weaponUniteID == weaponID)
            {
                return m_parts[i].m_level[partID];
            }
        }
        return 0;
    }

    /// <summary>
    /// 为配件添加等级，传递(武器ID，配件类型：1，2，3..., 等级)<PS: 等级可正可负>
    /// </summary>
    public void AddPartLevel(int weaponID, int partID, int addLevel)
    {
        // Unlike GetPartID, this updates every matching record. It does not clamp, so the caller
        // must keep the result within 1..WEAPONMAXLEVEL. Adding 1 to 1101205 gives 1101206.
        for (int i = 0; i < m_parts.Length; ++i)
        {
            if (m_parts[i].m_weaponUniteID == weaponID)
            {
                m_parts[i].m_level[partID] += addLevel;
            }
        }
    }

    /// <summary>
    /// 将当前武器的配件增加指定等级<PS: 等级可正可负>
    /// </summary>
    /// <param name="partID"> 0:枪管, 1:弹夹, 2:枪身-->以后在缺省</param>
    public void SetCurWeaponPartLevel(int partID, int addLevel)
    {
        // This partID is 0-based, so callers holding a 1-based kind pass partID-1.
        int weaponID = getWeaponId();

        AddPartLevel(weaponID, partID, addLevel);
    }

    /// <summary>
    /// 获得配件的索引
    /// </summary>
    public int GetPartConfigID(int weaponID, int partID)
    {
        // Takes a 1-based part kind, so part 1 reads m_level[0].
        int truePartID = GetPartID(weaponID, partID - 1);
        return truePartID;
    }

    //直接把这个武器部件升级到最大级
    public void OnceUpgradeMax(int partID)
    {
        // Raises one level at a time until the last two digits reach WEAPONMAXLEVEL. The loop
        // count caps the steps at 40. No gold, diamond or materials are checked or spent.
        for (int i = 0; i < WEAPONMAXLEVEL; i++)
        {
            if (IsWeaponPartMax(partID))
                break;
            SetCurWeaponPartLevel(partID - 1, 1);
        }
        //成就：武器进级
        SaveManager.Instance.addWeaponUpNum(1);
        SaveManager.Instance.addDailyDataByType(GameDefine.DailyDataType.e_weaponUp, 1);
        SaveManager.Instance.saveWeaponLevel();
    }

    //直接把武器所有部件升级到最大级
    public void OnceUpgradeAllMax()
    {
        // Covers parts 1 to 7. Each call adds its own achievement count and save, so one full
        // upgrade counts seven times.
        for (int i = 0; i < WEAPONPARTALLNUM; i++)
        {
            OnceUpgradeMax(i + 1);
        }
    }

    public bool WeaponPartUpgrade(int partID)
    {
        if (partID == 0)
        {
            return false;
        }
        // Order matters: gold is checked, materials are taken and the counters increase before the
        // random roll. A failed roll therefore still spends them and returns false.
        if (false == IsWeaponPartMax(partID))
        {
            if (IsMoneyEnough() == true)//金额足够
            {
                CostMater();//扣除消耗品
                //成就：武器进级
                SaveManager.Instance.addWeaponUpNum(1);
                SaveManager.Instance.addDailyDataByType(GameDefine.DailyDataType.e_weaponUp,1);
                // Only after a successful roll is the level raised and saved. It expects
                // ChosePartByWeapon to have loaded m_curPartData for this same part.
                if (CanSuccess())//判定是否升级成功
                {
                    GuideManager.Instance().SetGuideModeStatus(1);
                    //升级
                    SetCurWeaponPartLevel(partID-1, 1);
                    SaveManager.Instance.saveWeaponLevel();
                    return true;
                }
                else//没有成功
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// 快捷升级
    /// </summary>
    public bool QuickPartUpgrade(int partID)
    {
        // The level rises by 1 whenever IsDiamondEnough returns true. No random roll is made and
        // no materials are taken.
        if (IsDiamondEnough() == true)
        {
            //成就：武器进级
            SaveManager.Instance.addWeaponUpNum(1);
            SaveManager.Instance.addDailyDataByType(GameDefine.DailyDataType.e_weaponUp, 1);
            //升级
            SetCurWeaponPartLevel(partID-1, 1);
            SaveManager.Instance.saveWeaponLevel();
            return true;
        }
        else
        {
            return false;
        }
    }
    /// <summary>
    /// List 是否显示 快捷升级 那个按钮
    /// 通过钻石判断的
    /// </summary>
    /// <returns></returns>
    public bool IsShowQuickUpgrade()
    {
        // A diamond cost of -1 in the part row means the quick-upgrade button is hidden.
        if (m_curPartData.m_needDiamond == -1)
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// 钻石是否足够
    /// </summary>
    public bool IsDiamondEnough()
    {
        // Sends the negated diamond cost to DiamondsChange and passes on its result.
        if(PlayerDataManager.GetInstance().DiamondsChange(-m_curPartData.m_needDiamond))
            return true;
        return false;
    }
    /// <summary>
    /// 消耗零件
    /// </summary>
    public void CostMater()
    {
        GameDefine.ObjectInfo _item = new GameDefine.ObjectInfo();
        for (int i = 0; i < m_curPartData.m_reqestCount; i++)
        {
            _item.objectId = m_curPartData.m_requestMaters[i].m_id;
            // A negative count is passed to AddObjectManager, so removing the material goes
            // through the usual item-adding path.
            _item.objectNum = -m_curPartData.m_requestMaters[i].m_count;
            _item.objectType = GameDefine.EN_ObjectType.ObjectItem;
            AddObjectManager.Instance.AddObjectByObjectInfo(_item);
        }
    }
    /// <summary>
    /// 判断零件是否充足
    /// </summary>
    public bool CheckMater()
    {
        // Passes only if every required material is held in at least the required count. It
        // returns false at the first shortage.
        for (int i = 0; i < m_curPartData.m_reqestCount; i++)
        {
            int mater_num = ItemManager.instance.getItemNumById(m_curPartData.m_requestMaters[i].m_id);//获得配件数量
            if (mater_num < m_curPartData.m_requestMaters[i].m_count)
            {
                return false;
            }
        }
        return true;
    }
    /// <summary>
    /// 升级判定是否成功
    /// </summary>
    public bool CanSuccess()
    {
        // Draws a float in [0,1] and succeeds when the draw is at or below m_success. A rate of
        // 0.3 succeeds on about 30% of draws, and a rate of 1 always succeeds.
        float value = Random.Range(0, 1.0f);
        bool canSuccess = value <= m_curPartData.m_success ? true : false;
        return canSuccess;
    }
    /// <summary>
    /// 金额是否足够
    /// </summary>
    public bool IsMoneyEnough()
    {
        // Sends the negated gold cost to MoneyChange. GoldEnough instead asks MoneyEnough, which
        // is the variant that IsPartUp uses.
        if(PlayerDataManager.GetInstance().MoneyChange(-m_curPartData.m_needGold))
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// 武器部件是不是用户现在有的最大值
    /// </summary>
    public bool IsWeaponPartMax(int partID)
    {
        if (partID == 0)//==0，为武器本身
        {
            return false;
        }
        // Reads the stored config ID for this part on the shown weapon. An ID of 1101240 gives 40,
        // which counts as max.
        int truePartId = GetPartTrueID(partID);//用户现在有的部件
        return truePartId%100 >= WEAPONMAXLEVEL ? true : false;
    }

    /// <summary>
    /// 该武器所有提升都是最大级, 返回 true
    /// 只要有一个没有提升到最大级的 就是false
    /// </summary>
    public bool IsWeaponPartAllMax()
    {
        // Returns false at the first part that is not at max. It returns true only when all seven
        // are at max.
        for (int i = 0; i < WEAPONPARTALLNUM; i++)
        {
            if (!IsWeaponPartMax(i + 1))
            {
                return false;
            }
        }
        return true;
    }
    /// <summary>
    /// 获得零件图像索引
    /// </summary>
    public Sprite GetPartIcon(int partID)
    {
        int weaponID = getWeaponId();
        // The icon name comes from the weapon row's numbered column, e.g. partID 3 reads
        // wpn_parts_3.
        string partName = wpnConfig.Instance().getById(weaponID.ToString(), "wpn_parts_" + partID.ToString());
        return IconManager.Instance.GetSpriteByImgName(partName);
    }

    /// <summary>
    /// 选择零件
    /// </summary>
    public void ChoosePart(EN_WEAPONPART index)
    {
        CurPartIndex = index;
    }
    /// <summary>
    /// 获得最大等级零件的索引ID
    /// </summary>
    public int GetPartMaxLevel(int partID)
    {
        if (partID == 0)
        {
            return 0;
        }
        int weaponID = getWeaponId();
        // Builds the level-40 row ID: weapon 1101, part 2 gives 1101*1000 + 200 + 40 = 1101240.
        int _retId = weaponID * 1000 + (partID) * 100 + WEAPONMAXLEVEL;
        return _retId;
    }
    /// <summary>
    /// 获得武器零件当前属性加成
    /// PS:穿透，暴击，射速，重装，精准，后坐 类型的Float
    /// </summary>
    public float GetPartCurAttachAttr(int weaponID, int weaponIndex, EN_WEAPONPART partIndex)
    {
        // Each part kind adds one stat column, e.g. Barrel reads penetrate_add. An enum value
        // outside the seven cases leaves the result at -1.
        int _trueId = GetPartID(weaponID, (int)partIndex - 1);
        float _ret = -1;
        switch (partIndex)
        {
            case EN_WEAPONPART.Barrel:
                _ret = wpn_parts.Instance().getFloatById(_trueId.ToString(), "penetrate_add");
                break;
            case EN_WEAPONPART.Magazine:
                _ret = wpn_parts.Instance().getFloatById(_trueId.ToString(), "magazine_size_add");
                break;
            case EN_WEAPONPART.GunBody:
                _ret = wpn_parts.Instance().getFloatById(_trueId.ToString(), "crit_add");
                break;
            case EN_WEAPONPART.GunStock:
                _ret = wpn_parts.Instance().getFloatById(_trueId.ToString(), "recoil_add");
                break;
            case EN_WEAPONPART.GunSight:
                _ret = wpn_parts.Instance().getFloatById(_trueId.ToString(), "accuracy_add");
                break;
            case EN_WEAPONPART.GunTrigger:
                _ret = wpn_parts.Instance().getFloatById(_trueId.ToString(), "fire_rate_add");
                break;
            case EN_WEAPONPART.Grip:
                _ret = wpn_parts.Instance().getFloatById(_trueId.ToString(), "reload_speed_add");
                break;
        }
        return _ret;
    }
    /// <summary>
    /// 获取武器配件在指定等级的数值
    /// </summary>
    /// <param name="weaponID">武器Id--表Id</param>
    /// <param name="partIndex">配件类型</param>
    /// <param name="level">指定配件等级</param>
    /// <returns></returns>
    public float GetPartAttachByLevel(int weaponID, EN_WEAPONPART partIndex, int level)
    {
        // Only the upper bound is clamped. The row ID is then built directly, so weapon 1101,
        // GunBody (3), level 10 reads row 1101310.
        if (level > WEAPONMAXLEVEL)
        {
            level = 40;
        }
        int _trueId = weaponID * 1000 + (int)partIndex * 100 + level;
        float _ret = -1;
        switch (partIndex)
        {
            case EN_WEAPONPART.Barrel:
                _ret = wpn_parts.Instance().getFloatById(_trueId.ToString(), "penetrate_add");
                break;
            case EN_WEAPONPART.Magazine:
                _ret = wpn_parts.Instance().getFloatById(_trueId.ToString(), "magazine_size_add");
                break;
            case EN_WEAPONPART.GunBody:
                _ret = wpn_parts.Instance().getFloatById(_trueId.ToString(), "crit_add");
                break;
            case EN_WEAPONPART.GunStock:
                _ret = wpn_parts.Instance().getFloatById(_trueId.ToString(), "recoil_add");
                break;
            case EN_WEAPONPART.GunSight:
                _ret = wpn_parts.Instance().getFloatById(_trueId.ToString(), "accuracy_add");
                break;
            case EN_WEAPONPART.GunTrigger:
                _ret = wpn_parts.Instance().getFloatById(_trueId.ToString(), "fire_rate_add");
                break;
            case EN_WEAPONPART.Grip:
                _ret = wpn_parts.Instance().getFloatById(_trueId.ToString(), "reload_speed_add");
                break;
        }
        return _ret;
    }
    /// <summary>
    /// 获得武器零件最大属性加成
    /// PS:穿透，暴击，射速，重装，精准，后坐 类型的Float
    /// </summary>
    public float GetPartMaxAttachAttr(int weaponID, EN_WEAPONPART partIndex)
    {
        return GetPartAttachByLevel(weaponID, partIndex, WEAPONMAXLEVEL);
    }
    /// <summary>
    /// 计算武器当前攻击力
    /// 累加每一个零件武器对攻击力的加成
    /// </summary>
    public int GetWeaponCurAttack(int weaponID, int weaponIndex)
    {
        int _ret = 0;
        // Adds fire_power_add from each part's current row. Index i is already 0-based here.
        for (int i = 0; i < WEAPONPARTALLNUM; i++)
        {
            int _id = GetPartID(weaponID, i);
            _ret += wpn_parts.Instance().getIntById(_id.ToString(), "fire_power_add");
        }
        return _ret;
    }
    /// <summary>
    /// 计算武器指定等级的攻击力
    /// 累加每一个零件武器对攻击力的加成
    /// </summary>
    public int GetWeaponAttackByLevel(int weaponID, int level)
    {
        if (level > WEAPONMAXLEVEL)
        {
            level = WEAPONMAXLEVEL;
        }
        int _ret = 0;
        int _tId = weaponID * 1000;
        // Puts all seven parts at the same level. For weapon 1101 at level 5 it sums rows 1101105,
        // 1101205, … through 1101705.
        for (int i = 0; i < WEAPONPARTALLNUM; i++)
        {
            int _id = _tId + (i + 1)*100 + level;
            _ret += wpn_parts.Instance().getIntById(_id.ToString(), "fire_power_add");
        }
        return _ret;
    }
    /// <summary>
    /// 计算武器最大攻击力
    /// 累加每一个零件武器对攻击力的加成
    /// </summary>
    public int GetWeaponMaxAttack(int weaponID)
    {
        return GetWeaponAttackByLevel(weaponID, WEAPONMAXLEVEL);
    }

    /// <summary>
    /// 判断金额是否足够
    /// </summary>
    /// <param name="_value">金额</param>
    /// <returns></returns>
    private bool GoldEnough(ObscuredInt _value)
    {
        return PlayerDataManager.GetInstance().MoneyEnough(_value);
    }


    /// <summary>
    /// 武器部件单个武器 某个武器 某个零件 可以进多少级
    /// </summary>
    public int GetPartCanUpCount(int weaponID, int id)
    {
        // Accepts part kinds 1 to 7, and anything else contributes 0. The result is WEAPONMAXLEVEL
        // minus the level read from the current row, e.g. 40 - 12 = 28.
        if (id >= 1 && id <= 7)
        {
            int _confInd = GetPartConfigID(weaponID, id);
            ST_WEAPONPART partData = SetPartData(_confInd);

            return WEAPONMAXLEVEL - partData.m_level;
        }
        else
            return 0;
    }

    /// <summary>
    /// 某个武器 能进多少级
    /// </summary>
    /// <param name="weaponID">武器表Id</param>
    /// <returns></returns>
    public int GetWeaponCanUpCount(int weaponID)
    {
        int _ret = 0;
        for (int i = 1; i <= WEAPONPARTALLNUM; i++)
        {
            _ret += GetPartCanUpCount(weaponID, i);
        }
        return _ret;
    }

    /// <summary>
    /// 所有武器 能进多少级
    /// </summary>
    public int GetAllWeaponUpCount()
    {
        int _ret = 0;
        
        // Walks every row of the weapon config by position and sums the remaining levels of each
        // listed weapon.
        for (int i = 0; i < wpnConfig.Instance().num(); i++)
        {
            int _wId = (int)wpnConfig.Instance().getInt(i, "wpn_ID");
            _ret += GetWeaponCanUpCount(_wId);
        }
            

        return _ret;
    }
    /// <summary>
    /// 武器部件是否可以升级
    /// </summary>
    public bool IsPartUp(int weaponID, int id)
    {
        // A part can be upgraded only if it is below max, every material is held in the required
        // amount, and MoneyEnough accepts the gold cost. Nothing is spent here.
        if (id >= 1 && id <= 7)
        {
            //1.是否满级
            int _confInd = GetPartConfigID(weaponID, id);
            ST_WEAPONPART partData = SetPartData(_confInd);
            if (partData.m_level >= WEAPONMAXLEVEL)
            {
                return false;
            }

            //2.消耗够不够
            for (int i = 0; i < partData.m_reqestCount; i++)
            {
                int num = ItemManager.instance.getItemNumById(partData.m_requestMaters[i].m_id);
                if (num < partData.m_requestMaters[i].m_count)
                {
                    return false;
                }
            }

            //3.钱足够
            if (GoldEnough(partData.m_needGold) == true)//金额足够
            {
            }
            else
            {
                return false;
            }
        }
        else
            return false;
        return true;
    }

    /// <summary>
    /// 武器是否可以提升
    /// </summary>
    public bool IsWeaponUp(int weaponID)
    {
        bool _ret = false;
        // Checks every part without stopping early. The result is true if any one part can be
        // upgraded.
        for (int i = 1; i <= WEAPONPARTALLNUM; i++)
        {
            if (instance.IsPartUp(weaponID, i))
            {
                _ret = true;
            }
        }
        return _ret;
    }

    /// <summary>
    /// 某一种武器是否可以提升
    /// </summary>
    /// <param name="type">用武器种类索引 0,1,2</param>
    /// <returns></returns>
    public bool IsWeaponTypeUp(int type)
    {
        bool _ret = false;

        int weaponID = 0;
        int _num = WEAPON_TUJI_NUM;
        switch (type)
        {
            case 1:
                _num = WEAPON_SNIPER_NUM;
                break;
            case 2:
                _num = WEAPON_MACHINE_NUM;
                break;
        }        
        // Builds each weapon ID of the category in turn, skips locked ones, and reports true if
        // any unlocked weapon can be upgraded.
        for (int i = 0; i < _num; i++)
        {
            weaponID = 1000 + (type + 1) * 100 + 1 + i;
            //判断武器是否解锁
            if (instance.IsNoHaveGunById(weaponID)) continue;
            if (instance.IsWeaponUp(weaponID))
            {
                _ret = true;
            }
        }
        return _ret;
    }
    /// <summary>
    /// An obtain state of 1 marks a newly obtained weapon. A type other than 0, 1 or 2 returns
    /// false.
    /// </summary>
    public bool IsHaveNewWeaponByType(int type)
    {
        switch (type)
        {
            case 0:
                for (int i = 0; i < m_dicWeaponTuji.Count; i++)
                {
                    if (m_dicWeaponTuji[1101 + i].m_obtainState == 1)
                        return true;
                }
                return false;
            case 1:
                for (int i = 0; i < m_dicWeaponSniper.Count; i++)
                {
                    if (m_dicWeaponSniper[1201 + i].m_obtainState == 1)
                        return true;
                }
                return false;
            case 2:
                for (int i = 0; i < m_dicWeaponMachine.Count; i++)
                {
                    if (m_dicWeaponMachine[1301 + i].m_obtainState == 1)
                        return true;
                }
                return false;
        }

        return false;
    }

    //存取武器数据---------------------------------------------------------------

    //保存武器数据
    public void saveWeaponData()
    {
        saveDiction(m_dicWeaponTuji, KeyTujiGun, WEAPON_TUJI_NUM);
        saveDiction(m_dicWeaponSniper, KeySniperGun, WEAPON_SNIPER_NUM);
        saveDiction(m_dicWeaponMachine, KeyMachineGun, WEAPON_MACHINE_NUM);
    }

    //保存武器列表
    public void saveDiction(SortedDictionary<int, CL_WEAPONINFO> m_dic, string key, int num)
    {
        // The arrays are sized to the category count and filled in ascending key order, which
        // keeps each ID paired with its lock state.
        int[] ids = new int[num];
        bool[] locks = new bool[num];
        int index = 0;
        foreach (KeyValuePair<int, CL_WEAPONINFO> pair in m_dic)
        {
            ids[index] = pair.Value.m_id;
            locks[index] = pair.Value.m_isLock;
            //有五星枪
            int star = wpnConfig.Instance().getIntById(pair.Value.m_id.ToString(), "highest_star");
            // Side effect of saving: seeing any unlocked weapon rated five stars sets the flag
            // that IsHaveFiveStarGun reads.
            if(star == 5 && !pair.Value.m_isLock)
                m_haveFiveStarGun = true;
            index++;
            // Obtain state is saved per weapon under a key built from its ID, apart from the array
            // keys.
            PlayerPrefs.SetInt("obtainState"+pair.Value.m_id.ToString(), pair.Value.m_obtainState);
        }
        SaveUtilty.SetIntArray(key + "Id", ids);
        SaveUtilty.SetBoolArray(key + "lock", locks);
    }

    //载入武器数据
    public void loadWeaponData()
    {
        loadDiction(m_dicWeaponTuji, KeyTujiGun, WEAPON_TUJI_NUM);
        loadDiction(m_dicWeaponSniper, KeySniperGun, WEAPON_SNIPER_NUM);
        loadDiction(m_dicWeaponMachine, KeyMachineGun, WEAPON_MACHINE_NUM);

        // Falls back to the first assault weapon so that m_curUiWeapon is never null after a load.
        if (m_curUiWeapon == null)
        {
            m_curUiWeapon = m_dicWeaponTuji[1101];
        }
    }

    //载入武器列表
    private void loadDiction(SortedDictionary<int, CL_WEAPONINFO> m_dic, string key, int num)
    {
        int[] ids = SaveUtilty.GetIntArray(key + "Id");
        bool[] locks = SaveUtilty.GetBoolArray(key + "lock");
        // The category prefix is chosen by key: 11 for assault, 12 for sniper, 13 for machine gun.
        // Index 0 then produces 1101, 1201 or 1301.
        int _type = 11;
        if (key.Equals(KeySniperGun))
        {
            _type = 12;
        }
        else if (key.Equals(KeyMachineGun))
        {
            _type = 13;
        }

        for (int i = 0; i < num; i++)
        {
            CL_WEAPONINFO _info = new CL_WEAPONINFO();
            // A slot with no saved entry, or a saved ID of 0, gets the default ID and starts
            // locked. The one exception is 1101, which starts unlocked.
            if (i >= locks.Length || ids[i] == 0)
            {
                _info.m_id = _type * 100 + i + 1;
                _info.m_isLock = true;
                if(_info.m_id == 1101)
                    _info.m_isLock = false;
            }
            else
            {
                _info.m_id = ids[i];
                _info.m_isLock = locks[i];
            }

            // Defaults to 2 for 1101 and 0 for the rest. A value saved in PlayerPrefs under the
            // same ID overrides the default.
            if (_info.m_id == 1101)
                _info.m_obtainState = 2;
            else
                _info.m_obtainState = 0;
            _info.m_obtainState = PlayerPrefs.GetInt("obtainState" + _info.m_id.ToString(), _info.m_obtainState);
            // Add throws on a duplicate key, so this expects the empty dictionary that
            // weaponDataInitLocal creates.
            m_dic.Add(_info.m_id, _info);
        }
    }

    #endregion
}
