/*
 * Measures frames per second while FunctionSwitch.m_isDebug is on. Update counts frames and
 * recomputes the rate once per interval, and FixedUpdate copies the latest rate into the Text
 * component on the same object.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowFPS : MonoBehaviour 
{
    //刷新间隔
    public float f_UpdateInterval = 0.5f;
    //上一次刷新的时间
    private float f_LastInterval;
    //区间内帧的次数
    private int i_Frames;
    //每秒帧数
    private float f_Fps;

    private Text text;

	// Use this for initialization
	void Start () {
        f_LastInterval = Time.realtimeSinceStartup;
        i_Frames = 0;
        text = GetComponent<Text>();
	}

    void FixedUpdate()
    {
        if(FunctionSwitch.m_isDebug)
        {
            text.text = f_Fps.ToString();
        }
    }
	
	// Update is called once per frame
	void Update () {

        if(FunctionSwitch.m_isDebug)
        {
            i_Frames++;
            if (Time.realtimeSinceStartup > f_LastInterval + f_UpdateInterval)
            {
                // The rate is frames divided by real elapsed time, so 30 frames in 0.5 s gives 60.
                // The counter and the start time then reset for the next interval.
                f_Fps = i_Frames / (Time.realtimeSinceStartup - f_LastInterval);
                i_Frames = 0;
                f_LastInterval = Time.realtimeSinceStartup;
            }
        }
	}
}
