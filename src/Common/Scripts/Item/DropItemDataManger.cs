/*
 * Keeps per-level drop tallies in one singleton that is created up front. One table counts drops
 * per category for the UI, and the other totals every dropped item by id. ClearItemNum empties
 * both tables together, and they start empty.
 */
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class DropItemDataManger
{
	public enum EN_DropItemType
	{
		e_null = 0,
		e_diamond = 8888,
		e_equip = 2,	// 武器 和 装备
		e_kill = 5001,
		e_head = 5002,
		e_luck = 1234, // 记录关卡幸运币
	}

	//掉落的物品类型
	public class DropItemStru
	{
		public EN_DropItemType type;
		/// <summary>
		/// Stored as an ObscuredInt from the anti-cheat library, which converts back to int when
		/// read.
		/// </summary>
		public ObscuredInt num;

	}

	private static DropItemDataManger m_instance = new DropItemDataManger();

	private Dictionary<EN_DropItemType, DropItemStru> m_dropItemList = new Dictionary<EN_DropItemType, DropItemStru>();

	//违反ui显示，这里记录所有掉落物资，不限物资数量
	private Dictionary<int,DropItem> m_dropRealItemDic = new Dictionary<int, DropItem>();

	private DropItemDataManger ()
	{
		ClearItemNum ();
	}

	public static DropItemDataManger Instance
	{
		get
		{
			return m_instance;
		}
	}

	public void ClearItemNum()
	{
		m_dropItemList.Clear ();
		m_dropRealItemDic.Clear ();
	}

	/// <summary>
	/// A missing entry is created at zero before adding, so calls with 3 and then 2 leave 5. A
	/// negative num lowers the tally.
	/// </summary>
	public void AddDropItemNumByType( EN_DropItemType type, int num )
	{
		DropItemStru temp;
		m_dropItemList.TryGetValue (type, out temp);
		if (temp == null)
		{
			temp = new DropItemStru ();
			temp.type = type;
			temp.num = 0;
			m_dropItemList.Add (type, temp);
		}
		if (type == temp.type)
		{
			temp.num += num;
		}
	}

	/// <summary>
	/// Returns 0 for a category that was never added.
	/// </summary>
	public int GetDropItemNumByType(EN_DropItemType type)
	{
		DropItemStru temp;
		m_dropItemList.TryGetValue (type, out temp);
		if (temp == null)
		{
			return 0;
		}
		return temp.num;
	}

	public void AddDropRealItemNumByType(int type, int num)
	{
		DropItem temp;
		m_dropRealItemDic.TryGetValue (type, out temp);
		if (temp == null)
		{
			temp = new DropItem ();
			temp.itemId = type;
			temp.itemCount = 0;
			m_dropRealItemDic.Add (type, temp);
		}
		temp.itemCount += num;
	}

	public int GetDropRealItemNumByType(int type)
	{
		DropItem temp;
		m_dropRealItemDic.TryGetValue (type, out temp);
		if (temp == null)
		{
			return 0;
		}
		return temp.itemCount;
	}

	/// <summary>
	/// Returns the live dictionary, so any change a caller makes alters the stored totals.
	/// </summary>
	public Dictionary<int,DropItem> GetItems()
	{
		return m_dropRealItemDic;
	}
}
