/*
 * Loads every mission row of the mission CSV table into one list of value-type records, and maps
 * each completion condition to a live counter read from the save data and other managers.
 * InitMissionList fills m_missionList once. It builds each record through GetMissionCsvDataById
 * with state e_null and a current count of zero. MissionManager later copies records from that
 * list, fills conditionCurrentNum through GetMissionConditionNumById and sets the state. The
 * records then sort by CompareTo, so the UI lists them in priority order.
 */
using UnityEngine;

using System.Collections.Generic;

using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// 任务单例管理器
/// </summary>
public class MissionDataManager {
  /// <summary>
  /// Created by the static initializer, so the single instance exists before Instance is first
  /// read; its list stays null until InitMissionList runs.
  /// </summary>
  private static MissionDataManager m_instance = new MissionDataManager();

  /// <summary>
  /// 任务结构体
  /// </summary>
  public struct STR_MissionContent : System.IComparable<STR_MissionContent> {
    /// <summary>
    /// 任务类型
    /// </summary>
    public EN_MissionType missionType;

    /// <summary>
    /// 任务id
    /// </summary>
    public int id;
    

    /// <summary>
    /// 任务大类型 一般01每日任务
    /// </summary>
    public int type;

    /// <summary>
    /// 任务名称
    /// </summary>
    public string name;

    /// <summary>
    /// 任务详述
    /// </summary>
    public string describe;

    /// <summary>
    /// 任务条件
    /// </summary>
    public STR_Condition condition;

    /// <summary>
    /// 任务奖励列表
    /// </summary>
    public List<GameDefine.ObjectInfo> objList;

    /// <summary>
    /// 任务条件状态
    /// </summary>
    public EN_missionState state;

    /// <summary>
    /// Orders by state value, but a daily mission of main type 1 is given rank -1 so it comes
    /// first. Example: e_completeUnGet (1) sorts before e_unComplete (2), which sorts before
    /// e_alreadyGet (3); when both ranks are equal the result is 1.
    /// </summary>
    public int CompareTo(STR_MissionContent other) {
      int result = 0;
      int me = (int)state;
      int you = (int)other.state;

      // 每日链接跳到 所以-1优先级最高
      if (other.missionType == EN_MissionType.e_daily && other.type == 1)
        you = -1;
      if (missionType == EN_MissionType.e_daily && type == 1)
        me = -1;

      if (me >= you)
        result = 1;
      else
        result = -1;

      return result;
    }
  }

  /// <summary>
  /// 任务类型
  /// </summary>
  public enum EN_MissionType {
    e_null = 0,          // 无
    e_daily,             // 每日任务
    e_mainLine,          // 主线
    e_max,               // 最大值
    /// <summary>
    /// Members after e_max keep the implicit numbering, so e_attMonthDay is 4 and e_attMonthAll is
    /// 5; the CSV mission_type column is cast straight to these values.
    /// </summary>
    e_attMonthDay,       // 签到
    e_attMonthAll,       // 累计
  }

  /// <summary>
  /// 任务达成条件类型
  /// </summary>
  public enum EN_conditionType {
    e_null = 0,                // 无
    e_notCanAdd = 1,           // 达成条件不可叠加
    e_canAdd,                  // 达成条件可叠加
    e_max,                     // 最大值
  }
  
  
  /// <summary>
  /// The CSV mission_complete column is cast to this enum: main-line ids run from 0 to 8, and daily
  /// ids start again at 100, so e_buyVip is 101 and e_dailyAddEnergy3 is 111.
  /// </summary>
  public enum EN_missionConditionId {
    // 主线任务
    e_mainNull = 0,             // 无
    e_weaponNum,                // 武器数量
    e_weaponUp,                 // 武器强化
    e_equieUp,                  // 装备强化
    e_roleLevel,                // 角色等级
    e_fightSuccess,             // 挑战成功
    e_headShoot,                // 爆头数
    e_generalMaxLevel,           // 普通
    e_difficultMaxLevel,         // 难
    e_mainMax,                  // 最大值
    
