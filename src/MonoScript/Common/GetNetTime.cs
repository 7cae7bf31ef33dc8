/*
 * Serves network time requests raised through global events while enabled, fetching m_url with WWW
 * in coroutines and optionally covering the screen with a loading board. The main energy path
 * parses the response as seconds, stores the time in NetTimeManager and replies with
 * CAN_GET_ENERGY, handing the caller's object back unchanged. The other energy path stamps the
 * local clock and replies with RETURNENERGYTIME.
 */
using UnityEngine;
using System.Collections;
using System;

public class GetNetTime : MonoBehaviour {

    private bool m_isRequesting = false;
    private bool m_isShowLoading = false;
    private string m_url = string.Empty;
    private GameObject loading;

    public GetNetTime() {
    }

    void OnEnable() {
        vp_GlobalEvent<bool>.Register(EventName.GETNETTIME, GetNewTime);
        vp_GlobalEvent<bool>.Register(EventName.ENERGYNETTIME, GetEnergyTime);
		vp_GlobalEvent<bool,object>.Register(EventName.GET_ENERGY_TIME, OnRequestNetTime);
    }

    void OnDisable() {
        vp_GlobalEvent<bool>.Unregister(EventName.GETNETTIME, GetNewTime);
        vp_GlobalEvent<bool>.Unregister(EventName.ENERGYNETTIME, GetEnergyTime);
		vp_GlobalEvent<bool,object>.Unregister(EventName.GET_ENERGY_TIME, OnRequestNetTime);
    }

    /// <summary>
    /// The loading choice is kept only while no request runs, so a request in flight keeps its own
    /// setting.
    /// </summary>
    void GetNewTime(bool isShowLoading = true)    {
        if (!m_isRequesting)        {
            m_isShowLoading = isShowLoading;
        }
    }

    void GetEnergyTime(bool arg1 = false)
    {
        m_isShowLoading = arg1;
        StartCoroutine(IGetTimeData());
    }

    IEnumerator IGetData()
    {
        m_isRequesting = true;
        // closeLoading is armed as an eight-second timeout; it and the normal end both clear
        // m_isRequesting and remove the board, and failure or timeout sends GETNETTIMERESULT
        // false.
        TimerUtil.In(8f, closeLoading);
        if (m_isShowLoading) {
            loading = Instantiate(Resources.Load("common/LoadingBoard")) as GameObject;
        }
        WWW www = new WWW(m_url);
        yield return www;

        if (!string.IsNullOrEmpty(www.error)) {
            vp_GlobalEvent<bool>.Send(EventName.GETNETTIMERESULT, false);
        } else
        {
            string ns_t = www.text;
            if (ns_t.CompareTo(string.Empty) != 0 && m_isRequesting)
            {

            }
            else
            {
                vp_GlobalEvent<bool>.Send(EventName.GETNETTIMERESULT, false);
            }
        }
        TimerUtil.CancelAll("closeLoading");
        m_isRequesting = false;
        if (m_isShowLoading) {
            DestroyImmediate(loading);
        }
    }

    public void closeLoading()   {
        vp_GlobalEvent<bool>.Send(EventName.GETNETTIMERESULT, false);
        m_isRequesting = false;
        if (m_isShowLoading) {
            DestroyImmediate(loading);
        }
    }

    IEnumerator IGetTimeData()
    {
        WWW www = new WWW(m_url);
        yield return www;
        // The response is not read: success is reported with the device clock whether or not the
        // download failed.
        NetTimeManager.Instance.m_netTime = System.DateTime.Now;
        vp_GlobalEvent<bool>.Send(EventName.RETURNENERGYTIME, true);
    }

    void OnRequestNetTime(bool arg1, object obj)        {
        StartCoroutine(IGetEnergyTimeData(arg1, obj));
    }

    IEnumerator IGetEnergyTimeData(bool showLoading, object obj) {
        if (showLoading) {
            // The board goes into the shared loading field, which IGetData and closeLoading also
            // destroy.
            loading = Instantiate(Resources.Load("common/LoadingBoard")) as GameObject;
        }
        WWW www = new WWW(m_url);
        yield return www;
        if (!string.IsNullOrEmpty(www.error)) {
            vp_GlobalEvent<bool, System.DateTime, object>.Send(EventName.CAN_GET_ENERGY, false, System.DateTime.Now, obj);
        } else {
            string ns_t = www.text;
            if (ns_t.CompareTo(string.Empty) != 0) {
                // The body is read as whole seconds added to the fixed base time below, so a body
                // of 60 gives that base plus one minute; errors and empty bodies reply false with
                // the local clock instead.
                int time = int.Parse(ns_t);
                System.DateTime dt = new DateTime(1970, 1, 1,8, 0, 0);
                dt = dt.AddSeconds(time);
                NetTimeManager.Instance.m_netTime = dt;
                vp_GlobalEvent<bool, System.DateTime, object>.Send(EventName.CAN_GET_ENERGY, true, dt, obj);
            } else {
                vp_GlobalEvent<bool, System.DateTime, object>.Send(EventName.CAN_GET_ENERGY, false, System.DateTime.Now, obj);
            }
        }
        if (showLoading) {
            DestroyImmediate(loading);
        }
    }
}
