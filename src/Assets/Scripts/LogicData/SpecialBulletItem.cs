/*
 * Finds the special bullet item tied to a weapon and copies its row from the item_special_bullet
 * table into public fields. LoadSpecialBulletItem first cuts a levelled weapon ID back to its base
 * ID. On first use it builds a per-instance weapon-to-item map through LoadIDList. Then, when the
 * weapon maps to a non-zero item ID, it reads each column for that item.
 */
using UnityEngine;
using System.Collections.Generic;
//特殊子弹道具
public class SpecialBulletItem
{
    //对应道具ID
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt item_ID;
    //道具类型
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt item_type;
    //武器ID
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt wpn_ID;
    //道具名称
    public string item_name;
    //道具图片
    public string items_pic;
    //固定伤害
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt fixed_damage;
    //伤害加成
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat Percent_damage;
    //可携带数量
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt item_number;
    //价格(木头)
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat item_price;
    //武器描述
    public string item_word;

    /// <summary>
    /// Maps weapon ID to special bullet item ID; it is filled once per instance, on the first load
    /// that finds it empty.
    /// </summary>
    private Dictionary<CodeStage.AntiCheat.ObscuredTypes.ObscuredInt, CodeStage.AntiCheat.ObscuredTypes.ObscuredInt> m_IDDictory = new Dictionary<CodeStage.AntiCheat.ObscuredTypes.ObscuredInt, CodeStage.AntiCheat.ObscuredTypes.ObscuredInt>();
    public SpecialBulletItem() { 

    }
    public SpecialBulletItem(CodeStage.AntiCheat.ObscuredTypes.ObscuredInt _weaponID) { 
         LoadSpecialBulletItem(_weaponID);
    }


    private void LoadIDList() {
        for (int i = 0; i < item_special_bullet.Instance().num(); i++)
        {
            // Dictionary.Add throws if two rows share a wpn_ID, so the table needs one row per
            // weapon.
            m_IDDictory.Add(item_special_bullet.Instance().getInt(i, "wpn_ID"), item_special_bullet.Instance().getInt(i, "item_ID"));
        }
    }
    /// <summary>
    /// 加载特殊子弹道具
    /// </summary>
    public void LoadSpecialBulletItem(CodeStage.AntiCheat.ObscuredTypes.ObscuredInt _weaponID)
    {

       
        // IDs longer than four digits are treated as weapon ID times 1000 plus level, the form
        // GetAllId builds, and integer division drops the level: 12005 becomes 12.
        if (_weaponID.ToString().Length > 4)
        {
            _weaponID = _weaponID / 1000;
        }
        else { }

        if (m_IDDictory.Count <= 0) {
            LoadIDList();
        }
        // On a miss, TryGetValue sets item_ID to 0. A miss or a zero item ID returns early and
        // leaves the other fields as they were, so a reused instance can still show the previous
        // weapon's bullet values.
        if (m_IDDictory.TryGetValue(_weaponID, out item_ID))
        {
            item_ID = m_IDDictory[_weaponID];
        }
        else
        {
            return;
        }
        if (item_ID == 0)
        {
            return;
        }
        item_type = item_special_bullet.Instance().getIntById(item_ID.ToString(), "item_type");
        items_pic = item_special_bullet.Instance().getById(item_ID.ToString(), "items_pic");
        item_name = item_special_bullet.Instance().getById(item_ID.ToString(), "item_name");
        fixed_damage = item_special_bullet.Instance().getIntById(item_ID.ToString(), "fixed_damage");
        Percent_damage = item_special_bullet.Instance().getFloatById(item_ID.ToString(), "Percent_damage");
        item_number = item_special_bullet.Instance().getIntById(item_ID.ToString(), "item_number");
        item_price = item_special_bullet.Instance().getFloatById(item_ID.ToString(), "item_price");
        item_word = item_special_bullet.Instance().getById(item_ID.ToString(), "item_word");

    }

   
}