    // 每日任务
    e_dailyNull = 100,          // 无
    e_buyVip,                   // 购买vip
    e_dailyFightLevel,                // 冒险模式通关, 该关发射子弹数 < 150 并且 爆头数 >= 15 并且 通关时间 < 3分钟
    e_dailyUseBuff,                  // 使用buff, 现已包含补给品使用次数
    e_dailyHeadShoot,                 // 爆头数
    e_dailyKill,             // 击杀数
    e_dailyWeaponUp,            // 背包武器强化
    e_dailyEquipUp,             // 剑玦强化
    e_dailyUseItem,             // 使用补给品
    e_dailyAddEnergy1,          // 上午累计领取体力
    e_dailyAddEnergy2,         // 中午累计领取体力
    e_dailyAddEnergy3,       // 下午累计领取体力
    e_dailyMax,                 // 最大值
  }

  /// <summary>
  /// 任务达成条件结构体
  /// </summary>
  public struct STR_Condition {
    public EN_missionConditionId conditionId;         // 达成任务条件
    public EN_conditionType conditionType;            // 达成任务条件类型
    /// <summary>
    /// A mission counts as complete once conditionCurrentNum reaches this value, as
    /// MissionManager.IsMissionComplete tests.
    /// </summary>
    public int conditionMaxNum;                       // 达成任务条件最大值
    public int conditionCurrentNum;                   // 达成任务条件当前值
  }

  /// <summary>
  /// 任务达成状态
  /// </summary>
  public enum EN_missionState {
    /// <summary>
    /// MissionModel shows state panel (value - 1), so e_completeUnGet, e_unComplete and
    /// e_alreadyGet map to panels 1, 2 and 3, and e_null shows none; CompareTo also sorts by these
    /// values.
    /// </summary>
    e_null = 0,               // 无
    e_completeUnGet,          // 完成任务未领取
    e_unComplete,             // 未完成任务
    e_alreadyGet,             // 领取任务
    e_max,                    // 最大值
  }
  
  /// <summary>
  /// Holds every CSV row in row-id order, index i being row i + 1; null until InitMissionList runs.
  /// </summary>
  public List<STR_MissionContent> m_missionList;

  #region 单例

  public static MissionDataManager Instance {
    get { return m_instance; }
  }

  #endregion

  // ============== 公有方法 =============

  /// <summary>
  /// 初始化任务数据列表
  /// </summary>
  public void InitMissionList() {
    // The null check makes loading happen only once, so later calls keep the list already built.
    if (m_missionList == null) {
      m_missionList = new List<STR_MissionContent>();
      // Row ids are 1-based, so a table of num() rows is read as ids 1 through num().
      for (int i = 0; i < mission.Instance().num(); i++) {
        STR_MissionContent data = GetMissionCsvDataById(i + 1);
        m_missionList.Add(data);
      }
    }
  }

  /// <summary>
  /// 获取任务csv配置数据
  /// </summary>
  /// <returns></returns>
  private STR_MissionContent GetMissionCsvDataById(int csvId) {
    // Every column is looked up by the row id as a string; state starts at e_null and the current
    // count at zero until MissionManager refreshes them.
    STR_MissionContent data = new STR_MissionContent();
    data.missionType = (EN_MissionType)(mission.Instance().getIntById(
        csvId.ToString(), "mission_type"));
    data.id = mission.Instance().getIntById(csvId.ToString(), "mission_ID");
    data.type = mission.Instance().getIntById(csvId.ToString(),
        "mission_main_type");
    data.name = mission.Instance().getById(csvId.ToString(), "mission_name");
    data.describe = mission.Instance().getById(csvId.ToString(),
        "mission_describe");
    data.state = EN_missionState.e_null;
    data.condition = new STR_Condition();
    data.condition.conditionId = (EN_missionConditionId)(mission.Instance().
        getIntById(csvId.ToString(), "mission_complete"));
    data.condition.conditionType = (EN_conditionType)(mission.Instance().
        getIntById(csvId.ToString(), "mission_complete_type"));
    data.condition.conditionMaxNum = mission.Instance().getIntById(
        csvId.ToString(), "mission_complete_number");
    data.condition.conditionCurrentNum = 0;

    data.objList = new List<GameDefine.ObjectInfo>();
    // Always builds exactly three reward slots from the columns suffixed 1 to 3; MissionModel
    // reads all three and hides a slot whose count is -1.
    for (int i = 0; i < 3; i++) {
      GameDefine.ObjectInfo info = new GameDefine.ObjectInfo();
      info.objectType = (GameDefine.EN_ObjectType)(mission.Instance().
          getIntById(csvId.ToString(), "mission_reward_type" + (i + 1)));
      info.objectId = mission.Instance().getIntById(csvId.ToString(),
          "mission_reward_ID" + (i + 1));
      info.objectNum = mission.Instance().getIntById(csvId.ToString(),
          "mission_reward_number" + (i + 1));

      data.objList.Add(info);
    }

    return data;
  }

