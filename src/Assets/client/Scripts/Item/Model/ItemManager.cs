/*
 * Keeps the player's item inventory in five id-sorted dictionaries, one for each item type found
 * in the items table, and saves each one to PlayerPrefs. initItems must run first, because it
 * creates the dictionaries and replays the saved counts through AddItem. AddItem changes a count,
 * drops any entry that falls to zero or below, and saves only the category it touched. The
 * selected member (m_curItem) drives the sell flow and reaches its UI tile through the member's
 * control object. Changes to the selection and to counts send update events for the views.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;



public class ItemManager
{

    /// <summary>
    /// The single shared instance; the private constructor stops other instances being made.
    /// </summary>
    public static readonly ItemManager instance = new ItemManager();

    public enum TYPE_ITEM
    {
        TACTICITEM = 1,		// 战术道具
        WEAPONITEM = 2,		// 武器升级道具
        WARMEDAL = 3,		// 战功道具
        SPECIALCLIP = 4,		// 特殊弹夹
        AVATARBOMB = 9		// 角色炸弹（大招）
    };

    /// <summary>
    /// Null until initItems runs; each dictionary maps an item id to its member.
    /// </summary>
    public SortedDictionary<int, ItemMember> m_dicTacticItems;
    public SortedDictionary<int, ItemMember> m_dicWeaponItems;
    public SortedDictionary<int, ItemMember> m_dicWarMedal;
    public SortedDictionary<int, ItemMember> m_dicSpecialClip;
    public SortedDictionary<int, ItemMember> m_dicAvatarBomb;
    public ItemMember m_curItem;
    /// <summary>
    /// Prefix of the three PlayerPrefs keys for each category: prefix+"Num" for the count, and
    /// prefix+"Id" and prefix+"IdofNum" for the parallel arrays.
    /// </summary>
    private string KeyTactic = "tactic";
    private string KeyWeaponItem = "weaponItem";
    private string KeyWarMedal = "warMedalItem";
    private string KeySpecialClip = "specialClip";
    private string KeyAvatarBomb = "avatarBomb";

    private ItemManager()
    {

    }

    public void initItems()
    {
        m_dicTacticItems = new SortedDictionary<int, ItemMember>();
        m_dicWeaponItems = new SortedDictionary<int, ItemMember>();
        m_dicWarMedal = new SortedDictionary<int, ItemMember>();
        m_dicSpecialClip = new SortedDictionary<int, ItemMember>();
        m_dicAvatarBomb = new SortedDictionary<int, ItemMember>();
        load();
    }

    public void setCurrentItemId(int id)
    {
        // Unmarks the previous tile first, so only one tile shows the selection.
        if (m_curItem != null && m_curItem.getConrtol())
        {
            m_curItem.getConrtol().GetComponent<ItemSingleControl>().setSelected(false);
        }
        // The id must already be in its type's dictionary, because the indexer throws otherwise;
        // an item type outside the five leaves m_curItem unchanged.
        switch (items.Instance().getIntById(id + "", "items_type"))
        {
            case (int)TYPE_ITEM.TACTICITEM:
                m_curItem = m_dicTacticItems[id];
                break;
            case (int)TYPE_ITEM.WEAPONITEM:
                m_curItem = m_dicWeaponItems[id];
                break;
            case (int)TYPE_ITEM.WARMEDAL:
                m_curItem = m_dicWarMedal[id];
                break;
            case (int)TYPE_ITEM.SPECIALCLIP:
                m_curItem = m_dicSpecialClip[id];
                break;
            case (int)TYPE_ITEM.AVATARBOMB:
                m_curItem = m_dicAvatarBomb[id];
                break;
        }
        // An id of zero or less clears the selection after the lookup.
        if (id <= 0)
        {
            m_curItem = null;
        }
        else if (m_curItem.getConrtol())
        {
            m_curItem.getConrtol().GetComponent<ItemSingleControl>().setSelected(true);
        }
        vp_GlobalEvent.Send(EventName.ITEMUPDATEUI);
    }

    public int getItemNumById(int id)
    {
        // Returns 0 for any item the player does not hold.
        SortedDictionary<int, ItemMember> dic = getDicionaryById(id);
        if (dic.ContainsKey(id))
        {
            return dic[id].getNum();
        }
        return 0;
    }


    public int[] getItemGetLevels(int id)
    {
        int[] levelIds;
        // items_get holds level ids separated by '|', so "101|205" gives {101, 205}; every part
        // must parse as an int.
        string itemGet = items.Instance().getById(id + "", "items_get");
        string[] levelLeadIds = itemGet.Split('|');
        levelIds = new int[levelLeadIds.Length];
        for (int i = 0; i < levelLeadIds.Length; i++)
        {
            levelIds[i] = int.Parse(levelLeadIds[i]);
        }
        return levelIds;
    }



    public int getCurrentItemId()
    {
        if (m_curItem == null)
        {
            return 0;
        }
        return m_curItem.getId();
    }


    public int getCurrentItemNum()
    {
        if (m_curItem == null)
        {
            return 0;
        }
        return m_curItem.getNum();
    }

    /// <summary>
    /// num may be negative; holding 4 and adding -4 drops the entry. A new id is inserted with num
    /// exactly as given.
    /// </summary>
    public void AddItem(int id, int num)
    {
        SortedDictionary<int, ItemMember> dic = null;
        int sType = items.Instance().getIntById(id + "", "items_type");
        switch (sType)
        {
            case (int)TYPE_ITEM.TACTICITEM:
                dic = m_dicTacticItems;
                break;
            case (int)TYPE_ITEM.WEAPONITEM:
                dic = m_dicWeaponItems;
                break;
            case (int)TYPE_ITEM.WARMEDAL:
                dic = m_dicWarMedal;
                break;
            case (int)TYPE_ITEM.SPECIALCLIP:
                dic = m_dicSpecialClip;
                break;
            case (int)TYPE_ITEM.AVATARBOMB:
                dic = m_dicAvatarBomb;
                break;
        }
        if (dic.ContainsKey(id))
        {
            dic[id].addNum(num);
            if (dic[id].getNum() <= 0)//数量清0
            {
                removeItem(id);
            }
        }
        else
        {
            ItemMember itemTem = new ItemMember(id, num);
            dic.Add(id, itemTem);
        }
        // Only this item's category is written back.
        save(sType);
    }

    public void removeItem(int id)
    {
        SortedDictionary<int, ItemMember> dic = null;
        switch (items.Instance().getIntById(id + "", "items_type"))
        {
            case (int)TYPE_ITEM.TACTICITEM:
                dic = m_dicTacticItems;
                break;
            case (int)TYPE_ITEM.WEAPONITEM:
                dic = m_dicWeaponItems;
                break;
            case (int)TYPE_ITEM.WARMEDAL:
                dic = m_dicWarMedal;
                break;
            case (int)TYPE_ITEM.SPECIALCLIP:
                dic = m_dicSpecialClip;
                break;
            case (int)TYPE_ITEM.AVATARBOMB:
                dic = m_dicAvatarBomb;
                break;
        }
        dic.Remove(id);
    }

    public void sell(int sellNum)
    {
        // For example, selling 3 of an item whose items_sell is 50 grants 150 gold before the
        // count is lowered.
        int price = sellNum * items.Instance().getIntById(m_curItem.getId() + "", "items_sell");
        GameDefine.ObjectInfo obj = new GameDefine.ObjectInfo();
        obj.objectType = GameDefine.EN_ObjectType.ObjectGold;
        obj.objectNum = price;
        AddObjectManager.Instance.AddObjectByObjectInfo(obj);
        AddItem(m_curItem.getId(), -sellNum);
        // m_curItem still points at the member after AddItem drops it from its dictionary, so its
        // count can still be read here.
        if (m_curItem.getConrtol())
        {
            m_curItem.getConrtol().GetComponent<ItemSingleControl>().setItemNum(m_curItem.getNum());
            if (m_curItem.getNum() <= 0)
            {
                // At zero the tile destroys itself in setItemNum, the selection is cleared, and
                // listeners are told that a sold-out item is gone.
                m_curItem = null;
                vp_GlobalEvent.Send(EventName.ITEMSELLUPDATE);
            }
        }

        vp_GlobalEvent.Send(EventName.ITEMUPDATEUI);
    }
    public void buy()
    {
    }

    public void use()
    {
    }

    public void save(int sType)
    {
        switch (sType)
        {
            case (int)TYPE_ITEM.TACTICITEM:
                saveDiction(m_dicTacticItems, KeyTactic);
                break;
            case (int)TYPE_ITEM.WEAPONITEM:
                saveDiction(m_dicWeaponItems, KeyWeaponItem);
                break;
            case (int)TYPE_ITEM.WARMEDAL:
                saveDiction(m_dicWarMedal, KeyWarMedal);
                break;
            case (int)TYPE_ITEM.SPECIALCLIP:
                saveDiction(m_dicSpecialClip, KeySpecialClip);
                break;
            case (int)TYPE_ITEM.AVATARBOMB:
                saveDiction(m_dicAvatarBomb, KeyAvatarBomb);
                break;
        }

    }
    public void load()
    {
        loadDiction(m_dicTacticItems, KeyTactic);
        loadDiction(m_dicWeaponItems, KeyWeaponItem);
        loadDiction(m_dicWarMedal, KeyWarMedal);
        loadDiction(m_dicSpecialClip, KeySpecialClip);
        loadDiction(m_dicAvatarBomb, KeyAvatarBomb);
    }

    public void saveDiction(SortedDictionary<int, ItemMember> m_dic, String key)
    {
        // The dictionary iterates in ascending id order, so both arrays come out sorted by id and
        // aligned by index.
        int Count = m_dic.Count;
        PlayerPrefs.SetInt(key + "Num", Count);
        int[] Ids = new int[Count];
        int[] Nums = new int[Count];
        int index = 0;
        foreach (KeyValuePair<int, ItemMember> member in m_dic)
        {
            Ids[index] = member.Value.getId();
            Nums[index] = member.Value.getNum();
            index++;
        }
        SaveUtilty.SetIntArray(key + "Id", Ids);
        SaveUtilty.SetIntArray(key + "IdofNum", Nums);
    }

    public void loadDiction(SortedDictionary<int, ItemMember> m_dic, String key)
    {
        // Each saved pair goes through AddItem, which also rewrites that category's save.
        int Count = PlayerPrefs.GetInt(key + "Num");
        int[] Ids = SaveUtilty.GetIntArray(key + "Id");
        int[] Nums = SaveUtilty.GetIntArray(key + "IdofNum");
        for (int i = 0; i < Count; i++)
        {
            AddItem(Ids[i], Nums[i]);
        }
        // After loading, the first id of the first non-empty category becomes the selection.
        if (m_curItem == null && Count > 0)
        {
            setCurrentItemId(Ids[0]);
        }
    }

    /// <summary>
    /// Returns null for an item type outside the five.
    /// </summary>
    public SortedDictionary<int, ItemMember> getDicionaryById(int id)
    {
        SortedDictionary<int, ItemMember> dic = null;
        switch (items.Instance().getIntById(id + "", "items_type"))
        {
            case (int)TYPE_ITEM.TACTICITEM:
                dic = m_dicTacticItems;
                break;
            case (int)TYPE_ITEM.WEAPONITEM:
                dic = m_dicWeaponItems;
                break;
            case (int)TYPE_ITEM.WARMEDAL:
                dic = m_dicWarMedal;
                break;
            case (int)TYPE_ITEM.SPECIALCLIP:
                dic = m_dicSpecialClip;
                break;
            case (int)TYPE_ITEM.AVATARBOMB:
                dic = m_dicAvatarBomb;
                break;
        }
        return dic;
    }
}
