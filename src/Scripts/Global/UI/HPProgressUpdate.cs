/*
 * Drives the HP bar from UPDATEPROGRESS values: each sets the fill and the current/max text. Zero
 * or less tells the fire button the player died and sends GAMEFAIL_ROLEDEAD. Start reads max HP
 * from the hero data and draws the bar full. Below 80% fill, a glow effect is shown and moved to
 * the bar's filled edge. SETPLAYERHP stores the fill as an integer percentage in GameStatistics,
 * and RESURGENCE hides the battle mask.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
public class HPProgressUpdate : MonoBehaviour {

	private PlayerData m_playerData;
	private Text resultText;
	private Text m_progressText;//血条的进度值
	private PlayerHurtEffect m_playHurt;
	private FireButtonPress m_fireButtonScript;

	private float m_maxHP;
	private float m_curHp;

	private Image m_hpImage;
	private Transform m_ProgressEffect;

	private Color m_TargetColor;
	private int m_FlashDir;
	private float m_FlashSpeed;

	private Vector3 m_effecfPosition=Vector3.zero;

	void Awake()
	{
		vp_GlobalEvent<float>.Register (EventName.UPDATEPROGRESS,HpProgress);
		vp_GlobalEvent.Register(EventName.RESURGENCE, EventResurgence);
		vp_GlobalEvent.Register(EventName.SETPLAYERHP, SendHpPercent);
	}
	
	void OnDestroy()
	{
		vp_GlobalEvent<float>.Unregister (EventName.UPDATEPROGRESS,HpProgress);
		vp_GlobalEvent.Unregister (EventName.RESURGENCE, EventResurgence);
		vp_GlobalEvent.Unregister(EventName.SETPLAYERHP, SendHpPercent);
	}

	void Start () {
		m_fireButtonScript = GameObject.Find ("fireButton").GetComponent<FireButtonPress> ();
		GameObject temp = GameObject.Find ("ef_xuetiao_guang");
		if (temp) {
			m_ProgressEffect = temp.transform;
			m_effecfPosition = m_ProgressEffect.localPosition;
			m_ProgressEffect.gameObject.SetActive (false);
		}
		m_playerData = vp_GlobalEventReturn<PlayerData>.Send (EventName.GETPLAYERDATA);
		m_hpImage = GetComponent<Image> ();
		m_progressText = GameObject.Find ("hpProgressText").GetComponent<Text> ();

		if (m_playerData != null) {
			// Truncated to a whole number; stays 0 when no player data is returned.
			m_maxHP = (int)m_playerData.HeroData.hero_total_HP;
		}
		HpProgress (m_maxHP);
	}

	//血条百分比.
	public float GetHpPercent()
	{
		// E.g. 340 of 400 gives 85.
		return (m_curHp / m_maxHP) * 100;
	}

	//更新血条.
	void HpProgress(float curHp)
	{
		vp_GlobalEvent<int>.Send ("GUIDE_START", 21);
		m_curHp = curHp;
		if (curHp > 0) {
			m_hpImage.fillAmount = curHp / m_maxHP;
			m_progressText.text = curHp.ToString () + "/" + m_maxHP.ToString ();
		} else {
			m_progressText.text = "0/0";
			m_hpImage.fillAmount = 0f;
			//角色死亡.
			m_fireButtonScript.playerDie();
			vp_GlobalEvent.Send(EventName.GAMEFAIL_ROLEDEAD);
		}

		if(GetHpPercent() < 85)
		{
			vp_GlobalEvent<int>.Send ("GUIDE_START", 43);		
		}
		
		//出现血条特效.
		if (m_hpImage.fillAmount < 0.8f) {
			if (m_ProgressEffect != null) {
				if (!m_ProgressEffect.gameObject.activeSelf) {
					m_ProgressEffect.gameObject.SetActive (true);
				}
				// Places the glow at bar x + width × fill; e.g. x 0, width 200, fill 0.5 gives
				// 100.
				m_effecfPosition.x = m_hpImage.transform.localPosition.x + m_hpImage.rectTransform.rect.width * m_hpImage.fillAmount;
				m_effecfPosition.y = m_hpImage.transform.localPosition.y;
				m_ProgressEffect.localPosition = m_effecfPosition;
			}
		} else {
			if(m_ProgressEffect != null && m_ProgressEffect.gameObject.activeSelf)
			{
				m_ProgressEffect.gameObject.SetActive (false);
			}
		}
	}

	//向Game全局数据传递当前的角色的rate.
	public void SendHpPercent()
	{
		// Truncates, e.g. fill 0.756 stores 75.
		GameStatistics.setHpPercent ((int)(m_hpImage.fillAmount*100));
	}

	//复活.
	void EventResurgence()
	{
		BattleUIManager.Instance.HideEventMask (true, BattleUIManager.HideMaskType.E_commom);
	}
}
