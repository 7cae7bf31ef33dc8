/*
 * Updates one drop counter on the HUD. Each handle listens for DROPITEM events and keeps only
 * items whose category matches its own type. It adds them to the shared DropItemDataManger tallies
 * and animates its icon and count. Luck handles have no flying icon and only pulse the counter
 * icon.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class DropItemHandle : MonoBehaviour
{
	public DropItemDataManger.EN_DropItemType type;

	//显示掉落的个数
	private Transform DropDiamondIcon;
	private Text diamondText;

	//蓝钻图标(显示时加入掉落列表)
	private Transform m_item_icon;
	private Image m_IconImage;
	private Vector3 m_BeginPos;
	void Awake ()
	{
		// Every handle's Awake empties both shared tallies, so the counts restart when the board
		// is created.
		DropItemDataManger.Instance.ClearItemNum ();
		DropDiamondIcon = transform.Find("dropDiamondIcon");
		diamondText = transform.Find("dropDiamondNum").gameObject.GetComponent<Text>();
		if (type != DropItemDataManger.EN_DropItemType.e_luck)
		{
			m_item_icon = transform.Find("item_icon");
			m_IconImage = m_item_icon.GetComponent<Image>();
			m_BeginPos = m_item_icon.localPosition;
		}
		vp_GlobalEvent<DropItem>.Register(EventName.DROPITEM, new vp_GlobalCallback<DropItem>(RefreshItem));
	}

	void Start ()
	{
		int num = DropItemDataManger.Instance.GetDropItemNumByType(type);
		diamondText.text = num.ToString ();
	}

	private void RefreshItem( DropItem item)
	{
		int tempType = GetT (item);
		if(item.itemCount > 0 && tempType == (int)type)
		{
			if (type != DropItemDataManger.EN_DropItemType.e_luck)
			{
				m_item_icon.gameObject.SetActive(true);
			}
			DropItemDataManger.Instance.AddDropItemNumByType (type, item.itemCount);
			RefreshDiamond ();
			// Diamonds count only in the category tally, while other items are also totalled by
			// id.
			if (item.itemId != (int)DropItemDataManger.EN_DropItemType.e_diamond)
			{
				DropItemDataManger.Instance.AddDropRealItemNumByType (item.itemId, item.itemCount);
			}
		}
	}

	/// <summary>
	/// The luck, diamond, kill and head ids each map to themselves. Any id whose items_type is 2 or
	/// 4 becomes 2 (e_equip), overriding that. Anything else is 0 and matches no handle. For
	/// example, 5001 with another items_type gives 5001, which the e_kill handle shows.
	/// </summary>
	private int GetT(DropItem item)
	{
		if (item.itemId == (int)DropItemDataManger.EN_DropItemType.e_luck) 
		{
			return (int)DropItemDataManger.EN_DropItemType.e_luck;
		}

		int t = 0;
		if (item.itemId == (int)DropItemDataManger.EN_DropItemType.e_diamond
		    || item.itemId == (int)DropItemDataManger.EN_DropItemType.e_kill
		    || item.itemId == (int)DropItemDataManger.EN_DropItemType.e_head)
		{
			t = item.itemId;
		}
		
		int tempType = items.Instance() .getIntById(item.itemId.ToString(), "items_type");
		if(tempType == 2 || tempType == 4)
		{
			t = 2;
		}
		
		return t;
	}
	/// <summary>
	/// Refreshs the diamond.
	/// </summary>
	private void RefreshDiamond()
	{
		int num = DropItemDataManger.Instance.GetDropItemNumByType(type);
		diamondText.text = num.ToString ();
		if (type != DropItemDataManger.EN_DropItemType.e_luck)
		{
			PlayDiamondAction();
		}
		else
		{
			DOTween.Sequence()
				.Append(DropDiamondIcon.DOScale(1.0f, 0.2f))
					.Append(DropDiamondIcon.DOScale(0.6f, 0.2f));
		}
	}

	private void PlayDiamondAction()
	{
		m_IconImage.DOFade (1,0.05f);
		// The icon returns to its start position, grows, slides to its anchored origin and fades.
		// Then the counter icon swells to 1.5 and back to 1.
		m_item_icon.localPosition = m_BeginPos;
		DOTween.Sequence()
			.Append(m_item_icon.DOScale(0.8f,0.5f))
				.Append(((RectTransform)m_item_icon).DOAnchorPos(Vector2.zero,0.2f))
					.Append(m_IconImage.DOFade(0,0.1f))
						.Append(DropDiamondIcon.DOScale(1.5f, 0.2f))
							.Append(DropDiamondIcon.DOScale(1.0f, 0.2f));
	}

	void OnDestroy ()
	{
		vp_GlobalEvent<DropItem>.Unregister(EventName.DROPITEM, new vp_GlobalCallback<DropItem>(RefreshItem));  
	}
}
