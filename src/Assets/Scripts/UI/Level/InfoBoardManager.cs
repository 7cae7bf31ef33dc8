/*
 * Fills a level's info board. RefreshInfo first evaluates the unlock conditions, then fills the
 * title, the three mission targets and the two award values. Conditions 2 to 4 are read from the
 * level table by type: type 1 needs another level's saved status to be 2, type 2 needs a minimum
 * player level, and type 3 needs a minimum total star count. Each unmet condition shows the lock
 * panel and writes the next numbered text line. Awake caches the text components, so it must run
 * before RefreshInfo.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class InfoBoardManager : MonoBehaviour {

    Text m_infoText;
    Text m_targetTextOne;
    Text m_targetTextTwo;
    Text m_targetTextThree;
    Text m_expValue;
    Text m_coinValue;

    GameObject m_conditionLock;

    void Awake()
    {
        m_conditionLock = gameObject.transform.Find("levelLockPanel").gameObject;
        m_infoText = gameObject.transform.Find("Image/info_text").gameObject.GetComponent<Text>();
        m_targetTextOne = gameObject.transform.Find("unlockInfo/target/missionOne/missionTextOne").gameObject.GetComponent<Text>();
        m_targetTextTwo = gameObject.transform.Find("unlockInfo/target/missionTwo/missionTextTwo").gameObject.GetComponent<Text>();
        m_targetTextThree = gameObject.transform.Find("unlockInfo/target/missionThree/missionTextThree").gameObject.GetComponent<Text>();
        m_expValue = gameObject.transform.Find("unlockInfo/award/coinBoard/coinNumber").gameObject.GetComponent<Text>();
        m_coinValue = gameObject.transform.Find("unlockInfo/award/expBoard/expNumber").gameObject.GetComponent<Text>();
    }

    public void RefreshInfo(int levelNum)
    {
        JudgeConditionFinish(levelNum);
        RefreshTitleInfo(levelNum);
        RefreshTargetInfo(levelNum);
        RefreshAwardInfo(levelNum);
    }

    private void JudgeConditionFinish(int levelNum)
    {
        // Counts the unmet conditions and picks the line each one is written to. The loop runs
        // three times, so the count never exceeds the three condition_N text objects.
        int conditionNum = 0;
        // Hides the panel and clears all three lines first. A level whose conditions are all met
        // therefore shows no lock and no leftover text.
        HideConditionLock();
        for (int i = 2; i <= 4; i++)
        {
            // A type of -1 ends the scan: later conditions are not checked, and lines already
            // written stay.
            if (level.Instance().getIntById(levelNum.ToString(), "condition_" + i + "_type") == -1)
            {
                return;
            }
            else if (level.Instance().getIntById(levelNum.ToString(), "condition_" + i + "_type") == 1)
            {
                // For type 1, only a saved status of exactly 2 counts as met. Any other status
                // adds a line.
                if (SaveManager.Instance.loadLevelStatusForLevel(level.Instance().getIntById(levelNum.ToString(), "condition_" + i + "_param")) != 2)
                {
                    conditionNum = conditionNum + 1;
                    ShowConditionLock();
                    // Lines are packed in order of unmet conditions. For example, if condition 2
                    // is met and condition 3 is not, condition 3's text goes into condition_1.
                    transform.Find("levelLockPanel/condition_" + conditionNum).GetComponent<Text>().text = conditionNum + ".Mission Completed " + GlobalData.GetLevel(level.Instance().getIntById(levelNum.ToString(), "condition_" + i + "_param")) + " Unlock";
                }
            }
            else if (level.Instance().getIntById(levelNum.ToString(), "condition_" + i + "_type") == 2)
            {
                if (PlayerDataManager.GetInstance().GetPlayerLevel() < level.Instance().getIntById(levelNum.ToString(), "condition_" + i + "_param"))
                {
                    conditionNum = conditionNum + 1;
                    ShowConditionLock();
                    transform.Find("levelLockPanel/condition_" + conditionNum).GetComponent<Text>().text = conditionNum + ".Role Level Reached " + level.Instance().getIntById(levelNum.ToString(), "condition_" + i + "_param") + " LV";
                }
            }
            else if (level.Instance().getIntById(levelNum.ToString(), "condition_" + i + "_type") == 3)
            {
                if (SaveManager.Instance.GetAllStarCount() < level.Instance().getIntById(levelNum.ToString(), "condition_" + i + "_param"))
                {
                    conditionNum = conditionNum + 1;
                    ShowConditionLock();
                    transform.Find("levelLockPanel/condition_" + conditionNum).GetComponent<Text>().text = conditionNum + ".Get the total number of stars to reach " + level.Instance().getIntById(levelNum.ToString(), "condition_" + i + "_param");
                }
            }
        }
    }

    public void HideConditionLock()
    {
        m_conditionLock.SetActive(false);
        for (int i = 1; i <= 3; i++)
        {
            transform.Find("levelLockPanel/condition_" + i).GetComponent<Text>().text = string.Empty;
        }
    }

    private void ShowConditionLock()
    {
        m_conditionLock.SetActive(true);
    }

    private void RefreshTitleInfo(int levelNum)
    {
        // Broadcasts the chapter page that contains this level so that listeners can follow the
        // board.
        vp_GlobalEvent<int>.Send(EventName.CURCHAPTER, GlobalData.getLevelPageEx(levelNum));
        m_infoText.text = level.Instance().getById(levelNum.ToString(), "name");
    }

    private void RefreshTargetInfo(int levelNum)
    {
        m_targetTextOne.text = MissionInfo.GetMissionInfo(levelNum, 1);
        m_targetTextTwo.text = MissionInfo.GetMissionInfo(levelNum, 2);
        m_targetTextThree.text = MissionInfo.GetMissionInfo(levelNum, 3);
    }

    private void RefreshAwardInfo(int levelNum)
    {
        m_expValue.text = MissionInfo.GetMissonAward(levelNum, 1).ToString();
        m_coinValue.text = MissionInfo.GetMissonAward(levelNum, 2).ToString();
    }
}
