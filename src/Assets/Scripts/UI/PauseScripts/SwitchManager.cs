/*
 * One script drives three settings toggles, chosen by GameObject name: "musicEffect", "musicVol"
 * and "aimSwitch". On any other object, a click only plays the button sound. Start draws each
 * toggle from the saved player setting. A click flips the setting, broadcasts it where relevant,
 * writes it back and redraws. ChangeEffect(true) draws the OFF look and false draws ON.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;        

/// <summary>
/// 设置界面开关管理
/// </summary>
public class SwitchManager : MonoBehaviour,IPointerClickHandler
{
	private Vector3 m_buttonLeftPos;
	private Vector3 m_buttonRightPos;
    private Vector3 m_textLeftPos;
	private Vector3 m_textRightPos;
	private Color m_backgroundColorShow;
	private Color m_backgroundColorHide;
	// Use this for initialization
	void Start ()
	{
		
		 // Local offsets for the knob and the label in the two switch positions.
		 m_buttonLeftPos =new Vector3(-19,0,0);
		m_buttonRightPos = new Vector3(81,0,0);
        m_textLeftPos = new Vector3(-22,0,0);
		m_textRightPos = new Vector3(22,0,0);

		m_backgroundColorShow = new Color(1,1,1,1);
		m_backgroundColorHide = new Color(1,1,1,0);
		// The sound and music flags store "closed", so true maps directly to the OFF look.
		if(gameObject.name == "musicEffect")
		{
			if(PlayerDataManager.GetInstance().P_playerinfo.m_IsEffectclose)
			{
				ChangeEffect(true);
			}
			else
			{
				ChangeEffect(false);
			}
		}
		else if(gameObject.name == "musicVol")
		{
			if(PlayerDataManager.GetInstance().P_playerinfo.m_IsMusicClose)
			{
				ChangeEffect(true);
			}
			else
			{
				ChangeEffect(false);
			}
        }
		else if(gameObject.name == "aimSwitch")
		{
			// The aim flag stores "enabled", so it is inverted: assist on draws ON.
			if(PlayerDataManager.GetInstance().IsAssistAim)
			{
				ChangeEffect(false);
			}
			else
			{
				ChangeEffect(true);
			}
		}
	}

	//点击按钮状态
	public void OnPointerClick(PointerEventData eventData){
		if(gameObject.name == "musicEffect")
		{
			ChangeEffectStatus();
		}
		else if(gameObject.name == "musicVol")
		{
			ChangeVolStatus();
        }
		else if(gameObject.name == "aimSwitch")
		{
			ChangeAimStatus();
		}
        // The click sound plays for every name, including unmatched ones.
        AudioMusicManager.PlayEffectByID("UI_button");
	}
	//瞄准辅助开关
	private void ChangeAimStatus()
	{
		vp_GlobalEvent<int>.Send("GUIDE_FINISH", (int)GUIDE.ClickAim);
		// The setting is flipped first, so the redraw reads the new value.
		PlayerDataManager.GetInstance().SetIsAssistAim(!PlayerDataManager.GetInstance().IsAssistAim);
		ChangeEffect(!PlayerDataManager.GetInstance().IsAssistAim);
	}

	//音效开关
	private void ChangeEffectStatus()
	{
		// A currently closed state reopens, and the reverse. GlobalData, the broadcast and the
		// player info all receive the same new value.
		if(PlayerDataManager.GetInstance().P_playerinfo.m_IsEffectclose)
		{
			GlobalData.isCloseEffect = false;
			vp_GlobalEvent<bool>.Send(EventName.EFFECT,false);
		}
		else
		{
			GlobalData.isCloseEffect = true;
            vp_GlobalEvent<bool>.Send(EventName.EFFECT, true);
		}
		PlayerDataManager.GetInstance().P_playerinfo.m_IsEffectclose = GlobalData.isCloseEffect;		
		ChangeEffect(GlobalData.isCloseEffect);
	}

	//音乐开关
	private void ChangeVolStatus()
	{
		// Same pattern as the effect switch, applied to the music flag.
		if(PlayerDataManager.GetInstance().P_playerinfo.m_IsMusicClose)
		{
			GlobalData.isCloseMusic = false;
			vp_GlobalEvent<bool>.Send(EventName.MUSIC,false);
		}
		else
		{
			GlobalData.isCloseMusic = true;
			vp_GlobalEvent<bool>.Send(EventName.MUSIC,true);

        }
		PlayerDataManager.GetInstance().P_playerinfo.m_IsMusicClose = GlobalData.isCloseMusic;		
		ChangeEffect(GlobalData.isCloseMusic);
	}

	//改变状态
	private void ChangeEffect(bool changeSwitch)
	{
		if(changeSwitch)
		{
			// OFF look: knob on the left, label on the right, green background hidden.
			transform.Find("Button").localPosition = m_buttonLeftPos;
			transform.Find("Text").localPosition = m_textRightPos;
			transform.Find("Text").GetComponent<Text>().text = "OFF";
			transform.Find("onImage").GetComponent<Image>().color = m_backgroundColorHide;
		}
		else
		{
			transform.Find("Button").localPosition = m_buttonRightPos;
			transform.Find("Text").localPosition = m_textLeftPos;
			transform.Find("Text").GetComponent<Text>().text = "ON";
            transform.Find("onImage").GetComponent<Image>().color = m_backgroundColorShow;
        }
	}

}
