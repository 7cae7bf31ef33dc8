/*
 * Keeps an ordered list of cover points, one per scene cannon that the current level enables, and
 * walks that list back and forth for a role. AddSceneCannons rebuilds the list: it collects every
 * SceneCannon under the "cannons" object into a tag-keyed table, hides and unloads all of them,
 * and then enables those named in the level's "cannon_points" field. AddSceneCannon turns each
 * enabled cannon into an entry, and AddByTag inserts it in index order. getNextItem then steps
 * curIndex along the list and reverses runDir at either end, so the role bounces between the first
 * and last cannons.
 */
using System;
using System.Collections;
using UnityEngine;

public class CannonsManager : MonoBehaviour
{
	/// <summary>
	/// One stop in the route: index gives its place in the list, targetPosition is where the role
	/// should stand, and targetTransform is the cannon it belongs to.
	/// </summary>
	public struct CoverPointEntry
	{
		public int index;

		public Vector3 targetPosition;

		public Transform targetTransform;

		public bool ShouldStop;
	}

	public int m_RoleID;

	/// <summary>
	/// Maps each cannon's m_tag (as a string) to its SceneCannon; it is filled once, on the first
	/// AddSceneCannons call that finds cannons.
	/// </summary>
	private Hashtable m_barriers = new Hashtable();

	protected Animator m_animator;

	private System.Collections.Generic.List<CannonsManager.CoverPointEntry> m_endPosList = new System.Collections.Generic.List<CannonsManager.CoverPointEntry>();

	public int curIndex;

	public int runDir = 1;

	/// <summary>
	/// Setting this property also broadcasts ROLEACTIONDIR with the new direction and m_RoleID;
	/// writing the field directly, as getNextItem does, sends nothing.
	/// </summary>
	public int RunDir
	{
		get
		{
			return this.runDir;
		}
		set
		{
			this.runDir = value;
			vp_GlobalEvent<float, int>.Send(EventName.ROLEACTIONDIR, (float)this.runDir, this.m_RoleID);
		}
	}

	private void Awake()
	{
		this.m_animator = base.GetComponent<Animator>();
	}

	public virtual void AddSceneCannon(int _value, Transform _transform)
	{
		CannonsManager.CoverPointEntry coverPointEntry = default(CannonsManager.CoverPointEntry);
		coverPointEntry.index = _value;
		// The stop lies three quarters of the cannon's Z scale along its forward axis; with
		// localScale.z = 4 it is 3 units ahead of the cannon.
		coverPointEntry.targetPosition = _transform.position + _transform.forward * 1f * _transform.localScale.z / 4f * 3f;
		// The height is taken from this object's Animator, so the stop lies level with the role
		// rather than with the cannon.
		coverPointEntry.targetPosition.y = this.m_animator.transform.position.y;
		coverPointEntry.ShouldStop = true;
		coverPointEntry.targetTransform = _transform;
		this.AddByTag(coverPointEntry);
	}

