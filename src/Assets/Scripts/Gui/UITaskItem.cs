/*
 * One task row of an activity's mission: it shows the task text, the button for the task's state
 * (claimable, claimed or incomplete) and up to two reward slots. The claim button posts a request
 * through HttpUtility, and the callback reads the response body as the current time. Rewards are
 * granted, the state saved and the row redrawn only if the task is still claimable and that time
 * falls inside the activity's window. PLAYERDATACHANGE is sent after every non-null response.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using static GameDefine;
using BestHTTP;
using CodeStage.AntiCheat.ObscuredTypes;

public class UITaskItem : MonoBehaviour {
	private Text m_titleText;
	
	private Button m_getButton;
	private Button m_gotButton;
	private Button m_uncompleteButton;
	
	private UDAct m_act;
	private int m_index;
	
	GameObject 	m_reward_1_Go;
	Image 		m_reward_1_bg;
	Image  		m_reward_1_IconImage;
	Text 		m_reward_1_Text;
	
	GameObject 	m_reward_2_Go;
	Image 		m_reward_2_bg;
	Image 		m_reward_2_IconImage;
	Text  		m_reward_2_Text;
	
	/// <summary>
	/// Set by Refresh from the activity's rewards, and granted as a whole list on a successful
	/// claim, weapon entries included.
	/// </summary>
	private List<ObjectInfo> m_awards = null;
	
	private void Awake() {
		m_titleText = transform.Find("TitleText").GetComponent<Text>();
		
		m_getButton = transform.Find("GetButton").GetComponent<Button>();
		m_gotButton = transform.Find("GotButton").GetComponent<Button>();
		m_uncompleteButton = transform.Find("UncompleteButton").GetComponent<Button>();
		
		m_reward_1_Go 		= transform.Find("RewardItem_1").gameObject;
		m_reward_1_bg	 	= transform.Find("RewardItem_1/Background").GetComponent<Image>();
		m_reward_1_IconImage= transform.Find("RewardItem_1/Icon").GetComponent<Image>();
		m_reward_1_Text 	= transform.Find("RewardItem_1/Text").GetComponent<Text>();
		
		m_reward_2_Go 		= transform.Find("RewardItem_2").gameObject;
		m_reward_2_bg 		= transform.Find("RewardItem_2/Background").GetComponent<Image>();
		m_reward_2_IconImage= transform.Find("RewardItem_2/Icon").GetComponent<Image>();
		m_reward_2_Text 	= transform.Find("RewardItem_2/Text").GetComponent<Text>();
		m_getButton.onClick.AddListener(GetAward);
	}
	
	public void Refresh(UDAct act, int index) {
		m_act = act;
		m_index = index;
		m_titleText.text = m_act.m_mission.m_tasks[index].m_Desciption;
		
		m_getButton.gameObject.SetActive(m_act.m_mission.m_tasksStates[index] == (int)UDActMgr.State.k_canGet); 
		m_gotButton.gameObject.SetActive(m_act.m_mission.m_tasksStates[index] == (int)UDActMgr.State.k_hadGot); 
		m_uncompleteButton.gameObject.SetActive(m_act.m_mission.m_tasksStates[index] == (int)UDActMgr.State.k_uncomplete); 
		
		m_reward_1_Go.SetActive(false);
		m_reward_2_Go.SetActive(false);
		
		// Reward keys are 1-based, so task index 0 reads key 1. When no key matches, TryGetValue
		// sets m_awards to null and both slots stay hidden.
		if( act.m_rewards.TryGetValue(index + 1, out m_awards) )
		{
			for( int i = 0; i < m_awards.Count; i++ )
			{
				// Weapon entries are skipped without shifting the rest: if entry 0 is a weapon,
				// slot 1 stays hidden and entry 1 still fills slot 2. Entries after the second are
				// never shown.
				if( m_awards[i].objectType != EN_ObjectType.ObjectWeapen )
				{
					if (i == 0 ){
						m_reward_1_IconImage.sprite  = IconManager.Instance.GetSpriteOfItemByItemId(m_awards[i].objectId);
                        m_reward_1_bg.sprite = IconManager.Instance.GetSpriteOfBoardByTypeAndId(m_awards[i].objectType, m_awards[i].objectId);
						
						m_reward_1_Text.text = "X" + m_awards[i].objectNum;
						m_reward_1_Go.SetActive(true);
					}
					else if(i == 1 ){
						m_reward_2_IconImage.sprite  = IconManager.Instance.GetSpriteOfItemByItemId(m_awards[i].objectId);
                        m_reward_2_bg.sprite = IconManager.Instance.GetSpriteOfBoardByTypeAndId(m_awards[i].objectType, m_awards[i].objectId);
						
						m_reward_2_Text.text = "X" + m_awards[i].objectNum;
						m_reward_2_Go.SetActive(true);
					}
				}
			}
		}
	}
	
	public void GetAward() {
		AudioMusicManager.PlayEffectByID("UI_button");
		
		HTTPRequest request = HttpUtility.Instance.GetHttp();
		request.MethodType = HTTPMethods.Post;
		request.Callback = CanGetAward;
		request.Send();
	}
	
	private void CanGetAward(HTTPRequest originalRequest, HTTPResponse response) {
		if (response != null) {
			// The state is checked again because the reply arrives later; a task already claimed,
			// for example by an earlier click, grants nothing and sends no event.
			if (m_act.m_mission.m_tasksStates[m_index] != (int)UDActMgr.State.k_canGet) {
				return;
			}
			System.DateTime nowTime = HttpUtility.StrToDateTime(response.DataAsText);
			System.DateTime beginTime = System.Convert.ToDateTime(m_act.m_beginTime);
			System.DateTime endTime = System.Convert.ToDateTime(m_act.m_endTime);
			
			// Both bounds are inclusive, so a server time equal to the begin or end time still
			// counts as inside the window.
			if (System.DateTime.Compare(nowTime, beginTime) >= 0 && System.DateTime.Compare(nowTime, endTime) <= 0) {
				AddObjectManager.Instance.AddObjectByObjectInfoList(m_awards);
				m_act.m_mission.m_tasksStates[m_index] = (int)UDActMgr.State.k_hadGot;
            	PopUiManager.GetInstance().ShowPresentPopUI(PopUiManager.EN_PopType.e_CustomDialog, "领 取 成 功");
				Refresh(m_act, m_index);
				
				// Saved only after the state has changed, so the claimed state is what gets
				// stored.
				UDActMgr.Instance.SaveDate();
				UDActMgr.Instance.RefreshTaskState();
			}
			else {
				PopUiManager.GetInstance().ShowPresentPopUI(PopUiManager.EN_PopType.e_CustomDialog, "活 动 已 经 结 束");
			}
			
			vp_GlobalEvent.Send(EventName.PLAYERDATACHANGE);
		}
	}
}
