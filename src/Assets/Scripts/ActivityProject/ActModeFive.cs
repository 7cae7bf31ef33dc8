/*
 * Fills a display-only activity panel from one activity record. Awake sets mode 5 and finds its
 * text and image children under m_trans, and Refresh writes the date range, tips and description.
 */
using UnityEngine;
using UnityEngine.UI;

//只展示的活动(掉落、经验加成)
public class ActModeFive : UIActMode
{
    private Text m_timeText;        //活动开始结束时间

    private Text m_describeText;    //活动描述

    private Text m_tipText;         //活动tips

    private Image m_picImage;       //图片资源

    public override void Awake()
    {
        base.Awake();
        m_modeID = 5;

        m_timeText = m_trans.Find("TimeText").GetComponent<Text>();
        m_describeText = m_trans.Find("DescribeText").GetComponent<Text>();
        m_tipText = m_trans.Find("TipsText").GetComponent<Text>();
        m_picImage = m_trans.Find("PicImage").GetComponent<Image>();
    }

    //活动刷新
    public void Refresh(UDAct act)
    {
        // Both ends are shown as dates only, and Convert.ToDateTime throws if a value cannot be
        // converted.
        m_timeText.text = System.String.Format("{0:yyyy-MM-dd} - {1:yyyy-MM-dd}", System.Convert.ToDateTime(act.m_beginTime), System.Convert.ToDateTime(act.m_endTime));
        m_tipText.text = act.m_tips;
        m_describeText.text = act.m_description;
        // An empty picture name leaves whatever sprite the image already shows.
        if (!string.IsNullOrEmpty(act.m_pic)) m_picImage.sprite = IconManager.Instance.GetSpriteByImgName(act.m_pic);
    }
}
