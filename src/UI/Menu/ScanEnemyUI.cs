/*
 * Scan overlay for one enemy. The overlay shows scanning progress, not-a-target and
 * confirmed-target panels, an escape warning and a kill counter. Start finds each optional child
 * by name and hides it. ShowScanUI switches panels by state, and LateUpdate grows the progress bar
 * only while scanning runs. On each enemy death, the ENEMYDEAD event recounts the remaining
 * escape-type enemies and refreshes the "current/total" text. The overlay's Transform can be
 * fetched through the SCANENEMYTYPE global event.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Text;

public class ScanEnemyUI : MonoBehaviour
{
	public enum EnemyType
	{
		T_None,
		T_Scaning,
		T_NotTarget,
		T_Target,
		T_Dead,
	};
	
	EnemyModel m_enemyModel;
	Transform m_transform;
	Transform m_TScaningPlane;
	Transform m_TNotTarget;
	Transform m_TComfireTarget;
	Transform m_TWarning;
	Transform m_TKillNum;
	Text m_KillNumText;
	int m_KillTotalNum = 0;
	int m_KillCurNum = 0;
	Image progressBar;

	bool m_ScanRun = false;
	float m_ScanPrecent;
	float m_ScanTotalWidth;
	StringBuilder m_killTextStr;
	EnemyType m_enemyType = EnemyType.T_None;
	private void Awake()
	{
		vp_GlobalEvent<EnemyModel>.Register(EventName.ENEMYDEAD, this.EventEnemyDead);
		// Lets other code fetch this overlay's Transform through the global SCANENEMYTYPE event.
		// It is unregistered again in OnDestroy.
		vp_GlobalEventReturn<Transform>.Register(EventName.SCANENEMYTYPE, GetScanUI);
		m_transform = transform;
	}

	void OnDestroy()
	{
		vp_GlobalEvent<EnemyModel>.Unregister(EventName.ENEMYDEAD, this.EventEnemyDead);
		vp_GlobalEventReturn<Transform>.Unregister(EventName.SCANENEMYTYPE, GetScanUI);
	}

	Transform GetScanUI()
	{
		if (m_transform)
		{
			return m_transform;
		}
		else
			return null;
	}
	
	public void UpdateProgressByTime(float _time)
	{
		if (progressBar && m_ScanRun)
		{
			// Each frame adds the share of the full width that fills the bar in _time seconds;
			// with a width of 200, _time 2 and deltaTime 0.02, that is 100 frames of 2 units each,
			// clamped to the full width.
			m_ScanPrecent += m_ScanTotalWidth / (_time/Time.deltaTime);
			if(m_ScanPrecent > m_ScanTotalWidth)
			{
				m_ScanPrecent = m_ScanTotalWidth;
			}
			progressBar.rectTransform.sizeDelta = new Vector2(m_ScanPrecent, progressBar.rectTransform.sizeDelta.y);
		}
	}

	/// <summary>
	/// The argument is applied directly as bar width, in the same units as m_ScanTotalWidth, not as
	/// a 0–1 fraction.
	/// </summary>
	public void UpdateProgressByPrecent(float _prcent)
	{
		if (progressBar && m_ScanRun)
		{
			progressBar.rectTransform.sizeDelta = new Vector2(_prcent, progressBar.rectTransform.sizeDelta.y);
		}
	}

	// Use this for initialization
	void Start ()
	{
		m_killTextStr = new StringBuilder();
		m_TScaningPlane = transform.Find("Scaning");
		if (m_TScaningPlane)
		{
			Transform t = m_TScaningPlane.Find("progressBar");
			progressBar = t.GetComponent<Image>();
			// The bar's starting width from the layout is taken as its full width before the scan
			// panel is hidden.
			m_ScanTotalWidth = progressBar.rectTransform.sizeDelta.x;
			m_TScaningPlane.gameObject.SetActive(false);
		}
		m_TNotTarget = transform.Find("NotTarget");
		if (m_TNotTarget)
		{
			m_TNotTarget.gameObject.SetActive(false);
		}
		m_TComfireTarget = transform.Find("Target");
		if (m_TComfireTarget)
		{
			m_TComfireTarget.gameObject.SetActive(false);
		}
		m_TWarning = transform.Find("EscapeWarning");
		if (m_TWarning)
		{
			m_TWarning.gameObject.SetActive(false);
		}
		m_TKillNum = transform.Find("TargetKillNum");
		if(m_TKillNum)
		{
			Transform t = m_TKillNum.Find("TextKillNum");
			m_KillNumText = t.GetComponent<Text>();
			m_TKillNum.gameObject.SetActive(false);
		}
		// The kill target is the level's goal count for escape-type enemies, fixed once at Start.
		m_KillTotalNum = GameModeManager.GetLevelTarget(EnemyModel.E_ENEMY_TYPE.ESCAPEENMEY);
		SetTargetNum(0);
	}

	public void ShowKillNum(bool _value = true)
	{
		if (m_TKillNum)
		{
			m_TKillNum.gameObject.SetActive(_value);
		}
	}

	public void ShowWarning(bool _value = true)
	{
		if (m_TWarning)
		{
			m_TWarning.gameObject.SetActive(_value);
		}
	}

	void EventEnemyDead(EnemyModel e)
	{
		// Kills are the level target minus escape enemies still counted; a target of 5 with 3 left
		// gives 2.
		m_KillCurNum = m_KillTotalNum - vp_GlobalEventReturn<int, int>.Send(EventName.ENEMY_TYPE_COUNT, (int)EnemyModel.E_ENEMY_TYPE.ESCAPEENMEY);
		SetTargetNum(m_KillCurNum);
	}

	/// <summary>
	/// The text is built from m_KillCurNum and m_KillTotalNum as "current/total", e.g. "2/5"; the
	/// argument is not read.
	/// </summary>
	void SetTargetNum(int _value)
	{
		if(m_KillNumText)
		{
			// Clearing and reusing one StringBuilder avoids making a new builder on each update.
			m_killTextStr.Remove(0, m_killTextStr.Length);
			m_killTextStr.Append(m_KillCurNum.ToString());
			m_killTextStr.Append("/");
			m_killTextStr.Append(m_KillTotalNum.ToString());
			m_KillNumText.text = m_killTextStr.ToString();
		}
	}

	public void SetKillNum(int _value)
	{
		m_KillCurNum = _value;
		if (m_KillNumText)
		{
			m_killTextStr.Remove(0, m_killTextStr.Length);
			m_killTextStr.Append(m_KillCurNum.ToString());
			m_killTextStr.Append("/");
			m_killTextStr.Append(m_KillTotalNum.ToString());
			m_KillNumText.text = m_killTextStr.ToString();
		}
	}

	/// <summary>
	/// Every state except T_Scaning stops the scan and resets progress to zero, so only an
	/// interrupted scan restarts from empty. Re-entering T_Scaning keeps the width already reached.
	/// </summary>
	public void ShowScanUI(EnemyType _type)
	{
		m_enemyType = _type;
		switch(m_enemyType)
		{
			case EnemyType.T_None:
			case EnemyType.T_Dead:
			{
				m_ScanRun = false;
				m_ScanPrecent = 0f;
				if (m_TScaningPlane)
					m_TScaningPlane.gameObject.SetActive(false);
				if (m_TNotTarget)
					m_TNotTarget.gameObject.SetActive(false);
				if (m_TComfireTarget)
					m_TComfireTarget.gameObject.SetActive(false);
			}
			break;
			case EnemyType.T_NotTarget:
			{
				m_ScanRun = false;
				m_ScanPrecent = 0f;
				if (m_TScaningPlane)
					m_TScaningPlane.gameObject.SetActive(false);
				if (m_TNotTarget)
					m_TNotTarget.gameObject.SetActive(true);
				if (m_TComfireTarget)
					m_TComfireTarget.gameObject.SetActive(false);
			}
			break;
			case EnemyType.T_Scaning:
			{
				// Scanning only starts when the panel exists, since it holds the progress bar.
				if (m_TScaningPlane)
				{
					m_TScaningPlane.gameObject.SetActive(true);
					m_ScanRun = true;
				}
				if (m_TNotTarget)
					m_TNotTarget.gameObject.SetActive(false);
				if (m_TComfireTarget)
					m_TComfireTarget.gameObject.SetActive(false);
			}
			break;
			case EnemyType.T_Target:
			{
				m_ScanRun = false;
				m_ScanPrecent = 0f;
				if (m_TScaningPlane)
					m_TScaningPlane.gameObject.SetActive(false);
				if (m_TNotTarget)
					m_TNotTarget.gameObject.SetActive(false);
				if (m_TComfireTarget)
					m_TComfireTarget.gameObject.SetActive(true);
			}
			break;
		}
	}

	void LateUpdate()
	{
		// The bar is advanced toward a 2-second fill every frame, and it has an effect only while
		// m_ScanRun is set.
		UpdateProgressByTime(2);
	}
}
