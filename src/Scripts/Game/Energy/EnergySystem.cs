/*
 * A persistent MonoBehaviour, created by EnergyMgr.Create, that drives stamina and online-time
 * bookkeeping. Awake resets SaveManager's daily counters when the stored OnlineDay differs from
 * today. Start starts EnergyMgr's time-window checks, and Update calls Breath every frame while
 * advancing SaveManager's online timer. Regaining focus sends a network-time request, while losing
 * focus or quitting saves state.
 */
using System;
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;
public class EnergySystem : MonoBehaviour
{
    bool LocalCheckNewDay()
    {
        DateTime time = new DateTime();
        string str = PlayerPrefs.GetString("OnlineDay");
        // With no stored day, the first launch counts as a new day.
        if (string.IsNullOrEmpty(str))
        {
            PlayerPrefs.SetString("OnlineDay", System.DateTime.Now.ToString("yyyy-MM-dd"));
            return true;
        }
        else
        {
            time = Convert.ToDateTime(str);
            if (System.DateTime.Now.Date != time.Date)
            {
                PlayerPrefs.SetString("OnlineDay", System.DateTime.Now.ToString("yyyy-MM-dd"));
                return true;
            }
        }
        return false;

    }
    void Awake()
    {
        DontDestroyOnLoad(this.gameObject);
        //检查是否新的一天
        if (LocalCheckNewDay())
        {
            SaveManager.Instance.ResetTodayFialeNum();
            SaveManager.Instance.ResetOnlineData();
        }
    }

    void Start()
    {
        EnergyMgr.Instance.OnStart();
    }
    void Update()
    {
        EnergyMgr.Instance.Breath();
        // This holds on every frame whose whole online seconds are a multiple of 60, including
        // zero, so CheckState can run on several frames in a row.
        if ((int)SaveManager.Instance.OnlineTime % 60 == 0)
        {
            SaveManager.Instance.CheckState();
        }
        // The online timer stops once the last online state reaches MAXSTATE.
        if (SaveManager.Instance.OnlineStates[SaveManager.Instance.OnlineStates.Length - 1] != SaveManager.ONLINESTATE.MAXSTATE)
        {
            SaveManager.Instance.OnlineTime += Time.deltaTime;
        }
    }
    private void OnApplicationFocus(bool isFocus)
    {
        if (isFocus)
        {
            vp_GlobalEvent<bool>.Send(EventName.ENERGYNETTIME, true);
        }
        else
        {
            SaveManager.Instance.SaveOnlineData();
            EnergyMgr.Instance.Save();
        }
    }

	private void OnApplicationQuit()
	{
		SaveManager.Instance.SaveOnlineData();
	}
}
