/*
 * Shows and applies one debug setting as a slider value times that setting's base unit. The
 * product goes to DebugUIManager.SetGameInfo whenever either factor changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowDebugValue : MonoBehaviour
{
	private float m_editorVal = 0;
	/// <summary>
	/// Stays 5 when the object name holds no digit from 1 to 6.
	/// </summary>
	private float m_progressVal = 5;
	// Use this for initialization
	void Start()
	{
		// The checks run in order and a later match overwrites an earlier one, so a name holding 1
		// and 2 reads Slider_2.
		if (this.gameObject.name.Contains("1"))
		{
			m_progressVal = GameObject.Find("Slider_1").GetComponent<Slider>().value;
		}
		if (this.gameObject.name.Contains("2"))
		{
			m_progressVal = GameObject.Find("Slider_2").GetComponent<Slider>().value;
		}
		if (this.gameObject.name.Contains("3"))
		{
			m_progressVal = GameObject.Find("Slider_3").GetComponent<Slider>().value;
		}
		if (this.gameObject.name.Contains("4"))
		{
			m_progressVal = GameObject.Find("Slider_4").GetComponent<Slider>().value;
		}
		if (this.gameObject.name.Contains("5"))
		{
			m_progressVal = GameObject.Find("Slider_5").GetComponent<Slider>().value;
		}
		if (this.gameObject.name.Contains("6"))
		{
			m_progressVal = GameObject.Find("Slider_6").GetComponent<Slider>().value;
		}
		m_editorVal = float.Parse(DebugUIManager.GetEditorDefaultInfo(this.transform.name));
		UpdateLabel();
	}
	public void setProgressVal(float value)
	{
		m_progressVal = value;
		UpdateLabel();
	}

	public void setEditorVal(string value)
	{
		m_editorVal = float.Parse(value);
		UpdateLabel();
	}

	public void UpdateLabel()
	{
		// For example, a slider value of 0.5 and a base unit of 60 give 30, which is written to
		// the setting and shown on the label.
		DebugUIManager.SetGameInfo(this.transform.name, m_progressVal * m_editorVal);
		Text text = this.GetComponent<Text>();
		if (text != null)
		{
			text.text = (m_progressVal * m_editorVal).ToString();
		}
	}
}
