/*
 * Notice board panel that rebuilds its rows on every enable: first the activity manager's open
 * notices, then the waiting notices that are not already open. It then selects the first row and
 * fills the description panel from that activity. Clicking a row moves the highlight and rewrites
 * the description. OnDisable only clears the highlight, and the rows stay until the next enable
 * replaces them.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UINoticeView : MonoBehaviour {
	private List<UINoticeItem> m_noticeItems;
	private UINoticeItem m_curNotice;
	
	private Transform m_trans;
	private GameObject m_NoticePrefab;
	private Transform m_grid;
	
	//描述
	private GameObject m_desGo;
	private Text m_tipsText;
	private Text m_titleText;
	private Text m_timeText;
	private Text m_describeText;
	private Text m_desNameText;
	
	private void Awake() {
		m_trans = transform;
		m_grid = m_trans.Find("ScrollRect/Grid");
		m_NoticePrefab = m_trans.Find("ScrollRect/Grid/NoticeItem").gameObject;
		
		m_tipsText = m_trans.Find("Des/TipsText").GetComponent<Text>();
		m_titleText = m_trans.Find("Des/TitleText").GetComponent<Text>();
		m_timeText = m_trans.Find("Des/TimeText").GetComponent<Text>();
		m_describeText = m_trans.Find("Des/DescribeText").GetComponent<Text>();
		
		m_desNameText = m_trans.Find("DesNameText").GetComponent<Text>();
		
		m_desGo = m_trans.Find("Des").gameObject;
		m_noticeItems = new List<UINoticeItem>();
	}
	
	private void Refresh() {
		// Every rebuild resets the selection to the first row rather than keeping the one chosen
		// before.
		if (m_noticeItems.Count > 0) {
			m_curNotice = m_noticeItems[0];
			RefreshDes(m_curNotice);
			m_curNotice.Select();	
			m_desGo.SetActive(true);
		}
		else if (m_curNotice == null && m_noticeItems.Count == 0) {
			m_curNotice = null;
			m_desGo.SetActive(false);
		}
	}
	
	void OnEnable() {
		// DestroyImmediate removes the old rows at once, so they are gone from the grid before the
		// new clones are parented there in this same call.
		while (m_noticeItems.Count > 0) {
			GameObject go = m_noticeItems[0].gameObject;
			m_noticeItems.RemoveAt(0);
			DestroyImmediate(go);
		}
		int num = UDActMgr.Instance.m_openNoticeList.Count;
		for (int i = 0; i < num; i++) {
			CreateNoticeItem(UDActMgr.Instance.m_openNoticeList[i]);
		}
		num = UDActMgr.Instance.m_waitNoticeList.Count;
		for (int i = 0; i < num; i++) {
			// List.Contains ensures that an activity present in both lists gets only one row,
			// placed among the open ones.
			if(false == UDActMgr.Instance.m_openNoticeList.Contains(UDActMgr.Instance.m_waitNoticeList[i])){
				CreateNoticeItem(UDActMgr.Instance.m_waitNoticeList[i]);
			}
		}
		Refresh();
	}
	
	void OnDisable() {
		if (m_curNotice != null) {
			m_curNotice.CancelSelect();
		}
	}
	
	private void CreateNoticeItem(UDAct data) {
		GameObject go = Instantiate(m_NoticePrefab) as GameObject;
		go.transform.SetParent(m_grid);
		go.transform.localPosition = Vector3.zero;
		go.transform.localScale = Vector3.one;
		go.SetActive(true);
		
		UINoticeItem item = go.GetComponent<UINoticeItem>();
		item.Refresh(data);
		m_noticeItems.Add(item);
		
		Button btn = go.AddComponent<Button>() as Button;
		btn.onClick.AddListener(OnClickGiftItem);
	}
	
	void OnClickGiftItem() {
		AudioMusicManager.PlayEffectByID("UI_button");
		m_curNotice.CancelSelect();
		m_curNotice = EventSystem.current.currentSelectedGameObject.GetComponent<UINoticeItem>();
		if (m_curNotice != null) {
			m_curNotice.Select();	
		}
		RefreshDes(m_curNotice);
	}

	private void RefreshDes(UINoticeItem item) {
		m_desNameText.text = item.m_data.m_name;
		
		// The begin and end strings are parsed with Convert.ToDateTime, which throws
		// FormatException on text it cannot parse, and are shown as year-month-day values joined
		// by " - ".
		m_timeText.text = string.Format("{0:yyyy-MM-dd} - {1:yyyy-MM-dd}",System.Convert.ToDateTime(item.m_data.m_beginTime), System.Convert.ToDateTime(item.m_data.m_endTime));
		m_tipsText.text = item.m_data.m_tips;
		m_titleText.text = item.m_data.m_title;
		
		m_describeText.text = item.m_data.m_description;
	}
}
