/*
 * Manages the player's stamina. EnergyData reads the caps, recovery interval and purchase prices
 * from tables, and the EnergyMgr singleton spends, adds, buys and regenerates stamina, saving it
 * to PlayerPrefs. Init must run first. It builds the data, loads saved state unless this is the
 * first run, saves, creates the EnergySystem object whose Update calls Breath, and listens for
 * network-time results so stamina earned while away can be credited. Separately, m_timeOverArray
 * tracks three daily time windows, where 1 marks the window that is open now and 2 marks a window
 * that the checks leave alone.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;
using ObscuredTypes = CodeStage.AntiCheat.ObscuredTypes;

public class EnergyData
{
    public ObscuredTypes.ObscuredInt m_curEnergy;// 拥有的体力
    public ObscuredTypes.ObscuredInt m_saveLimit;// 最大体力
    public ObscuredTypes.ObscuredInt m_recoverLimit;// 最大恢复体力值
	public ObscuredTypes.ObscuredInt m_recoverLimitBase;
	public ObscuredTypes.ObscuredFloat m_recoverTime;// 体力恢复时间
    public int m_buyCount;// 体力购买次数

    public ObscuredTypes.ObscuredInt m_needDiamond;// 体力购买需要钻石数
    public ObscuredTypes.ObscuredInt m_addEnergy;// 体力购买需要花钻石增加的体力数

	/// <summary>
	/// A new EnergyData starts full at the base recovery limit, priced for the first purchase.
	/// </summary>
	public EnergyData()
    {
        Init();
        m_curEnergy = m_recoverLimit;
        m_buyCount =1;
        SetBuyEnergyInfo(m_buyCount);
    }
    private void Init()
    {
        m_saveLimit = physical_strength_renew.Instance().getInt(0, "store_max");
        m_recoverLimit = physical_strength_renew.Instance().getInt(0, "renew_max");
        m_recoverTime = physical_strength_renew.Instance().getFloat(0, "renew_time");
		m_recoverLimitBase = m_recoverLimit;
	}

    /// <summary>
    /// 设置体力购买信息
    /// </summary>
    public void SetBuyEnergyInfo(int count)
    {
        // Purchases past the tenth use the prices in row "10". For example, the 12th purchase
        // looks up row "10".
        if (count > 10)
        {
            count = 10;
        }
        m_needDiamond = physical_strength.Instance().getIntById(count.ToString(), "cost_diamond");
        m_addEnergy = physical_strength.Instance().getIntById(count.ToString(), "buy_strength");
    }
}

public class EnergyMgr
{
    private static EnergyMgr m_instance = null;
    public int[] m_timeOverArray = null;

    public EnergyMgr() { }

    public static EnergyMgr Instance
    {
        get
        {
            if(m_instance == null)
            {
                m_instance = new EnergyMgr();
            }
            return m_instance;
        }
    }
    public EnergyData m_myData = null;

    private float m_beginTime = 0;

    private GameObject m_energySystem = null;
    private System.DateTime m_lastConnetTime;
    private int m_first = 0;

	private GameObject m_onlyObj = null;
	public void Init()
    {
        m_myData = new EnergyData();
		// This must follow construction because it reads m_recoverLimitBase. The current stamina
		// was filled to the base value before this bonus was applied.
		UpdateEnergyLimitUp((int)(float)PlayerDataManager.GetInstance().m_playerData.hero_Energy_max);


		m_beginTime = m_myData.m_recoverTime;
        m_lastConnetTime = new DateTime();
        // The array holds one slot per enum window, and its size is the enum's last member.
        m_timeOverArray = new int[(int)EN_TASKENERGY.EN_TASKENERGY_MAXNUM];

        // IsFirst writes its flag, so it returns true only until that PlayerPrefs key exists.
        if (!IsFirst())
        {
            Load();
            // LoadEnergyTask replaces the array with the saved one, so its length follows the
            // saved data.
            LoadEnergyTask();
        }
        // Saving right away writes the defaults on a first run.
        Save();
        SaveEnergyTask();
        Create();
        vp_GlobalEvent<bool>.Register(EventName.RETURNENERGYTIME, OnRequestTime);
    }

	public void UpdateEnergyLimitUp(ObscuredTypes.ObscuredInt _value)
	{
		if(m_myData != null)
		{
			// The bonus is added to the base rather than to the current limit, so calls do not
			// stack. For example, base 100 with bonus 20 gives 120 each time.
			m_myData.m_recoverLimit = m_myData.m_recoverLimitBase + _value;
		}
		else
		{
			LogSystem.Logger.LogError("m_myData is null");
		}
	}

    public void OnStart()
    {
        TimerUtil.InSchedule(0,OnCheckTime,60.0f);
    }

    //检查时间限制活动
    void OnCheckTime()
    {
        //中午 12点到14点
        if (DateTime.Now >= DateTime.Parse("12:00") && DateTime.Now <= DateTime.Parse("14:00"))
        {
            // DateTime.Parse of a bare time gives that time today, so this window runs from 12:00
            // to 14:00 inclusive. Unless the window is at 2, any other 1 is cleared and this slot
            // set to 1. For example, [0,1,0] at 13:00 becomes [1,0,0].
            if (m_timeOverArray[(int)EN_TASKENERGY.Renew_time_one] != 2)
            {
                for (int i = 0; i < m_timeOverArray.Length; i++)
                {
                    if (m_timeOverArray[i] == 1)
                        m_timeOverArray[i] = 0;
                }
                m_timeOverArray[(int)EN_TASKENERGY.Renew_time_one] = 1;
            }
        }//下午 18点到20点
        else if (DateTime.Now >= DateTime.Parse("18:00") && DateTime.Now <= DateTime.Parse("20:00"))
        {
            if (m_timeOverArray[(int)EN_TASKENERGY.Renew_time_two] != 2)
            {
                for (int i = 0; i < m_timeOverArray.Length; i++)
                {
                    if (m_timeOverArray[i] == 1)
                        m_timeOverArray[i] = 0;
                }
                m_timeOverArray[(int)EN_TASKENERGY.Renew_time_two] = 1;
            }
        }//晚上 21点到23点
        else if (DateTime.Now >= DateTime.Parse("21:00") && DateTime.Now <= DateTime.Parse("23:00"))
        {
            if (m_timeOverArray[(int)EN_TASKENERGY.Renew_time_thr] != 2)
            {
                for (int i = 0; i < m_timeOverArray.Length; i++)
                {
                    if (m_timeOverArray[i] == 1)
                        m_timeOverArray[i] = 0;
                }
                m_timeOverArray[(int)EN_TASKENERGY.Renew_time_thr] = 1;
            }
        }
        else//不满足条件
        {
            // Outside every window, any 1 goes back to 0, and slots at 2 keep their value.
            for (int i = 0; i < m_timeOverArray.Length; i++)
            {
                if (m_timeOverArray[i] == 1)
                    m_timeOverArray[i] = 0;
            }
        }
    }

    /// <summary>
    /// 获得当前体力
    /// </summary>
    public int getCurrentEnergy()
    {
        return m_myData.m_curEnergy;
    }

    /// <summary>
    /// 获取体力任务进行时间状态根据枚举来判断
    /// </summary>
    public int GetTimeOver(EN_TASKENERGY index)
    {
        // The windows are refreshed before reading, so the result matches the current clock.
        OnCheckTime();
        return m_timeOverArray[(int)index];
    }

    //加载体力任务数据
    public void LoadEnergyTask()
    {
        m_timeOverArray = SaveUtilty.GetIntArray("Energy_TaskCondition");
    }
    //保存体力任务数据
    public void SaveEnergyTask()
    {
        SaveUtilty.SetIntArray("Energy_TaskCondition", m_timeOverArray);
    }
    public void ResetEnergyTask()
    {
        for (int i = 0; i < m_timeOverArray.Length; i++)
        {
            m_timeOverArray[i] = 0;
        }
        SaveEnergyTask();
    }

    public void ShowBuyBoard(string title)
    {
        // Only one board can be open at a time. Unity's null check treats a destroyed board as
        // null, so a new board can open once the old one is gone.
        if (m_onlyObj != null)
        {
            return;
        }
        var tempObj = Resources.Load("common/BuyEnergyBoard");
        m_onlyObj = UnityEngine.Object.Instantiate(tempObj) as GameObject;

        var script = m_onlyObj.GetComponentInChildren<UIBuyEnergy>();
        // The purchase count starts at 1, so subtracting 1 gives the purchases already made. The
        // recovery time is converted from seconds to minutes, for example 300 becomes 5.
        script.SetInfo(title, m_myData.m_addEnergy, m_myData.m_needDiamond, m_myData.m_buyCount - 1, (int)(m_myData.m_recoverTime / 60));
    }

    private void OnRequestTime(bool state)
    {
        if (state == true)  //成功联网拿到时间
        {
            // A default DateTime means no earlier time was recorded, so the first success only
            // stamps the current time.
            if (m_lastConnetTime.ToString("yyyy-MM-dd HH:mm:ss") == (new DateTime()).ToString("yyyy-MM-dd HH:mm:ss"))
            {
                m_lastConnetTime = System.DateTime.Now;
            }
            else
            {
                // Full recovery intervals since the last stamp are counted. For example, 1000
                // seconds with a 300-second interval gives 3.
                int _addCount = (int)((System.DateTime.Now.Subtract(m_lastConnetTime)).TotalSeconds / m_myData.m_recoverTime);

                // This must run before m_lastConnetTime is overwritten, because AddRecoverEnergy
                // uses the old value to trim the timer.
                AddRecoverEnergy(_addCount);
                m_lastConnetTime = System.DateTime.Now;
            }
            Save();
        }
        //提醒刷新体力UI
        vp_GlobalEvent.Send(EventName.PLAYERDATACHANGE);
		vp_GlobalEvent.Send(EventName.ENERGYRECOVERTIME);
    }

	//是否是第一次运行游戏
	public bool IsFirst()
    {
        // GetInt returns 0 when the key is missing, which is what marks a first run.
        m_first = PlayerPrefs.GetInt("EnergyData_first");
        if (m_first == 0)
        {
            m_first = 1;
            PlayerPrefs.SetInt("EnergyData_first", m_first);
            return true;
        }
        else
        {
            return false;
        }
    }
    public void Create()
    {
        m_energySystem = new GameObject("EnergySystem");
        m_energySystem.AddComponent<EnergySystem>();
    }
    public void Load()
    {
        // The string parsed here was written by Save in the yyyy-MM-dd HH:mm:ss format.
        m_lastConnetTime = Convert.ToDateTime(PlayerPrefs.GetString("EnergyData_lastConnetTime"));
        m_myData.m_curEnergy = PlayerPrefs.GetInt("EnergyData_m_curEnergy");
        m_myData.m_buyCount = PlayerPrefs.GetInt("EnergyData_m_buyCount");
        m_myData.SetBuyEnergyInfo(m_myData.m_buyCount);
        m_beginTime = PlayerPrefs.GetFloat("EnergyData_m_beginTime");
    }
    public void Save()
    {
        PlayerPrefs.SetString("EnergyData_lastConnetTime", m_lastConnetTime.ToString("yyyy-MM-dd HH:mm:ss"));
        PlayerPrefs.SetInt("EnergyData_m_curEnergy", m_myData.m_curEnergy);
        PlayerPrefs.SetInt("EnergyData_m_buyCount", m_myData.m_buyCount);
        PlayerPrefs.SetFloat("EnergyData_m_beginTime", m_beginTime);
    }

    public void ResetBuyCount()
    {
        if (m_myData != null)
        {
            m_myData.m_buyCount = 1;
            Save();
        }
    }

    /// <summary>
    /// 增加体力
    /// </summary>
    /// <param name="newEnergy">增加数量</param>
    public void AddEnergy(int newEnergy)
    {
        // Stamina is capped at m_saveLimit. For example, 95 plus 10 with a limit of 100 gives 100.
        if ((m_myData.m_curEnergy + newEnergy) <= m_myData.m_saveLimit)
        {
            m_myData.m_curEnergy += newEnergy;
        }
        else
        {
            m_myData.m_curEnergy = m_myData.m_saveLimit;
        }

        Save();
    }

    public void AddRecoverEnergy(int addCount)
    {
        // Regeneration only fills up to m_recoverLimit and does nothing when stamina is already at
        // or above it. For example, 8 plus 3 with a limit of 10 gives 10 and resets the timer.
        if (m_myData.m_curEnergy < m_myData.m_recoverLimit)
        {
            if ((m_myData.m_curEnergy + addCount) >= m_myData.m_recoverLimit)
            {
                m_myData.m_curEnergy = m_myData.m_recoverLimit;
                m_beginTime = m_myData.m_recoverTime;
            }
            else
            {
                m_myData.m_curEnergy += addCount;
                // The partial interval left over is taken off the running timer. For example, 1000
                // seconds elapsed with a 300-second interval subtracts 100.
                m_beginTime = m_beginTime - (float)((System.DateTime.Now - m_lastConnetTime).TotalSeconds) % m_myData.m_recoverTime;
            }
        }
    }
   
    /// <summary>
    /// 购买体力
    /// </summary>
    public bool BuyEnergy()
    {
        // The purchase only goes ahead when DiamondsChange reports success for the negative
        // amount.
        if (PlayerDataManager.GetInstance().DiamondsChange(-m_myData.m_needDiamond))
        {
            // The count is raised before repricing, so the next purchase uses the next table row.
            m_myData.m_buyCount++;
            AddEnergy(m_myData.m_addEnergy);
            m_myData.SetBuyEnergyInfo(m_myData.m_buyCount);
            return true;
        }
        return false;
    }

    /// <summary>
    /// 消耗体力
    /// </summary>
    /// <param name="useEnergy"></param>
    public bool UseEnergy(int useEnergy)
    {
        // Spending never goes partial: if stamina would drop below zero, nothing is taken.
        if ((m_myData.m_curEnergy - useEnergy) >= 0)
        {
            m_myData.m_curEnergy -= useEnergy;
            Save();
            UDActMgr.Instance.StatisticsData(EN_CDTYPE.Act_Strength, useEnergy);
            return true;
        }
        else
        {
            return false;
        }
    }
    /// <summary>
    /// 体力恢复
    /// </summary>
    public void Breath()
    {
        if (m_myData == null)
        {
            return;
        }
        // The countdown pauses while stamina is at or above the recovery limit.
        if (m_myData.m_curEnergy >= m_myData.m_recoverLimit)
        {
            return;
        }
        m_beginTime -= Time.deltaTime;

        if (m_beginTime <= 0)
        {
            // Each full interval adds one point. The timer restarts from the full interval, and
            // AddEnergy still caps at m_saveLimit.
            m_beginTime = m_myData.m_recoverTime;
            AddEnergy(1);
            vp_GlobalEvent.Send(EventName.PLAYERDATACHANGE);
        }
    }

    public int GetMinute()
    {
        var min = (int)(m_beginTime / 60);
        return min;
    }
    public int GetSecond()
    {
        // For example, 125 seconds left gives 2 minutes from GetMinute and 5 seconds here.
        var sec = (int)(m_beginTime % 60);
        return sec;
    }
    public bool IsRecoverOver()
    {
        return m_myData.m_curEnergy >= m_myData.m_recoverLimit;
    }
    public float GetPercent()
    {
        // This is the fraction of the interval still left: 1 right after a reset, falling toward
        // 0.
        return m_beginTime / m_myData.m_recoverTime;
    }
}

/// <summary>
/// Each member indexes one slot of m_timeOverArray, and EN_TASKENERGY_MAXNUM gives the slot count.
/// </summary>
public enum EN_TASKENERGY
{
    Renew_time_one = 0,//  中午
    Renew_time_two,    //  晚上
    Renew_time_thr,
    EN_TASKENERGY_MAXNUM//最大限制
}
