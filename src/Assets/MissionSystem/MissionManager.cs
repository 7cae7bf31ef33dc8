/*
 * Builds the daily and main-line mission lists shown by the UI from the rows MissionDataManager
 * loads, and refreshes each entry's progress and state on request. The constructor, run by the
 * static initializer, loads the rows and builds both lists, so they exist once Instance is read.
 * RefreshCurrentMission and IsAnyMissionCompleteNotGetByType recompute counts and claim flags and
 * re-sort. ReceiveAward grants rewards and records the claim, which later refreshes turn into
 * e_alreadyGet.
 */
using UnityEngine;

using System.Collections.Generic;

using CodeStage.AntiCheat.ObscuredTypes;


/// <summary>
/// 任务管理器
/// </summary>
public class MissionManager {
  private static MissionManager m_instance = new MissionManager();

  public MissionManager() {
    InitMission();
  }

  #region 单例

  public static MissionManager Instance {
    get { return m_instance; }
  }

  #endregion

  #region 公有方法

  /// <summary>
  /// 任务初始化
  /// </summary>
  public void InitMission() {
    // Must run first: both list builders read m_missionList, which is null before this call.
    MissionDataManager.Instance.InitMissionList();
    InitCurrentDailyMission();
    InitCurrentMainMission();
  }

  /// <summary>
  /// The daily list holds struct copies of every daily row, so refreshing it leaves m_missionList
  /// unchanged.
  /// </summary>
  private void InitCurrentDailyMission() {
    if (m_dailyMissionList == null) {
      m_dailyMissionList = new List<
          MissionDataManager.STR_MissionContent>();
      List<MissionDataManager.STR_MissionContent> list = MissionDataManager.
          Instance.m_missionList;
      for (int i = 0; i < list.Count; i++) {
        MissionDataManager.STR_MissionContent data = list[i];
        if (data.missionType == MissionDataManager.EN_MissionType.e_daily) {
          m_dailyMissionList.Add(data);
        }
      }
    }
  }

  /// <summary>
  /// Keeps the first main-line row of each run of equal type; for example, main types 1,1,2,2,3
  /// yield one entry each for 1, 2 and 3. Rows of other mission types between them do not reset
  /// currentType.
  /// </summary>
  private void InitCurrentMainMission() {
    if (m_mainMissionList == null) {
      m_mainMissionList = new List<
          MissionDataManager.STR_MissionContent>();
      List<MissionDataManager.STR_MissionContent> list = MissionDataManager.
          Instance.m_missionList;
      int currentType = -1;
      for (int i = 0; i < list.Count; i++) {
        MissionDataManager.STR_MissionContent data = list[i];
        if ((data.missionType == MissionDataManager.EN_MissionType.
            e_mainLine) && currentType != data.type) {
          m_mainMissionList.Add(data);
          currentType = data.type;
        }
      }
    }
  }

  /// <summary>
  /// 任务刷新
  /// </summary>
  public void RefreshCurrentMission(MissionDataManager.EN_MissionType type =
                                        MissionDataManager.
                                            EN_MissionType.e_null) {
    // e_null refreshes both lists.
    if (type == MissionDataManager.EN_MissionType.e_null
        || type == MissionDataManager.EN_MissionType.e_daily) {
      RefreshCurrentDailyMission();
    }
    if (type == MissionDataManager.EN_MissionType.e_null
        || type == MissionDataManager.EN_MissionType.e_mainLine) {
      RefreshCurrentMainMission();
    }
  }

  private void RefreshCurrentDailyMission() {
    for (int i = 0; i < m_dailyMissionList.Count; i++) {
      MissionDataManager.STR_MissionContent content = m_dailyMissionList[i];
      // The list indexer returns a copy, so the refreshed struct is written back; without that the
      // update is lost.
      RefreshSingleMissionData(ref content);
      m_dailyMissionList[i] = content;
    }
    // Sorting by CompareTo puts daily type-1 rows first, then claimable ones, then unfinished,
    // then claimed.
    m_dailyMissionList.Sort();
  }

  private void RefreshCurrentMainMission() {
    List<MissionDataManager.STR_MissionContent> list = MissionDataManager.
        Instance.m_missionList;
    // Rebuilds the list with at most one entry per main type, walking types upward from 1 in list
    // order; this relies on rows of each type sitting together in ascending type order.
    int currentType = 1;

    m_mainMissionList.Clear();
    for (int i = 0; i < list.Count; i++) {
      MissionDataManager.STR_MissionContent data = list[i];
      if (data.missionType == MissionDataManager.EN_MissionType.e_mainLine
          && currentType == data.type) {
        RefreshSingleMissionData(ref data);

        // 领过奖 则主线下移至下个界面且添加以后主线任务
        if (data.state != MissionDataManager.EN_missionState.e_alreadyGet) {
          m_mainMissionList.Add(data);
          // Advancing currentType skips the remaining rows of this type.
          currentType++;
        } else if (i == list.Count - 1 || list[i + 1].type != currentType) {
          m_mainMissionList.Add(data);
          currentType++;
        }
      }
    }
    m_mainMissionList.Sort();
  }

