/*
 * Schedules delayed and repeating callbacks on one hidden persistent GameObject, which the first
 * scheduling call creates. Each entry stores an absolute due time, Time.time plus the delay, and
 * an interval, where 0 means it fires once. Update fires every due entry each frame, and the
 * cancel methods remove entries but do nothing before any timer exists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

//定时器：延时调用、定时重复调用，在帧循环里计时
public class TimerUtil : MonoBehaviour
{
    public delegate void Callback();
    public delegate void ArgCallback(object arg);

    private class Timer
    {
        public float m_time;
        public float m_interval;
        public Delegate m_func;
        public object m_arg;
    }

    private static TimerUtil m_instance;
    private List<Timer> m_timers = new List<Timer>();

    private static TimerUtil Instance
    {
        get
        {
            if (m_instance == null)
            {
                GameObject go = new GameObject("TimerUtil");
                DontDestroyOnLoad(go);
                m_instance = go.AddComponent<TimerUtil>();
            }
            return m_instance;
        }
    }

    private static void Add(float delay, Delegate func, object arg, float interval)
    {
        Instance.m_timers.Add(new Timer { m_time = Time.time + delay, m_interval = interval, m_func = func, m_arg = arg });
    }

    public static void In(float delay, Callback func)
    {
        Add(delay, func, null, 0);
    }

    public static void In(float delay, ArgCallback func, object arg)
    {
        Add(delay, func, arg, 0);
    }

    //重复调用，interval 为间隔
    public static void InSchedule(float delay, Callback func, float interval)
    {
        Add(delay, func, null, interval);
    }

    //按方法名取消
    public static void CancelAll(string methodName)
    {
        if (m_instance != null)
        {
            // Matches by method name alone, so it cancels that method on every object, along with
            // any other method that shares the name.
            m_instance.m_timers.RemoveAll(t => t.m_func.Method.Name == methodName);
        }
    }

    //取消这个对象的这个方法
    public static void Cancel(Callback func)
    {
        if (m_instance != null)
        {
            m_instance.m_timers.RemoveAll(t => t.m_func.Equals(func));
        }
    }

    public static void DestroyAll()
    {
        if (m_instance != null)
        {
            m_instance.m_timers.Clear();
        }
    }

    void Update()
    {
        // Walks a copy so callbacks may add or cancel timers; the Contains check skips entries
        // cancelled earlier in this same pass, and new entries wait for the next frame.
        foreach (Timer t in m_timers.ToArray())
        {
            if (t.m_time > Time.time || !m_timers.Contains(t))
            {
                continue;
            }
            if (t.m_interval > 0)
            {
                // Rescheduled from this frame's time, not the old due time: an entry due at 12.0
                // that runs at 12.03 with interval 0.5 is next due at 12.53.
                t.m_time = Time.time + t.m_interval;
            }
            else
            {
                m_timers.Remove(t);
            }
            if (t.m_func is ArgCallback)
            {
                ((ArgCallback)t.m_func)(t.m_arg);
            }
            else
            {
                ((Callback)t.m_func)();
            }
        }
    }
}
