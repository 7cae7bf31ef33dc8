/*
 * Fills the player detail panel with combat power, hero attributes and play statistics each time
 * it is enabled, and switches between the attribute and statistics panels. Awake caches every Text
 * by path, and OnEnable calls UpdateUI. UpdateUI reads PlayerDataManager and SaveManager, then
 * shows the attribute panel.
 */
using UnityEngine;

using System.Collections.Generic;

using UnityEngine.UI;

using System;
using System.Text;

public class PlayerDetail : MonoBehaviour {
  private int curInfoId;

  private Transform m_properPanel;
  private Transform m_statisPanel;

  private Text m_fightInfoText;

  private Text m_hpGreenInfo;
  private Text m_defenseGreenInfo;
  private Text m_speedGreenInfo;
  private Text m_criGreenInfo;
  private Text m_weapenGreenInfo;
  private Text m_itemPowerGreenInfo;
  private Text m_itemCdGreenInfo;
  private Text m_killGreenInfo;
  private Text m_headShootGreenInfo;
  private Text m_levelStarGreenInfo;
  private Text m_passLevelGreenInfo;
  private Text m_maxLevelGreenInfo;
  private Text m_levelFailGreenInfo;
  private Text m_maxKillGreenInfo;

  /// <summary>
  /// Each path must exist under roleInfoBoard for the cached Text to be found.
  /// </summary>
  void Awake() {
    m_properPanel = this.transform.Find("roleInfoBoard/PanelPropertyInfo");
    m_statisPanel = this.transform.Find("roleInfoBoard/PanelStatisInfo");

    m_fightInfoText = this.transform.Find("roleInfoBoard/fightInfoText").GetComponent<Text>();

    m_hpGreenInfo = this.transform.Find("roleInfoBoard/PanelPropertyInfo/TextHp/hpInfoPanel/greenInfo").GetComponent<Text>();
    m_defenseGreenInfo = this.transform.Find("roleInfoBoard/PanelPropertyInfo/TextDef/defenseInfoPanel/greenInfo").GetComponent<Text>();
    m_speedGreenInfo = this.transform.Find("roleInfoBoard/PanelPropertyInfo/TextSpeed/moveInfoPanel/greenInfo").GetComponent<Text>();
    m_criGreenInfo = this.transform.Find("roleInfoBoard/PanelPropertyInfo/TextCri/criInfoPanel/greenInfo").GetComponent<Text>();
    m_weapenGreenInfo = this.transform.Find("roleInfoBoard/PanelPropertyInfo/TextWapenHurt/weapenhurtPanel/greenInfo").GetComponent<Text>();
    m_itemPowerGreenInfo = this.transform.Find("roleInfoBoard/PanelPropertyInfo/TextItemPower/itemPowerPanel/greenInfo").GetComponent<Text>();
    m_itemCdGreenInfo = this.transform.Find("roleInfoBoard/PanelPropertyInfo/TextItemCd/itemCdPanel/greenInfo").GetComponent<Text>();

    m_killGreenInfo = this.transform.Find("roleInfoBoard/PanelStatisInfo/TextKill/killInfoPanel/greenInfo").GetComponent<Text>();
    m_headShootGreenInfo = this.transform.Find("roleInfoBoard/PanelStatisInfo/TextHeadShoot/headShootInfoPanel/greenInfo").GetComponent<Text>();
    m_levelStarGreenInfo = this.transform.Find("roleInfoBoard/PanelStatisInfo/TextLevelStar/levelStarInfoPanel/greenInfo").GetComponent<Text>();
    m_passLevelGreenInfo = this.transform.Find("roleInfoBoard/PanelStatisInfo/TextPassLevel/passLeveltPanel/greenInfo").GetComponent<Text>();
    m_maxLevelGreenInfo = this.transform.Find("roleInfoBoard/PanelStatisInfo/TextMaxLevel/maxLevelPanel/greenInfo").GetComponent<Text>();
    m_levelFailGreenInfo = this.transform.Find("roleInfoBoard/PanelStatisInfo/TextLevelFail/levelFailPanel/greenInfo").GetComponent<Text>();
    m_maxKillGreenInfo = this.transform.Find("roleInfoBoard/PanelStatisInfo/TextMaxKill/maxKillPanel/greenInfo").GetComponent<Text>();
  }

  /// <summary>
  /// Refreshing on each enable shows the values as of opening, since this class does not update
  /// them on its own otherwise.
  /// </summary>
  void OnEnable() {
    UpdateUI();
  }

