/*
 * Counts down the story level's time limit once per second and reports failure when it reaches
 * 0:00. Start reads the limit in seconds and splits it into minutes and seconds. LateUpdate ticks
 * whenever a full second has passed since the last tick. When GAME_END arrives, the elapsed
 * seconds are passed to GameStatistics. In infinite mode the parent is deactivated, so no
 * countdown runs.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// 关卡倒计时
/// </summary>
public class PlayTimeCount : MonoBehaviour {
    ObscuredInt maxTime;
    ObscuredInt minute;
    ObscuredInt second;

    Text timeText;
    Text resultText;
	ObscuredFloat m_time;

    private void Awake()
    {
        vp_GlobalEvent.Register(EventName.GAME_END,sendCostTime);
    }

    private void OnDestroy()
    {
        vp_GlobalEvent.Unregister(EventName.GAME_END,sendCostTime);
    }

    // Use this for initialization
    void Start () {
		m_time = Time.time;
        timeText = gameObject.GetComponent<Text>();

        if(GlobalData.CurModeType == EN_MODETYPE.E_Infinite)
        {
            transform.parent.gameObject.SetActive(false);
        }
        else
        {
            // The table row is the level number minus 1, so level 1 reads row 0.
            maxTime = level.Instance().getInt((int)GlobalData.levelNum - 1, "time");
            // For example, a 125-second limit splits into 2 minutes and 5 seconds, shown as "2 :
            // 05".
            minute = maxTime / 60;
            second = maxTime % 60;
            showTime();
        }
    }
	
	// Update is called once per frame
	void LateUpdate () {
		if(Time.time < m_time + 1.0f) {
			return;
		}
		// m_time advances by exactly one second instead of jumping to Time.time, so after a long
		// stall later frames tick one second each until the clock catches up.
		m_time += 1.0f;
		timeCount();
    }
    
    private void timeCount()
    {
        // At zero seconds, one minute is borrowed: 2:00 becomes 1:59.
        if (second == 0)
        {
            second = 59;
            minute--;
        }
        else
        {
            second--;
        }
        showTime();
    }

    private void showTime()
    {
        if (second < 10)
        {
            timeText.text = minute.ToString() + " : 0" + second.ToString();
        }
        else
        {
            timeText.text = minute.ToString() + " : " + second.ToString();
        }
        if (minute == 0 && second == 0)
        {
            vp_GlobalEvent.Send(EventName.GAMEFAIL_NODEAD);
        }
    }

    public void sendCostTime()
    {
        GameStatistics.setCostTime(GetCostTime());
    }

    public int GetCostTime()
    {
        // With a 125-second limit and 1:40 remaining, this returns 125 - 100 = 25.
        return maxTime - ((minute * 60) + second);
    }
}
