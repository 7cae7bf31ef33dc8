/*
 * Shows a one-time tip when this enemy's HP drops below half its maximum: the game pauses and a
 * tip canvas appears. Pressing the tip's button resumes play, sends SENDGUIDEAWARD with 2 and
 * 1102001, and destroys the canvas. While alive, this object also opens the VIP pop-up on SENDPOP.
 */
using UnityEngine;
using UnityEngine.UI;

public class Level15BoosAk : MonoBehaviour
{
	EnemyModel m_model;
	bool m_ak = false;
	
	GameObject m_guid;
	Text m_text;
	Button m_bu;


	void Awake()
	{
		m_model = GetComponent<EnemyModel>();
		
		m_guid = Instantiate(Resources.Load("common/TipCanvas")) as GameObject;
		m_guid.SetActive(false);
		
		m_text = m_guid.transform.Find("TipButton/systemBoard/boardText").GetComponent<Text>();
		m_bu=m_guid.transform.Find("TipButton").GetComponent<Button>();
		
		m_bu.onClick.AddListener(SendGun);
		
		vp_GlobalEvent.Register(EventName.SENDPOP,SendPop);
	}

	void OnDestroy()
	{
		vp_GlobalEvent.Unregister(EventName.SENDPOP,SendPop);
	}
    
	/// <summary>
	/// 显示商城
	/// </summary>
	void SendPop()
	{
		PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_Vip, true);
	}
	
	void LateUpdate()
	{
		if(m_ak)
		{
			return;
		}
		if(m_model.Enemy_CurrentHp < 0.5f * m_model.enemy_HP)
		{
			PauseGameManager.Instance().PauseGame();
			m_text.text = "BOSS is too strong, experience M4A1!";
			
			m_guid.SetActive(true);
			// Latch so the tip is raised only once.
			m_ak = true;
		}
	}
	
	void SendGun()
	{
		PauseGameManager.Instance().ResumeGame();
		vp_GlobalEvent<int, int>.Send(EventName.SENDGUIDEAWARD, 2, 1102001);
		m_bu.onClick.RemoveListener(SendGun);
		GameObject.Destroy(m_guid);
	}
}
