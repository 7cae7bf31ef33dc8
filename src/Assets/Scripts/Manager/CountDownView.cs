/*
 * World-space countdown that, each frame, advances its shared CountDownData, draws the remaining
 * fraction and whole seconds, and turns to face the camera. A looping warning clip starts on
 * enable and switches to a second clip once five seconds or less remain. When the data reports
 * over, m_onTimeover runs only if the time really ran out; the object then deactivates, which
 * calls m_onClose.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Serialization;
using Random = UnityEngine.Random;

public class CountDownView : MonoBehaviour {

	private GameObject m_timeGo;
	private Image m_timeSliderImage;
	private Text m_timeNumText;
	
	private CountDownData m_data;
    private AudioSource m_audio;
    public AudioClip[] m_warnClips;         //倒计时警报声

    public Action m_onTimeStart;			//倒计时开始
	public Action m_onTimeUpdate;			//倒计时更新时
	public Action m_onTimeover;				//倒计时到结束时
	public Action m_onClose;				//倒计时结束刷新时

    private bool singFast;
	
	public void Init(CountDownData data) {
		m_data = data;
		this.transform.LookAt(Camera.main.transform.position);		
		transform.Rotate(new Vector3(0, 180, 0));
		// Scale grows with camera distance so the size on screen stays roughly the same; for
		// example, 24 units away gives 0.01.
		float dis = Mathf.Abs(Vector3.Distance(this.transform.position, Camera.main.transform.position));
		this.transform.localScale = new Vector3(dis/2400, dis/2400, 1);
	}
	
	private void Awake() {
		m_timeGo = transform.Find("Time").gameObject;
		m_timeSliderImage = m_timeGo.transform.Find("SliderImage").GetComponent<Image>();
		m_timeNumText = m_timeGo.transform.Find("NumText").GetComponent<Text>();

        m_audio = GetComponent<AudioSource>();
	}

    void OnEnable()
    {
        if (m_warnClips!=null && m_warnClips[0]!=null)
        {
            AudioMusicManager.PlayEffectByID(m_warnClips[0].name,m_audio,0f,true);
        }        
        singFast = false;
    }
	
	void OnDisable() {
        if (m_onClose!=null)
        {
            m_onClose();
        }
	}
	
	void Start() {
		if (m_onTimeStart != null) {
			m_onTimeStart();	
		}
	}
	
	void Update() {
		if (m_data == null) {
			return;	
		}

        if (m_data.m_curTime <= 5 && !singFast)
        {
            singFast = true;
            if (m_warnClips != null && m_warnClips[1] != null)
            {
                AudioMusicManager.StopEffectByID(m_warnClips[0].name);
                AudioMusicManager.PlayEffectByID(m_warnClips[1].name, m_audio, 0f, true);
            }            
        }
		
		// Checked before advancing, so the frame that reaches zero still draws it, and the
		// callback and hiding follow one frame later.
		if (m_data.m_timeOver) {
			if (m_onTimeover != null && m_data.m_curTime <= m_data.m_minTime) {
				m_onTimeover();
			}
			gameObject.SetActive(false);
			return;
		}
		if (m_onTimeUpdate != null) {
			m_onTimeUpdate();	
		}
		m_data.Update(Time.deltaTime);
		m_timeSliderImage.fillAmount = m_data.m_timePercent;
		// CeilToInt shows 0.2 seconds left as 1.
		m_timeNumText.text = Mathf.CeilToInt(m_data.m_curTime).ToString();
		//转成面向屏幕正面
		transform.rotation = Quaternion.LookRotation(transform.position - Camera.main.transform.position, Vector3.up);
	}
}
