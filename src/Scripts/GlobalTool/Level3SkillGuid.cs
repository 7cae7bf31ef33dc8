/*
 * Highlights a skill button during a guide. GuidSkill takes a child name under "joyStickControl",
 * shows that button, pauses the game and moves the button into the guide canvas so it sits inside
 * the overlay. SendSkill needs GuidSkill to have run first: it puts the button back under its old
 * parent, resumes play and destroys the canvas.
 */
using UnityEngine;
using UnityEngine.UI;
public class Level3SkillGuid : MonoBehaviour {

	GameObject m_guid;
	Transform m_guidsys;

	Text m_text;

	Transform m_oldp;
	Transform m_b;
	void Awake()
	{
		m_guid = Instantiate(Resources.Load("battleui/GuideCanvas")) as GameObject;
		m_guidsys = m_guid.transform.Find("guideSystem");
		m_guid.SetActive(false);
        m_text = m_guid.transform.Find("guideSystem/normalSmallBoard_4/boardText").GetComponent<Text>();
		vp_GlobalEvent<string>.Register(EventName.GUIDSKILL,GuidSkill);
		vp_GlobalEvent.Register(EventName.RELEASSKILL,SendSkill);
	}
	void OnDestroy()
	{
		vp_GlobalEvent.Unregister(EventName.RELEASSKILL,SendSkill);
		vp_GlobalEvent<string>.Unregister(EventName.GUIDSKILL,GuidSkill);
	}
	void GuidSkill(string s)
	{
		GameObject control = GameObject.Find("joyStickControl");
		Transform skill = control.transform.Find(s);
		skill.gameObject.SetActive(true);
		m_b = skill;
		PauseGameManager.Instance().PauseGame();
		m_oldp = skill.parent;
		skill.SetParent(m_guidsys,false);
		m_text.text = "Experience full-screen bombing!";
		m_guid.SetActive(true);
	}
	void SendSkill()
	{
		m_b.SetParent(m_oldp,false);
		
		
		PauseGameManager.Instance().ResumeGame();
		GameObject.Destroy(m_guid);
		
	}

}
