/*
 * Gift shop panel that builds one entry per row of the gifts table, shows the selected gift's name
 * and picture, hides gifts the player already owns, and buys the selected gift when the buy button
 * is pressed. Awake fills the list and selects the first entry. OnEnable prunes owned gifts and
 * subscribes Refresh to PLAYERDATACHANGE, so the list is pruned again whenever player data
 * changes. OnDisable removes that subscription and the buy listener. m_curGift is the single
 * highlighted entry, shared by selection, the description and the purchase.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using CodeStage.AntiCheat.ObscuredTypes;

public class UIGiftView : MonoBehaviour {
	private List<UIGiftItem> m_giftItems;
	private UIGiftItem m_curGift;
	
	private Transform m_trans;
	private GameObject m_giftPrefab;
	private Transform m_grid;
	
	private Text m_desNameText;
	private Image m_desImage;
	private Button m_buyButton;
	
	private void Awake() {
		m_trans = transform;
		m_grid = m_trans.Find("ScrollRect/Grid");
		// Template entry already under the grid; CreateGiftItem clones it once for each gift.
		m_giftPrefab = m_trans.Find("ScrollRect/Grid/GiftItem").gameObject;
		
		m_desNameText = m_trans.Find("DesNameText").GetComponent<Text>();
		m_desImage= m_trans.Find("DesImage").GetComponent<Image>();
		m_buyButton = m_trans.Find("BuyButton").GetComponent<Button>();
		
		m_giftItems = new List<UIGiftItem>();
		for (int i = 0; i < gifts.Instance().num(); i++) {
			UDGift data = new UDGift();
			data.m_id = gifts.Instance().getInt(i, "ID");
			data.m_name = gifts.Instance().get(i, "name");
			data.m_pic = gifts.Instance().get(i, "pic_popo_up");
			data.m_describe = gifts.Instance().get(i, "describe");
			data.m_anglePic = gifts.Instance().get(i, "script");
			data.m_goodsID = gifts.Instance().getInt(i, "goods_ID");
			CreateGiftItem(data);
		}
		
		// Requires the table to yield at least one gift; the first entry starts selected.
		m_curGift = m_giftItems[0];
		RefreshDes(m_curGift);
		m_curGift.Select();
	}
	
	private void Refresh() {
		int count = m_giftItems.Count;
		// Walks backwards so that RemoveAt does not shift entries not yet visited; owned entries
		// are deactivated, not destroyed.
		for (int i = count-1; i >= 0; --i)
		{
			if (BuyManager.GetInstance().IsHavedByKindId((BuyManager.EN_KindType)m_giftItems[i].m_data.m_goodsID))
			{
				GameObject go = m_giftItems[i].gameObject;
				m_giftItems.RemoveAt(i);
				go.SetActive(false);
			}
		}
		
		// A deactivated current entry means it was just pruned, so the selection moves to the
		// first remaining gift, or to null when none is left.
		if (m_curGift == null || !m_curGift.gameObject.activeSelf){
			if (m_giftItems.Count > 0){
				m_curGift = m_giftItems[0];
				RefreshDes(m_curGift);
				m_curGift.Select();
			}
			else {
				m_curGift = null;	
			}
		}
		else {
			m_curGift.Select();	
		}
	}
	
	void OnEnable() {
		Refresh();
		vp_GlobalEvent.Register(EventName.PLAYERDATACHANGE, Refresh);
		m_buyButton.onClick.AddListener(BuyGift);
	}
	
	void OnDisable() {
		if (m_curGift != null) {
			m_curGift.CancelSelect();
		}
		vp_GlobalEvent.Unregister(EventName.PLAYERDATACHANGE, Refresh);
		m_buyButton.onClick.RemoveAllListeners();
	}
	
	private void CreateGiftItem(UDGift data) {
		GameObject go = Instantiate(m_giftPrefab) as GameObject;
		go.transform.SetParent(m_grid);
		go.transform.localPosition = Vector3.zero;
		go.transform.localScale = Vector3.one;
		go.SetActive(true);
		
		UIGiftItem item = go.GetComponent<UIGiftItem>();
		item.Refresh(data);
		m_giftItems.Add(item);
		
		// A Button is added at runtime so the entry can be clicked; clicking it selects this
		// GameObject, which OnClickGiftItem then reads back through EventSystem.
		Button btn = go.AddComponent<Button>() as Button;
		btn.onClick.AddListener(OnClickGiftItem);
	}
	
	void OnClickGiftItem() {
		AudioMusicManager.PlayEffectByID("UI_button");
		m_curGift.CancelSelect();
		m_curGift = EventSystem.current.currentSelectedGameObject.GetComponent<UIGiftItem>();
		if (m_curGift != null) {
			m_curGift.Select();	
		}
		RefreshDes(m_curGift);
	}

	private void RefreshDes(UIGiftItem item) {
		m_desNameText.text = item.m_data.m_name;
		m_desImage.sprite = IconManager.Instance.GetSpriteByImgName("presentUI/"+ item.m_data.m_pic);
	}
	
	private void BuyGift() {
		AudioMusicManager.PlayEffectByID("UI_button");
		BuyManager.EN_KindType kindType = (BuyManager.EN_KindType)m_curGift.m_data.m_goodsID;
        BuyManager.GetInstance().ShopBuy(kindType);
	}
}
