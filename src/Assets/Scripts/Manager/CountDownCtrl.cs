/*
 * Lazily created singleton that spawns countdown views and keeps each view's CountDownData under a
 * string key, so callers can pause or end a countdown by key. Stop freezes a countdown where it
 * is. Close marks it over and forgets the key, and the view then hides itself on its next Update.
 */
using System;
using UnityEngine;

public class CountDownCtrl 
{
    private static CountDownCtrl m_instance;
	public System.Collections.Generic.Dictionary<string,CountDownData> DataDict;
	
	private CountDownCtrl()
    {
		DataDict = new System.Collections.Generic.Dictionary<string, CountDownData>();
	}

	public static CountDownCtrl Instance
    {
		get 
        {
			if(m_instance == null)
                m_instance = new CountDownCtrl();

			return m_instance;
		}
	}
	
	public CountDownView Create(float cdTime, Vector3 pos,string index) 
    {
        var obj = Resources.Load("actor/common/CountDownView") as GameObject;
        obj = (GameObject)UnityEngine.Object.Instantiate(obj);
        obj.transform.position = pos + new Vector3(0,0.2f,0);
        obj.transform.localEulerAngles = Vector3.zero;
        obj.transform.localScale = new Vector3(0.01f,0.01f,0.01f);

        var view = obj.GetComponent<CountDownView>();

        // Keys must be unique among live countdowns, because Dictionary.Add throws
        // ArgumentException on a duplicate key.
        DataDict.Add(index, new CountDownData(cdTime));

        view.Init(DataDict[index]);
        return view;
	}
    public void Stop(string strName)
    {
	    CountDownData currentView = null;
        if (!DataDict.TryGetValue(strName, out currentView))
        {
            return;
        }
	    currentView.m_timeStop = true;
   }

    public void StopAll()
    {
        foreach (var countDownData in DataDict.Keys)
        {
            DataDict[countDownData].m_timeStop = true;
        }
    }

    public void Close(string strName)
    {
	    CountDownData currentView = null;
    if (!DataDict.TryGetValue(strName, out currentView))
	{
		return;
	}    
	    // m_timeOver is set without running the time down, so CountDownView hides itself without
	    // calling m_onTimeover.
	    currentView.m_timeOver = true;
	    DataDict.Remove(strName);
    }

    public void CloseAll()
    {
        // Only fields of each data object change, so enumerating Keys while reading through the
        // indexer leaves the dictionary itself unmodified.
        foreach (var countDownData in DataDict.Keys)
        {
            DataDict[countDownData].m_timeOver = true;
        }
        DataDict.Clear();
    }
}
