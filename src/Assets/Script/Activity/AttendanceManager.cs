/*
 * At start, checks whether today differs from the last check-in date stored by AttendanceMonth. If
 * it does and a network is reachable, it requests activity data over HTTP and opens the attendance
 * window along with the daily energy and Monday rank resets. In every other case, and when the
 * request fails, activity data comes from UDActMgr.ReadLocal. GlobalData.m_isAttenderShow keeps
 * the window from opening again once it has been shown.
 */
using UnityEngine;
using System.Text;
using System;
using SimpleJSON;
using BestHTTP;

public class AttendanceManager : MonoBehaviour {

    GameObject m_attendanceSystem;
    void Start () {
        createAttendance();
    }

    public void RequestHttp()
    {
        HTTPRequest request = HttpUtility.Instance.GetHttp();
        request.MethodType = HTTPMethods.Post;
        // The reply is handled asynchronously in OnRequestFinish.
        request.Callback = OnRequestFinish;
        request.AddField("appid", "1");
        request.AddField("os", FunctionSwitch.PLATFORM);
        request.AddField("gameversion", FunctionSwitch.VERSION);
        request.AddField("chan_merchant", FunctionSwitch.CHANNEL);
        request.Send();

    }

    void OnRequestFinish(HTTPRequest originalRequest, HTTPResponse response)
    {
        if (response != null && response.IsSuccess)
        {
            JSONNode jsonData = null;
            try
            {
                // The body is zlib-compressed JSON. It is passed to UDActMgr, and the four
                // activity calls run in this order. An exception anywhere in the chain stops the
                // remaining calls and leads to no ReadLocal.
                jsonData = JSONNode.Parse(Ionic.Zlib.ZlibStream.UncompressString(response.Data));
                UDActMgr.Instance.RequestAct(jsonData);
                UDActMgr.Instance.OpenAct();
                UDActMgr.Instance.InitTaskState();
                UDActMgr.Instance.RefreshTaskState();
            }
            catch (Exception e)
            {
                
            }
        }
        else
        {
            // A null response or a non-success status falls back to the locally stored activity
            // data.
            UDActMgr.Instance.ReadLocal();
        }
    }

    
    void createAttendance() {

        // Reachability reflects only the connection type, not whether the server answers; server
        // failures are handled in OnRequestFinish.
        if (isFirstLoginToday()&& Application.internetReachability != NetworkReachability.NotReachable)
        {
            RequestHttp(); 
            // A locked interface or a showing VIP popup skips the window and the resets. The
            // request has already been sent, and m_isAttenderShow stays false, so the next Start
            // on the same day takes this branch again.
            if (LevelLockManager.Instance().GetInterfaceIsLock(11))
            {
                return;
            }
            if (PopUiManager.GetInstance().IsShowVIP())
            {
                return;
            }
            
            OpenAttendance();
            EnergyMgr.Instance.ResetBuyCount();
            EnergyMgr.Instance.ResetEnergyTask();

            if(TodayIsMonday())
            {
                RankManager.Instance.Reset();
            }
        }
        else
        {
            UDActMgr.Instance.ReadLocal();
        }
    }

    bool TodayIsMonday()
    {
        StringBuilder builder = new StringBuilder();
        // DayOfWeek.ToString() returns the English enum name, so this comparison does not depend
        // on culture.
        builder.Append(DateTime.Now.DayOfWeek.ToString());
        if (builder.ToString().Equals("Monday"))
        {
            return true;
        }
        return false;
    }
    void OpenAttendance() {
        // Reuses the window this component created earlier; otherwise it instantiates the window
        // from Resources.
        if (!m_attendanceSystem) {
            m_attendanceSystem = Instantiate(Resources.Load("items/attendace/attendanceSystem"), Vector3.zero, Quaternion.identity) as GameObject;
            m_attendanceSystem.name = "attendanceSystem";
        } else {
            m_attendanceSystem.SetActive(true);
        }
        GlobalData.m_isAttenderShow = true;
    }

    /// <summary>
    /// Returns true and stores today's date when the stored "OnlineDay" is missing or falls on a
    /// different date; otherwise it returns false.
    /// </summary>
    bool LocalCheckNewDay() {
        DateTime lastTime = new DateTime();
        string onlineDay = PlayerPrefs.GetString("OnlineDay");
        if (string.IsNullOrEmpty(onlineDay)) {
            PlayerPrefs.SetString("OnlineDay", DateTime.Now.ToString("yyyy-MM-dd"));
            return true;
        } else {
            lastTime = Convert.ToDateTime(onlineDay);
            if (DateTime.Now.Date != lastTime.Date) {
                PlayerPrefs.SetString("OnlineDay", DateTime.Now.ToString("yyyy-MM-dd"));
                return true;
            } else
                return false;
        }
    }
    /// <summary>
    /// Missing keys read as 0, so the very first launch always counts as a new day.
    /// </summary>
    bool isFirstLoginToday() {
        if(GlobalData.m_isAttenderShow)
        {
            return false;
        } 
        if (GetAttendanceYear() != GetLastAttendanceYear()) {
            return true;
        }
        if (GetAttendanceMonth() != GetLastAttendanceMonth()) {
            return true;
        }
        if (GetAttendanceDay() != GetLastAttendanceDay()) {
            return true;
        }
        return false;
    }

    int GetAttendanceYear() {
        return DateTime.Now.Year;
    }
    int GetAttendanceMonth() {
        return DateTime.Now.Month; 
    }
    int GetAttendanceDay() {
        return DateTime.Now.Day; 
    }
    int GetLastAttendanceYear() {
        return PlayerPrefs.GetInt("lastYear");
    }
    int GetLastAttendanceMonth() {
        return PlayerPrefs.GetInt("lastMonth"); 
    }
    int GetLastAttendanceDay() {
        return PlayerPrefs.GetInt("lastDay"); 
    }
}
