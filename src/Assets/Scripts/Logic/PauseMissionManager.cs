/*
 * Fills the pause panel's title and its three objective slots. In story mode, Awake caches the UI
 * references and reads the three objective types and parameters, plus the level name, from the
 * level table, using the current level number as the row key. In infinite mode, Awake hides the
 * three slots instead. OnEnable runs each time the panel is shown. It writes the infinite-mode
 * stage title, or in story mode re-checks each objective through MissionInfo and swaps in the
 * success or fail sprite and the objective text. Unity calls Awake before the first OnEnable, so
 * the cached data is ready before showMission first runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class PauseMissionManager : MonoBehaviour
{
    /// <summary>
    /// Sprites assigned in the inspector for met and unmet objectives.
    /// </summary>
    [SerializeField]
    private Sprite m_sucessImage;
    [SerializeField]
    private Sprite m_failImage;

    private Image m_awardOne;
    private Image m_awardTwo;
    private Image m_awardThree;

    private Text m_awardTextOne;
    private Text m_awardTextTwo;
    private Text m_awardTextThree;

    /// <summary>
    /// The type and parameter pairs are read once in Awake, so a level or mode change after that is
    /// not picked up.
    /// </summary>
    private int m_awardOneType;
    private int m_awardTwoType;
    private int m_awardThreeType;
    private float m_awardOneValue;
    private float m_awardTwoValue;
    private float m_awardThreeValue;
    private Text m_title;

    private void Awake()
    {
        // The title text sits on the parent object, not under this transform.
        m_title = transform.parent.Find("title").GetComponent<Text>();
        if (GlobalData.CurModeType == EN_MODETYPE.E_Infinite)
        {
            transform.Find("award_1").gameObject.SetActive(false);
            transform.Find("award_2").gameObject.SetActive(false);
            transform.Find("award_3").gameObject.SetActive(false);
        }
        else if (GlobalData.CurModeType == EN_MODETYPE.E_Story)
        {
            m_awardOne = transform.Find("award_1").GetComponent<Image>();
            m_awardTwo = transform.Find("award_2").GetComponent<Image>();
            m_awardThree = transform.Find("award_3").GetComponent<Image>();

            m_awardTextOne = m_awardOne.transform.Find("awardText").GetComponent<Text>();
            m_awardTextTwo = m_awardTwo.transform.Find("awardText").GetComponent<Text>();
            m_awardTextThree = m_awardThree.transform.Find("awardText").GetComponent<Text>();


            // The row id is the level number as a string, and the columns are obj_1_type through
            // obj_3_type, with matching obj_N_param columns below.
            m_awardOneType = level.Instance().getIntById(GlobalData.levelNum.ToString(), "obj_1_type");
            m_awardTwoType = level.Instance().getIntById(GlobalData.levelNum.ToString(), "obj_2_type");
            m_awardThreeType = level.Instance().getIntById(GlobalData.levelNum.ToString(), "obj_3_type");

            m_awardOneValue = level.Instance().getFloatById(GlobalData.levelNum.ToString(), "obj_1_param");
            m_awardTwoValue = level.Instance().getFloatById(GlobalData.levelNum.ToString(), "obj_2_param");
            m_awardThreeValue = level.Instance().getFloatById(GlobalData.levelNum.ToString(), "obj_3_param");

            m_title.text = level.Instance().getById(GlobalData.levelNum.ToString(), "name");
        }
    }

    private void OnEnable()
    {
        if (GlobalData.CurModeType == EN_MODETYPE.E_Infinite)
        {
            // The stage is shown 1-based, so an InfiniteLevelCount of 0 displays stage 1.
            m_title.text = string.Format("无 限 模 式 - 第 {0} 阶段", GlobalData.InfiniteLevelCount + 1);
        }
        else if (GlobalData.CurModeType == EN_MODETYPE.E_Story)
        {
            showMission();
        }

    }


    private void showMission()
    {
        // Each slot is checked on its own, so any mix of success and fail sprites can appear.
        if (MissionInfo.isFinishMission(m_awardOneType, m_awardOneValue))
        {
            m_awardOne.sprite = m_sucessImage;
        }
        else
        {
            m_awardOne.sprite = m_failImage;
        }

        if (MissionInfo.isFinishMission(m_awardTwoType, m_awardTwoValue))
        {
            m_awardTwo.sprite = m_sucessImage;
        }
        else
        {
            m_awardTwo.sprite = m_failImage;
        }

        if (MissionInfo.isFinishMission(m_awardThreeType, m_awardThreeValue))
        {
            m_awardThree.sprite = m_sucessImage;
        }
        else
        {
            m_awardThree.sprite = m_failImage;
        }

        // Objective indices 1 to 3 match slots award_1 to award_3.
        m_awardTextOne.text = MissionInfo.GetMissionInfo((int)GlobalData.levelNum, 1);
        m_awardTextTwo.text = MissionInfo.GetMissionInfo((int)GlobalData.levelNum, 2);
        m_awardTextThree.text = MissionInfo.GetMissionInfo((int)GlobalData.levelNum, 3);
    }
}
