/*
 * Drives one mission row of the list UI. Awake caches the description text and three award and
 * three state child objects, and RefreshSingleMission fills them from a mission record.
 * ClickGetAward sends that record up the hierarchy to claim its reward.
 */
using UnityEngine;

using System.Collections.Generic;

using UnityEngine.UI;

public class MissionModel : MonoBehaviour {
  private Text m_describe;
  private List<GameObject> m_awards;
  private List<GameObject> m_states;

  // 单个条目的任务信息
  private MissionDataManager.STR_MissionContent m_content;

  /// <summary>
  /// Expects children Describe, AwardPanel/Award1 to Award3 and StatePanel/State1 to State3 under
  /// this object.
  /// </summary>
  void Awake() {
    m_describe = transform.Find("Describe").GetComponent<Text>();
    m_awards = new List<GameObject>();
    for (int i = 0; i < 3; i++) {
      Transform tran = transform.Find("AwardPanel/Award" + (i + 1));
      m_awards.Add(tran.gameObject);
    }
    m_states = new List<GameObject>();
    for (int i = 0; i < 3; i++) {
      Transform tran = transform.Find("StatePanel/State" + (i + 1));
      m_states.Add(tran.gameObject);
    }
  }

  void Start() {}

  void Update() {}

  /// <summary>
  /// 刷新单个任务数据
  /// </summary>
  public void RefreshSingleMission(MissionDataManager.STR_MissionContent
                                       content) {
    m_content = content;
    m_describe.text = content.describe;
    List<GameDefine.ObjectInfo> list = content.objList;
    for (int i = 0; i < 3; i++) {
      // A reward count of -1 marks an unused slot, which is hidden.
      if (list[i].objectNum == -1) {
        m_awards[i].SetActive(false);
      } else {
        Image icon = m_awards[i].transform.Find("Icon").GetComponent<Image>();

        icon.sprite = IconManager.Instance.GetSpriteOfItemByItemId(
            list[i].objectId);

        Text num = m_awards[i].transform.Find("Num").GetComponent<Text>();
        num.text = string.Format("x{0}", list[i].objectNum);

        Image board = m_awards[i].transform.Find("board").GetComponent<Image>();
        board.sprite = IconManager.Instance.GetSpriteOfBoardByTypeAndId(list[i]
            .objectType, list[i].objectId);

        m_awards[i].SetActive(true);
      }
    }
    for (int i = 0; i < 3; i++) {
      // The state panel index is state - 1: e_completeUnGet shows panel 1, e_unComplete panel 2,
      // e_alreadyGet panel 3, and e_null none.
      if (i == (int)content.state - 1) {
        m_states[i].SetActive(true);
      } else {
        m_states[i].SetActive(false);
      }
    }
    switch (content.state) {
    case MissionDataManager.EN_missionState.e_unComplete:
      GameObject cur = m_states[(int)content.state - 1];
      // Only unfinished missions show progress: a stackable condition shows current/max, such as
      // 3/10, in State_1, while other conditions show State_2 instead.
      if (content.condition.conditionType == MissionDataManager
              .EN_conditionType.e_canAdd) {
        Text state1 = cur.transform.Find("State_1").GetComponent<Text>();
        string temp = string.Format("{0}/{1}",
                                     content.condition.conditionCurrentNum,
                                     content.condition.conditionMaxNum);
        state1.text = temp;
        state1.gameObject.SetActive(true);
        cur.transform.Find("State_2").gameObject.SetActive(false);
      } else {
        cur.transform.Find("State_1").gameObject.SetActive(false);
        cur.transform.Find("State_2").gameObject.SetActive(true);
      }
      break;
    }
  }

  /// <summary>
  /// 点击领取奖励
  /// </summary>
  public void ClickGetAward() {
    // The receiver sits four levels up the hierarchy, and DontRequireReceiver keeps the send from
    // failing when none is registered. The record sent is the one stored by the last
    // RefreshSingleMission.
    vp_TargetEvent<MissionDataManager.STR_MissionContent>.Send(
        transform.parent.parent.parent.parent, EventName.MISSIONRECEIVEAWARD,
        m_content, vp_TargetEventOptions.DontRequireReceiver);
    AudioMusicManager.PlayEffectByID("UI_button");
  }
}