  public void UpdateUI() {
    PlayerDataManager playerData = PlayerDataManager.GetInstance();
    StringBuilder percentStr = new StringBuilder();

    // Combat power sums Weapon_all_combat of the three weapon slots whose wpn_ID is above 0, plus
    // hero_Equip_combat_add when a hero is set. Example: slots of 1200, empty and 800 with a hero
    // bonus of 300 give 2300.
    float curTotalCombat = 0;
    if ((int)PlayerDataManager.GetInstance().m_weaponData[0].wpn_ID > 0)
      curTotalCombat +=
          (float)PlayerDataManager.GetInstance().m_weaponData[0].Weapon_all_combat;
    if ((int)PlayerDataManager.GetInstance().m_weaponData[1].wpn_ID > 0)
      curTotalCombat +=
          (float)PlayerDataManager.GetInstance().m_weaponData[1].Weapon_all_combat;
    if ((int)PlayerDataManager.GetInstance().m_weaponData[2].wpn_ID > 0)
      curTotalCombat +=
          (float)PlayerDataManager.GetInstance().m_weaponData[2].Weapon_all_combat;

    if ((int)PlayerDataManager.GetInstance().m_playerData.hero_ID !=
        0)
      curTotalCombat +=
          (float)PlayerDataManager.GetInstance().m_playerData.hero_Equip_combat_add;

    m_fightInfoText.text = curTotalCombat.ToString();

    m_hpGreenInfo.text = playerData.m_playerData.hero_total_HP.ToString();
    m_defenseGreenInfo.text = playerData.m_playerData.hero_total_def.ToString();
    m_speedGreenInfo.text = playerData.m_playerData.hero_total_speed.ToString();
    // Crit, weapon damage and item power are multiplied by 100 and shown with a percent sign: 0.15
    // shows as 15%.
    percentStr.AppendFormat(
        ((float)(playerData.m_playerData.hero_total_crit) * 100).ToString());
    percentStr.Append("%");
    m_criGreenInfo.text = percentStr.ToString();
    // Clearing the builder before each reuse keeps values from running together.
    percentStr.Remove(0, percentStr.Length);

    percentStr.Append(((float)(playerData.m_playerData.hero_total_wpn) * 100)
                          .ToString());
    percentStr.Append("%");
    m_weapenGreenInfo.text = percentStr.ToString();
    percentStr.Remove(0, percentStr.Length);

    percentStr.Append(((float)(playerData.m_playerData.hero_total_item_power)
                      * 100).ToString());
    percentStr.Append("%");
    m_itemPowerGreenInfo.text = percentStr.ToString();
    // Item cooldown shows its absolute value with no percent sign: -0.2 shows as 0.2.
    float item = (float)(playerData.m_playerData.hero_total_item_cool);
    if (item < 0)
      item *= -1;

    percentStr.Remove(0, percentStr.Length);
    percentStr.Append(item.ToString());
    m_itemCdGreenInfo.text = percentStr.ToString();

    // Kill and headshot totals come from the player game data; stars, passes, fails and the combo
    // count come from SaveManager.
    m_killGreenInfo.text = playerData.P_gameData.m_KillNum.ToString();
    m_headShootGreenInfo.text = playerData.P_gameData.m_HeadShootNum.ToString();
    m_levelStarGreenInfo.text = SaveManager.Instance.GetAllStarCount()
                                    .ToString();
    m_passLevelGreenInfo.text = SaveManager.loadSuccessNum().ToString();
    int lastLevelId = 0;
    int[] save = SaveManager.Instance.loadLevelStatus();
    // Scans the first 40 level status entries from the highest down. lastLevelId is the highest
    // index with a nonzero status plus one, or 0 when all are zero. Example: entries 0 to 6 set
    // gives 7.
    for (int i = 39; i >= 0; i--) {
      if (save[i] != 0) {
        lastLevelId = i + 1;
        break;
      }
    }
    string lastLevel =
        level.Instance().getById(lastLevelId.ToString(), "name");
    // Keeps the level name up to its first space, so the name looked up must contain one.
    int basePos = lastLevel.IndexOf(' ');
    lastLevel = lastLevel.Remove(basePos);
    m_maxLevelGreenInfo.text = lastLevel;
    m_levelFailGreenInfo.text = SaveManager.loadFailNum().ToString();
    m_maxKillGreenInfo.text = SaveManager.loadCommboNum().ToString();

    // Each update returns the view to the attribute panel.
    ShowCurInfo(0);
  }

  /// <summary>
  /// Id 0 shows attributes and 1 shows statistics; any other id is stored but leaves both panels as
  /// they are.
  /// </summary>
  public void ShowCurInfo(int id) {
    curInfoId = id;
    switch (curInfoId) {
    case 0:
      m_properPanel.gameObject.SetActive(true);
      m_statisPanel.gameObject.SetActive(false);
      break;

    case 1:
      m_statisPanel.gameObject.SetActive(true);
      m_properPanel.gameObject.SetActive(false);
      break;
    }
  }
}
