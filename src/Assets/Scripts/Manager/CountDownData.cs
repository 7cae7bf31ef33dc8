/*
 * Countdown state moved forward by Update: the remaining time drops by each delta until it reaches
 * zero, and m_timePercent holds remaining over maximum; for example, 9.5 of 10 seconds gives 0.95.
 */
using UnityEngine;

public class CountDownData
{
    public float m_curTime;   //当前剩余时间
    public float m_minTime;    //最小时间
    public float m_maxTime;    //最大时间
    public float m_timePercent;
    public bool  m_timeOver;
    public bool m_timeStop;

    public CountDownData()
    {
    }

    public CountDownData(float maxTime)
    {
        m_maxTime = maxTime;
		m_curTime = m_maxTime;
		m_minTime = 0f;
		m_timePercent = m_curTime / m_maxTime;
		m_timeOver = false;
        m_timeStop = false;
	}
	
	public void Update(float deltaTime)
    {
		// A stopped or finished countdown ignores any further time.
		if (m_timeStop) {
			return;	
		}
		if (m_timeOver) {
			return;	
		}
		m_curTime -= deltaTime;
		m_timePercent = m_curTime / m_maxTime;
		if (m_curTime <= m_minTime) {
			m_timeOver = true;	
		}
	}
}