  /// <summary>
  /// 根据任务达成条件id获取当前条件达成值
  /// </summary>
  /// <param name="conditionId"></param>
  /// <returns></returns>
  public int GetMissionConditionNumById(EN_missionConditionId conditionId) {
    // Returns the live progress for a condition id; ids with no case, such as e_mainNull,
    // e_dailyNull and the max markers, give 0.
    int currentCount = 0;
    switch (conditionId) {
    case EN_missionConditionId.e_buyVip:
        // VIP is a yes-or-no condition, 1 when present and 0 otherwise, so a maximum of 1
        // completes it.
        currentCount = SaveManager.loadVIPPresent() ? 1 : 0;
        break;

    case EN_missionConditionId.e_dailyFightLevel:
      currentCount = SaveManager.Instance.loadDailyDataByType(
          GameDefine.DailyDataType.e_fightLevel);
      break;

    case EN_missionConditionId.e_dailyUseBuff:
      currentCount = SaveManager.Instance.loadDailyDataByType(
          GameDefine.DailyDataType.e_useBuff);
      break;

    case EN_missionConditionId.e_dailyHeadShoot:
      currentCount = SaveManager.Instance.loadDailyDataByType(
          GameDefine.DailyDataType.e_headShoot);
      break;

    case EN_missionConditionId.e_dailyKill:
      currentCount = SaveManager.Instance.loadDailyDataByType(
          GameDefine.DailyDataType.e_killNum);
      break;

    case EN_missionConditionId.e_dailyWeaponUp:
      currentCount = SaveManager.Instance.loadDailyDataByType(
          GameDefine.DailyDataType.e_weaponUp);
      break;

    case EN_missionConditionId.e_dailyEquipUp:
      currentCount = SaveManager.Instance.loadDailyDataByType(
          GameDefine.DailyDataType.e_equipUp);
      break;

    case EN_missionConditionId.e_dailyUseItem:
      currentCount = SaveManager.Instance.loadDailyDataByType(
          GameDefine.DailyDataType.e_useItem);
      break;

    case EN_missionConditionId.e_dailyAddEnergy1:
      // The three energy conditions read EnergyMgr per time slot instead of the daily save
      // counters.
      currentCount = EnergyMgr.Instance.GetTimeOver(EN_TASKENERGY.Renew_time_one);
      break;

    case EN_missionConditionId.e_dailyAddEnergy2:
      currentCount = EnergyMgr.Instance.GetTimeOver(EN_TASKENERGY.Renew_time_two);
      break;

    case EN_missionConditionId.e_dailyAddEnergy3:
      currentCount = EnergyMgr.Instance.GetTimeOver(EN_TASKENERGY.Renew_time_thr);
      break;

    case EN_missionConditionId.e_weaponNum:
      currentCount = WeaponDataManager.instance.getWeaponHaveNum();
      break;

    case EN_missionConditionId.e_weaponUp:
      currentCount = SaveManager.Instance.loadWeaponUpNum();
      break;

    case EN_missionConditionId.e_equieUp:
      currentCount = SaveManager.Instance.loadEquipUpNum();
      break;

    case EN_missionConditionId.e_roleLevel:
      currentCount = (int)(PlayerDataManager.GetInstance()
                               .P_playerData.m_level);
      break;

    case EN_missionConditionId.e_fightSuccess:
      currentCount = (int)(SaveManager.loadSuccessNum());
      break;

    case EN_missionConditionId.e_headShoot:
      currentCount = (int)(PlayerDataManager.GetInstance()
                               .P_gameData.m_HeadShootNum);
      break;

    case EN_missionConditionId.e_generalMaxLevel:
      // Integer division of (max level - 1) by 5: a max level of 11 gives 2, and levels 1 to 5
      // give 0.
      currentCount = (SaveManager.Instance.getGeneralMaxLevel() - 1) / 5;
      break;

    case EN_missionConditionId.e_difficultMaxLevel:
      // Same arithmetic applied to the difficult-mode maximum.
      currentCount = (SaveManager.Instance.getDifficultMaxLevel() - 1) / 5;
      break;

    default:
      break;
    }

    return currentCount;
  }
}
