/*
 * One row of the score-stage reward list. UpdateUI stores the stage index and awards, writes the
 * required score from RankManager.PowerStages, and clones a hidden template AwardItem into the
 * grid once per award. It then shows the claim button, uncompleted text or completed text
 * according to the stage state. Clicking the claim button plays a sound, asks the parent RankUI to
 * show the awards and passes the stage point to RankManager. The listener is added in OnEnable and
 * cleared in OnDisable.
 */
using UnityEngine;
using UnityEngine.UI;
public class PowerStageItem : MonoBehaviour
{
    private Transform m_trans;
    private Text m_describeText;
    private HorizontalLayoutGroup m_grid;
    //奖励对象
    private AwardItem m_item;
    //按钮
    private Button m_getAwardButton;
    //文本
    private GameObject m_uncompleteText;
    private GameObject m_completeText;
    private int m_index;
    //奖励信息
    private GameDefine.ObjectInfo[] m_awards;
    public RankUI m_parentUI;

    void Awake()
    {
        m_trans = transform;
        m_describeText = m_trans.Find("Describe").GetComponent<Text>();
        m_grid = m_trans.Find("grid").GetComponent<HorizontalLayoutGroup>();
        m_item = m_trans.Find("grid/awardItem").GetComponent<AwardItem>();
        // The template stays hidden and is only used as the source for clones.
        m_item.gameObject.SetActive(false);
        m_getAwardButton = m_trans.Find("getAwardButton").GetComponent<Button>();
        m_uncompleteText = m_trans.Find("uncompleteText").gameObject;
        m_completeText = m_trans.Find("completeText").gameObject;
    }

    void OnEnable()
    {
        m_getAwardButton.onClick.AddListener(OnGetAward);
    }

    void OnGetAward()
    {
        AudioMusicManager.PlayEffectByID("UI_button");
        m_parentUI.ShowPowerAward(m_awards);
        // m_parentUI must be assigned before the button can be clicked, and m_index must be a
        // valid PowerStages index.
        RankManager.Instance.GetPowerStage(RankManager.Instance.PowerStages[m_index].m_point);
    }

    void OnDisable()
    {
        m_getAwardButton.onClick.RemoveAllListeners();
    }

    public void UpdateUI(GameDefine.ObjectInfo[] awards, int index)
    {
        //基本数据
        m_index = index;
        m_awards = awards;
        GameObject tmpgo = null;
        //刷新奖励
        m_describeText.text = string.Format("挑 战 得 分 {0}", RankManager.Instance.PowerStages[m_index].m_point);
        // Clones are only added here, never removed, so each call appends awards.Length more items
        // to the grid.
        for(int i = 0; i < awards.Length ; i++)
        {
            tmpgo = GameObject.Instantiate(m_item.gameObject);
            tmpgo.SetActive(true);
            tmpgo.transform.SetParent(m_grid.transform);
            // SetParent keeps the world transform, so local position, rotation and scale are reset
            // to fit the layout group.
            tmpgo.transform.localPosition = Vector3.zero;
            tmpgo.transform.localEulerAngles = Vector3.zero;
            tmpgo.transform.localScale = Vector3.one;
            AwardItem item = tmpgo.GetComponent<AwardItem>();
            item.UpdateUI(awards[i]);
        }

        //刷新完成状态
        UpdateState((EN_AWARDSTATE)RankManager.Instance.PowerStages[m_index].m_state);

    }

    public void UpdateState(EN_AWARDSTATE state)
    {
        // e_Complete, e_UnComplete and e_GetAward each show exactly one of the three objects; any
        // other state hides all three.
        m_getAwardButton.gameObject.SetActive(state == EN_AWARDSTATE.e_Complete);
        m_uncompleteText.SetActive(state == EN_AWARDSTATE.e_UnComplete);
        m_completeText.SetActive(state == EN_AWARDSTATE.e_GetAward);
    }

}
