/*
 * Types a message into a child Text one character per tick, lets the first click on this object
 * jump to the full message, and runs a one-time finish step once the message is complete.
 * ShowTextContent starts the repeating RefreshTextContent. Either that method or ShowAllContent
 * schedules DestorySelf, which may mark a point through PushManager. Then, 1.5 seconds later, it
 * writes level save data and calls RsetScene.DirectorReturn on this object.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class TextPopEffect : MonoBehaviour, IPointerClickHandler
{
    private Text m_text;
    private string m_showContent;
    private int m_showContentLength;
	bool m_enterFirst = false;
    
    // 第一次场景的点击屏幕，需要显示完全文本的设计
    private bool m_firstClick = true;

    // 鼠标点击时
    public void OnPointerClick(PointerEventData eventData)
    {
        if (m_firstClick)
        {
            m_firstClick = false;
            ShowAllContent();
        }
    }
	// Use this for initialization
	void Awake () 
    {
        m_text = transform.Find("Text").GetComponent<Text>();
	}

    // 在此处调用，设置内容什么
    public void ShowTextContent(string showContent)
    {
        m_showContent = showContent;

        m_showContentLength = 1;
        // The first character appears after 0.2 s, then one more every 0.1 s. A 10-character
        // message is complete at 1.1 s, and the 1.2 s tick schedules the finish. Methods are named
        // by string here, so renaming them means updating these strings.
        InvokeRepeating("RefreshTextContent", 0.2F, 0.1f);
    }

    private void RefreshTextContent()
    {
        if (m_text.text != m_showContent)
        {
            m_text.text = m_showContent.Substring(0, m_showContentLength);
            m_showContentLength += 1;
        }
        else
        {
            CancelInvoke("RefreshTextContent");
            Invoke("DestorySelf", 1.5f);
        }
    }

    public void ShowAllContent()
    {
        if (m_text.text != m_showContent)
        {
            CancelInvoke("RefreshTextContent");

            m_text.text = m_showContent;

            Invoke("DestorySelf", 1.5f);
        }
    }

    private void DestorySelf()
    {
		if(m_enterFirst)
		{
			return;
		}
		m_enterFirst = true;
        int finishId = GuideManager.Instance().getLastItemID();
        if (finishId != -1)
        {
			PushManager.Instance.ShowPoint((BuyManager.EN_KindType)finishId,true);
        }
        TimerUtil.In(1.5f, DestorySelf2);
    }
	void DestorySelf2()
    {
        SaveManager.Instance.ModeGroup[0].LevelStates[0] = 2;
        SaveManager.Instance.ModeGroup[0].LevelStars[0] = 3;
        SaveManager.Instance.ModeGroup[0].LevelStates[1] = 1;
        SaveManager.Instance.SaveModeData();
        transform.GetComponent<RsetScene>().DirectorReturn();
    }
}
