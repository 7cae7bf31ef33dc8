/*
 * One row of a reward activity with a countdown. CreateAward fills the grid with copies of the
 * hidden award template, one per reward from RankManager. UpdateUI shows the button or time text
 * for the state, and UpdateTime writes the countdown while the state is Begin. The UnGetButton,
 * shown in the CanGet state, calls GetAward, which grants the rewards and saves the GetOver state
 * for this row's id.
 */
using UnityEngine;
using UnityEngine.UI;

public class ActivityItem : MonoBehaviour {
	
	private AwardItem m_item;
	
	private Text m_timeText;
	
	private Transform m_trans;
	
	private HorizontalLayoutGroup m_grid;
	
	private Button m_ungetButton;
	private Button m_waitButton;
	private Button m_getButton;
	
	
	private EN_ACTIVITYSTATE m_state;
	
	private int m_awardID;
	
	private int m_id;
	
	private GameDefine.ObjectInfo[] m_awards;
	void Awake()
	{
		m_trans = transform;
		m_item = m_trans.Find("awardItem").GetComponent<AwardItem>();
		m_item.gameObject.SetActive(false);
		
		m_timeText = m_trans.Find("TimeText").GetComponent<Text>();
		
		m_grid = m_trans.Find("Grid").GetComponent<HorizontalLayoutGroup>();
		
		m_ungetButton = m_trans.Find("UnGetButton").GetComponent<Button>();
		m_waitButton = m_trans.Find("WaitButton").GetComponent<Button>();
		m_getButton = m_trans.Find("GetButton").GetComponent<Button>();
		
		m_ungetButton.gameObject.SetActive(false);
		m_getButton.gameObject.SetActive(false);
		m_waitButton.gameObject.SetActive(false);
		
		m_timeText.text = string.Format("未开始");
		
	}
	GameObject go;
	public void CreateAward(int award_id)
	{
		m_awardID = award_id;
		m_awards = RankManager.Instance.GetReward(m_awardID);
		for(int i =0 ;i<m_awards.Length;i++)
		{
			// The template stays hidden so only the clones show. Local position, rotation and
			// scale are reset after parenting so each clone sits at the layout's default.
			m_item.gameObject.SetActive(false);
			
			go = (GameObject)GameObject.Instantiate(m_item.gameObject);
			go.SetActive(true);
			go.transform.SetParent(m_grid.transform);
			go.transform.localPosition =Vector3.zero;
			go.transform.localEulerAngles = Vector3.zero;
			go.transform.localScale = Vector3.one;
			
			AwardItem a = go.GetComponent<AwardItem>();
			
			a.UpdateUI(m_awards[i]);
		}
	}
	
	public void UpdateUI(int state,int id)
	{
		// Does nothing when the state is unchanged, so the id is only stored on a change. A first
		// call with the enum's zero value leaves the layout set in Awake.
		if((int)m_state !=state)
		{
			m_waitButton.gameObject.SetActive(false);
			m_ungetButton.gameObject.SetActive(false);
			m_getButton.gameObject.SetActive(false);
			
			m_timeText.gameObject.SetActive(false);
			
			m_state =(EN_ACTIVITYSTATE)state;
			m_id = id;
			
			switch(m_state)
			{
				case EN_ACTIVITYSTATE.UnBegin:
				m_waitButton.gameObject.SetActive(false);
				m_timeText.gameObject.SetActive(true);
				m_timeText.text = string.Format("未开始");
				break;
				
				case EN_ACTIVITYSTATE.Begin:
				m_waitButton.gameObject.SetActive(true);
				m_timeText.gameObject.SetActive(true);
				break;
				
				case EN_ACTIVITYSTATE.CanGet:
				m_ungetButton.gameObject.SetActive(true);
				vp_GlobalEvent.Send(EventName.PLAYERDATACHANGE);
				m_timeText.gameObject.SetActive(false);
				break;
				
				case EN_ACTIVITYSTATE.GetOver:
				m_getButton.gameObject.SetActive(true);
				m_timeText.gameObject.SetActive(false);
				break;
			}
		}
		
	}
	
	public void UpdateTime(float time)
	{
		if(m_state == EN_ACTIVITYSTATE.Begin)
		{
			// For 125.4 seconds this shows 02:05, with minutes from integer division and seconds
			// from the remainder.
			m_timeText.text = string.Format("剩余时间: <color=#00ff00>{0}:{1}</color>",((int)(time / 60)).ToString("00"),((time % 60)).ToString("00"));
		}
	}
	
	void GetAward()
	{
		for(int i = 0; i<m_awards.Length ;i++)
			
		{
			AddObjectManager.Instance.AddObjectByObjectInfo(m_awards[i]);
		}
		
		SaveManager.Instance.SetOnlineStates(m_id,(int)EN_ACTIVITYSTATE.GetOver);
		// The state is re-read from SaveManager so the row shows what was saved.
		UpdateUI((int)SaveManager.Instance.OnlineStates[m_id],m_id);
		
		AudioMusicManager.PlayEffectByID("UI_button");
		PopUiManager.GetInstance().ShowPresentPopUI(PopUiManager.EN_PopType.e_CustomDialog,"领 取 成 功");
		vp_GlobalEvent.Send(EventName.PLAYERDATACHANGE);
	}
	
	void OnEnable()
	{
		m_ungetButton.onClick.AddListener(GetAward);
	}
	
	void OnDisable()
	{
		// Removes every listener on this button, not just GetAward, so the add in OnEnable leaves
		// exactly one.
		m_ungetButton.onClick.RemoveAllListeners();
	}
}
