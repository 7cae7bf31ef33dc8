/*
 * Receives string callbacks for payment results, music mute state and network config, and passes
 * each on to the game. A pay result arrives as status|code, becomes code|1 on success or code|2 on
 * failure, and is split into five fields for SdkManager. Music callbacks set the static isMusic
 * flag and turn music and effects off or on through global events. Network results are parsed as
 * JSON and handed to PushManager.
 */
using UnityEngine;

public class BuyCallBackManager : MonoBehaviour
{
    /// <summary>
    /// This flag is true while the music callback has muted sound.
    /// </summary>
    public static bool isMusic = false;

	// Use this for initialization
	void Start ()
    {
        
     }
	
	// Update is called once per frame
	void Update ()
    {
        
	}

    private void BuyCallBack(string result)     //result = paycode+“|”+requestid
    {
        LogSystem.Logger.Log("result = " + result);
        // The split must give at least five fields, or the indexing below throws. For example,
        // "a|b|c|d|1" is passed as a, b, c, d, 1.
        string[] Data = result.Split('|');

        SdkManager.GetInstance().BuyCallBack(Data[0], Data[1], Data[2], Data[3], Data[4]);
    }

    public void PayResultSucceed(string paycode)
    {
        LogSystem.Logger.Log("PayResult Succeed");
        // The last field marks the outcome: 1 for success, and 2 for failure as appended in
        // PayResultFail.
        BuyCallBack(paycode + "|1");
    }

    public void PayResultFail(string paycode)             //paycode = result
    {
        LogSystem.Logger.Log("PayResult Fail");
        BuyCallBack(paycode + "|2");
    }

    public void SdkPayResult(string result)
    {
        LogSystem.Logger.Log("zennebex sdk result = " + result);
        string[] Data = result.Split('|');
        // Both "fail" and "cancel" count as failure, and any other status is ignored.
        if (Data[0].Equals("fail") || Data[0].Equals("cancel"))
        {
            PayResultFail(Data[1]);
        }
        else if (Data[0].Equals("succeed"))
        {
            PayResultSucceed(Data[1]);
        }


    }

    /// <summary>
    /// 游戏退出SDK设置背景音乐的回调
    /// </summary>
    /// <param name="result">1表示音乐静音，2表示恢复音乐</param>
    public void MusicCallBack(string result)     
    {
        LogSystem.Logger.Log("MusicCallBack result = " + result);
        // Only the exact string "1" mutes, and any other value restores music and effects.
        if ("1" == result)
        {
            isMusic = true;
            vp_GlobalEvent<bool>.Send(EventName.MUSIC, false);
            vp_GlobalEvent<bool>.Send(EventName.EFFECT, false);
        }
        else
        {
            isMusic = false;
            vp_GlobalEvent<bool>.Send(EventName.MUSIC, true);
            vp_GlobalEvent<bool>.Send(EventName.EFFECT, true);
        }
    }

    /// <summary>
    /// app picker 返回
    /// </summary>
    public void OnResumeCallBack()
    {
        
    }

    /// <summary>
    /// app picker 最小化
    /// </summary>
    public void OnPauseCallBack()
    {
        
    }

    public void NetWorkCallBack(string result)
    {
        // The result string is parsed as JSON, and the root node is handed to
        // PushManager.GetConfig.
        var n = SimpleJSON.JSONNode.Parse(result);
        PushManager.Instance.GetConfig(n);
    }
}