  private void RefreshSingleMissionData(
      ref MissionDataManager.STR_MissionContent content) {
    content.condition.conditionCurrentNum = MissionDataManager.Instance.
        GetMissionConditionNumById(content.condition.conditionId);
    // Example: max 5 and current 7 is complete; the saved claim flag then decides between
    // e_completeUnGet and e_alreadyGet.
    if (IsMissionComplete(content.condition)) {
      content.state = MissionDataManager.EN_missionState.e_completeUnGet;
      if (IsMissionAwardGet(content.id)) {
        content.state = MissionDataManager.EN_missionState.e_alreadyGet;
      }
    } else {
      content.state = MissionDataManager.EN_missionState.e_unComplete;
    }
  }

  private bool IsMissionComplete(MissionDataManager.STR_Condition condition) {
    bool result = false;
    result = condition.conditionMaxNum <= condition.conditionCurrentNum;
    return result;
  }

  private bool IsMissionAwardGet(int missionId) {
    bool result = false;
    result = SaveManager.Instance.getMissionAwardDataById(missionId);
    return result;
  }

  /// <summary>
  /// 某类型任务有完成未领取奖励
  /// </summary>
  /// <param name="type"></param>
  /// <returns></returns>
  public bool IsAnyMissionCompleteNotGetByType(
      MissionDataManager.EN_MissionType type = MissionDataManager.
          EN_MissionType.e_null) {
    bool result = false;
    if (type == MissionDataManager.EN_MissionType.e_null
        || type == MissionDataManager.EN_MissionType.e_daily) {
      // Refreshes first so the scan sees current counts; as a side effect this also re-sorts and
      // rebuilds the lists.
      RefreshCurrentDailyMission();
      for (int i = 0; i < m_dailyMissionList.Count; i++) {
        if (m_dailyMissionList[i].state == MissionDataManager.EN_missionState
            .e_completeUnGet) {
          result = true;
          break;
        }
      }
    }

    if (type == MissionDataManager.EN_MissionType.e_null
        || type == MissionDataManager.EN_MissionType.e_mainLine) {
      RefreshCurrentMainMission();
      for (int i = 0; i < m_mainMissionList.Count; i++) {
        if (m_mainMissionList[i].state == MissionDataManager.EN_missionState.
            e_completeUnGet) {
          result = true;
          break;
        }
      }
    }

    return result;
  }

  /// <summary>
  /// 点击任务领取奖励
  /// </summary>
  /// <param name="content"></param>
  public void ReceiveAward(MissionDataManager.STR_MissionContent content) {
    // 给予物品
    AddObjectManager.Instance.AddObjectByObjectInfoList(content.objList);

    // 记录领取奖励状态
    SaveManager.Instance.saveMissionAwardDataById(content.id, true);

    // List entries are not updated here; the state reads e_alreadyGet only after the next refresh.
    // Other listeners learn of the grant through this global event.
    vp_GlobalEvent.Send(EventName.PLAYERDATACHANGE);
  }

  /// <summary>
  /// 清除每日领取奖励记录
  /// </summary>
  public void ClearDailyAwardData() {
    // Resetting each daily claim flag lets completed daily missions show as claimable again on the
    // next refresh.
    for (int i = 0; i < m_dailyMissionList.Count; i++) {
      SaveManager.Instance.saveMissionAwardDataById(
          m_dailyMissionList[i].id, false);
    }
  }

  public void ClearDailyIstartData() {
    for (int i = 0; i < m_dailyMissionList.Count; i++) {
      // Sets the saved start flag to false for every daily mission id.
      SaveManager.Instance.saveMissionIsStartById(
          m_dailyMissionList[i].id, false);
    }
  }

  #endregion

  /// <summary>
  /// 每日任务列表
  /// </summary>
  public List<MissionDataManager.STR_MissionContent> m_dailyMissionList;

  /// <summary>
  /// 主线任务列表 只记  未领取的 和 下一个未完成的 其他都记录已领取(便于根据完成条件刷新, 每次记主线代数以获取)
  /// </summary>
  public List<MissionDataManager.STR_MissionContent> m_mainMissionList;
}
