/*
 * Holds one usable item's settings read by ID from the item_use table, and keeps a shared
 * ItemDataManager instance. ItemUseData is filled by LoadDataById, which pulls each column by name
 * for the given ID string. The values go into fields held as CodeStage anti-cheat obscured types,
 * and the properties only pass those fields through. ItemDataManager builds one static instance in
 * its field initializer and returns it from Instance.
 */
using UnityEngine;

public class ItemUseData
{
    private string item_ID;             // ID
    private CodeStage.AntiCheat.ObscuredTypes.ObscuredInt item_type;         // 类型
    private string item_name;           // 名称
    private CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat item_range;           // 适用范围
    private CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat item_damage_lower;    // 伤害下限
    private CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat item_damage_upper;    // 伤害上限
    private CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat item_cool;            // 冷却时间
    private CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat item_HP;              // 增加血量
    private CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat m_shot_gap;           // 射击间隔
    private CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat m_shot_time;          // 射击时间
    /// <summary>
    /// Starts at 1.0 and is set back to 1.0 on every load that is not skipped, so a factor changed
    /// through AddFactor lasts only until the next LoadDataById call with a real ID.
    /// </summary>
    private CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat m_AddFactor = 1.0f;   // 添加系数


    public string Item_ID
    {
        get { return item_ID; }
        set { item_ID = value; }
    }

    public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt Item_type
    {
        get { return item_type; }
        set { item_type = value; }
    }

    public string Item_name
    {
        get { return item_name; }
        set { item_name = value; }
    }

    public CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat Item_range
    {
        get { return item_range; }
        set { item_range = value; }
    }

    public CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat Item_damage_lower
    {
        get { return item_damage_lower; }
        set { item_damage_lower = value; }
    }

    public CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat Item_damage_upper
    {
        get { return item_damage_upper; }
        set { item_damage_upper = value; }
    }

    public CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat Item_cool
    {
        get { return item_cool; }
        set { item_cool = value; }
    }

    public CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat Item_HP
    {
        get { return item_HP; }
        set { item_HP = value; }
    }

    public CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat AddFactor
    {
        get { return m_AddFactor; }
        set { m_AddFactor = value; }
    }

    public CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat Shot_gap
    {
        get { return m_shot_gap; }
        set { m_shot_gap = value; }
    }

    public CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat Shot_time
    {
        get { return m_shot_time; }
        set { m_shot_time = value; }
    }

    /// <summary>
    /// Copies one row of the item_use table into this object. itemId is used both as the stored ID
    /// and as the row key for each column lookup.
    /// </summary>
    public void LoadDataById(string itemId)
    {
        // The string "-1" means no item: the method returns before touching anything, so every
        // field, AddFactor included, keeps its earlier value.
        if (itemId == "-1")
        {
            return;
        }
        m_AddFactor = 1.0f;
        Item_ID = itemId;
        Item_type = item_use.Instance().getIntById(itemId, "item_type");
        Item_name = item_use.Instance().getById(itemId, "item_name");
        Item_range = item_use.Instance().getFloatById(itemId, "item_range");
        Item_damage_lower = item_use.Instance().getFloatById(itemId, "item_damage_lower");
        Item_damage_upper = item_use.Instance().getFloatById(itemId, "item_damage_upper");
        Item_cool = item_use.Instance().getFloatById(itemId, "item_cool");
        Item_HP = item_use.Instance().getFloatById(itemId, "item_HP");
        // The two shot values go straight into their fields rather than through Shot_gap and
        // Shot_time; those properties only pass through, so the result is the same.
        m_shot_gap = item_use.Instance().getFloatById(itemId, "shot_gap");
        m_shot_time = item_use.Instance().getFloatById(itemId, "shot_time");
    }

}

public class ItemDataManager
{

    public ItemDataManager()
    {
    }

    public static ItemDataManager Instance
    {
        get { return m_instance; }
    }

    private void CreateItemDataTable()
    {
        ;
    }

    /// <summary>
    /// Built once by the static initializer and handed out by Instance; the public constructor
    /// still lets other instances be made apart from this one.
    /// </summary>
    private static ItemDataManager m_instance = new ItemDataManager();
}