	public void AddSceneCannons()
	{
		GameObject gameObject = GameObject.Find("cannons");
		if (!gameObject)
		{
			return;
		}
		if (this.m_barriers.Count == 0)
		{
			SceneCannon[] componentsInChildren = gameObject.transform.GetComponentsInChildren<SceneCannon>(true);
			for (int i = 0; i < componentsInChildren.Length; i++)
			{
				// Hashtable.Add throws on a duplicate key, so two cannons with the same m_tag
				// would stop the table from being built.
				this.m_barriers.Add(componentsInChildren[i].m_tag + string.Empty, componentsInChildren[i]);
			}
		}
		// The route is cleared and every cannon is hidden and unloaded first, so only cannons
		// listed for the current level end up active.
		this.m_endPosList.Clear();
		foreach (DictionaryEntry dictionaryEntry in this.m_barriers)
		{
			SceneCannon sceneCannon = (SceneCannon)dictionaryEntry.Value;
			sceneCannon.gameObject.SetActive(false);
			sceneCannon.gameObject.GetComponent<Cannon>().Loaded = false;
		}
		CSVReader levelData = EnemyBornManager.Instance.GetLevelData();
		string levelId = EnemyBornManager.Instance.GetLevelId();
		string[] arrayById = levelData.getArrayById(levelId, "cannon_points");
		if (arrayById.Length > 0)
		{
			for (int j = 0; j < arrayById.Length; j++)
			{
				string key = arrayById[j];
				SceneCannon sceneCannon2 = (SceneCannon)this.m_barriers[key];
				// The position in "cannon_points" becomes the entry index, so the route follows
				// the order of the level data.
				this.AddSceneCannon(j, sceneCannon2.transform);
				sceneCannon2.gameObject.SetActive(true);
				// The same level row and field are read on each pass, so every enabled cannon gets
				// the same weapon ID.
				string text = levelData.getById(levelId, "cannon_ID");
				sceneCannon2.gameObject.GetComponent<Cannon>().SetNewWeapon(text);
			}
		}
	}

	/// <summary>
	/// Keeps m_endPosList sorted by ascending index: the entry goes in front of the first larger
	/// index, or at the end. If its index is already present, it is dropped and the existing entry
	/// is kept.
	/// </summary>
	public void AddByTag(CannonsManager.CoverPointEntry _value)
	{
		if (this.m_endPosList.Count > 0)
		{
			for (int i = 0; i < this.m_endPosList.Count; i++)
			{
				if (this.m_endPosList[i].index > _value.index)
				{
					this.m_endPosList.Insert(i, _value);
					return;
				}
				if (this.m_endPosList[i].index == _value.index)
				{
					return;
				}
			}
			this.m_endPosList.Add(_value);
		}
		else
		{
			this.m_endPosList.Add(_value);
		}
	}

	public void AddEndItem(CannonsManager.CoverPointEntry _value)
	{
		// The same entry is placed at both the head and the tail, so the list grows by two.
		this.m_endPosList.Insert(0, _value);
		this.m_endPosList.Add(_value);
	}

	public void DeleteEndItem(int _index)
	{
		this.m_endPosList.RemoveAt(_index);
	}

	public void RemoveAllEndItem()
	{
		this.m_endPosList.RemoveRange(0, this.m_endPosList.Count);
	}

	public CannonsManager.CoverPointEntry getCurItem()
	{
		return this.m_endPosList[this.curIndex];
	}

	public int GetPosListCount()
	{
		return this.m_endPosList.Count;
	}

	public CannonsManager.CoverPointEntry getItemByIndex(int _index)
	{
		return this.m_endPosList[_index];
	}

	/// <summary>
	/// Moves one step in _dir from _index and reverses at either end instead of running past it.
	/// Example: with 3 entries, dir 1 and index 2, it turns runDir to -1 and returns entry 1. With
	/// 1 entry, it turns around and returns entry 0 again. An empty list makes the List indexer
	/// throw.
	/// </summary>
	public CannonsManager.CoverPointEntry getNextItem(int _dir, int _index)
	{
		this.runDir = _dir;
		this.curIndex = _index;
		CannonsManager.CoverPointEntry result;
		if (this.runDir == 1)
		{
			if (this.curIndex + 1 > this.m_endPosList.Count - 1)
			{
				this.runDir *= -1;
				this.curIndex = Mathf.Max(this.curIndex - 1, 0);
				result = this.m_endPosList[this.curIndex];
			}
			else
			{
				this.curIndex++;
				result = this.m_endPosList[this.curIndex];
			}
		}
		else if (this.curIndex - 1 < 0)
		{
			this.runDir *= -1;
			this.curIndex = Mathf.Min(this.curIndex + 1, this.m_endPosList.Count - 1);
			result = this.m_endPosList[this.curIndex];
		}
		else
		{
			this.curIndex--;
			result = this.m_endPosList[this.curIndex];
		}
		return result;
	}
}
