/*
 * One leaderboard row. UpdateUI fills the rank, trophy icon, name and weekly score from a
 * RankData, and highlights the row when it holds the player's own entry. It then reads the award
 * state and reward ID from RankManager.RankAwards at uiRank-1 to choose which buttons show. Both
 * the query and claim buttons open the parent's award popup with values stored by the last
 * UpdateUI. Listeners are added in OnEnable and all removed in OnDisable.
 */
using UnityEngine;
using UnityEngine.UI;
public class RankItem : MonoBehaviour
{
    #region 全局变量
    private Transform m_trans;
    //玩家标识背景
    private GameObject m_playerBg;

    //排名
    private Text m_rankText;
    //排名奖杯
    private Image m_rankIcon;
    //昵称
    private Text m_nameText;
    //得分
    private Text m_scoreText;
    //查看按钮
    private Button m_queryButton;
    //领取按钮
    private Button m_completeButton;

    private GameObject m_gettedText;
    //不在榜单图：灰色奖杯
    private GameObject m_noRankImage;
    //UI排名
    private int m_uiRank;
    //ID
    private int m_awardID;
    //数据
    private RankData m_data;
    //吐过自己时，父类
    public RankUI m_parentUI;
    private EN_AWARDSTATE m_state;
    public Sprite[] m_rankIcons;
    #endregion

    #region Unity回调函数
    void Awake()
    {
        m_trans = transform;
        m_rankText = m_trans.Find("rankText").GetComponent<Text>();
        m_nameText = m_trans.Find("nameText").GetComponent<Text>();
        m_scoreText = m_trans.Find("scoreText").GetComponent<Text>();
        m_queryButton = m_trans.Find("queryButton").GetComponent<Button>();
        m_completeButton = m_trans.Find("completeButton").GetComponent<Button>();
        m_rankIcon = m_trans.Find("rankIcon").GetComponent<Image>();
        m_gettedText = m_trans.Find("gettedText").gameObject;
        m_noRankImage = m_trans.Find("noImage").gameObject;
        m_playerBg = m_trans.Find("PlayerBg").gameObject;
    }

    void OnEnable()
    {
        m_queryButton.onClick.AddListener(ShowPopAward);
        m_completeButton.onClick.AddListener(ShowPopAward);
    }

    void ShowPopAward()
    {
        AudioMusicManager.PlayEffectByID("UI_button");
        // Without a parent the click sound still plays but no popup opens.
        if (m_parentUI != null)
            m_parentUI.ShowPopAward(m_awardID, m_state, m_data, m_uiRank, m_rankText.text);
    }

    void OnDisable()
    {
        m_queryButton.onClick.RemoveAllListeners();
        m_completeButton.onClick.RemoveAllListeners();
    }
    #endregion
    public void UpdateUI(RankData data, int uiRank)
    {
        m_data = data;
        // Reference comparison: only the exact PlayerRankData object gets the player styling.
        if (data == RankManager.Instance.PlayerRankData)
        {

            //显示玩家标记底框
            m_playerBg.SetActive(true);
            m_rankText.text = data.m_rank.ToString();
            //不在100名内玩家排名为：100+计算本周得分
            if (data.m_rank <= RankManager.Instance.EnemyRankDatas.Length)
            {
                m_rankText.text = uiRank.ToString();
            }
            else
            {
                uiRank = RankManager.Instance.GetCsvID(data.m_weekScore);
            }
        }
        else
        {
            m_playerBg.SetActive(false);
            m_rankText.text = uiRank.ToString();
        }

        // Ranks 1–3 show a trophy from m_rankIcons[0..2] instead of text, so at least three
        // sprites are needed and uiRank must be at least 1.
        m_rankText.gameObject.SetActive(uiRank > 3);
        m_rankIcon.gameObject.SetActive(uiRank <= 3);
        if (uiRank <= 3)
        {
            m_rankIcon.sprite = m_rankIcons[uiRank - 1];
        }
        m_uiRank = uiRank;
        m_nameText.text = data.m_nikeName;
        m_scoreText.text = data.m_weekScore.ToString();


        // uiRank must lie between 1 and RankAwards.Length.
        m_state = (EN_AWARDSTATE)RankManager.Instance.RankAwards[uiRank - 1].m_state;
        m_awardID = RankManager.Instance.RankAwards[uiRank - 1].m_rewardID;
        //如果上榜
        if (m_state != EN_AWARDSTATE.e_Null)
        {
            m_noRankImage.SetActive(false);
            //更新按钮状态
            m_queryButton.gameObject.SetActive(m_state == EN_AWARDSTATE.e_UnComplete);
            m_completeButton.gameObject.SetActive(m_state == EN_AWARDSTATE.e_Complete);
            m_gettedText.SetActive(m_state == EN_AWARDSTATE.e_GetAward);
        }
        else
        {
            m_noRankImage.SetActive(true);
            m_queryButton.gameObject.SetActive(false);
            m_completeButton.gameObject.SetActive(false);
            m_gettedText.SetActive(false);
        }
    }
}
