/*
 * Holds push configuration parsed from JSON and opens gift pages. GetConfig rebuilds a list of
 * modes, each keyed by a JSON object key. Each mode holds per-mission data: a show rate and an
 * ordered list of pay point kind IDs. ShowPoint optionally pauses the game, looks up the kind
 * info, instantiates the PresentModel prefab and fills it according to the kind's showType.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;

public class PushData
{

    //mission_exp_x_5
    public string missionID;

    public float Rate;

   /// <summary>
   /// Kind IDs in priority order, cast to BuyManager.EN_KindType when used.
   /// </summary>
   public List<int> PayPoint = new List<int>();

}

public class PushMode
{

    public string ModeID = string.Empty;

    public Dictionary<string, PushData> DataDict = new Dictionary<string, PushData>();

}

public class PushManager {

    /// <summary>
    /// Created on first access through Instance.
    /// </summary>
    private static PushManager instance = null;
    public static PushManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new PushManager();
            }
            return instance;
        }
    }

    private List<PushMode> modeList = new List<PushMode>();

    public void PushPoint(string ModeID,string levelID)
    {
    }
    public void PushPoint(string ModeID, string levelID, bool isPause)
    {
    }

    public void GetConfig(JSONNode Node)
    {
        // Clearing first means a repeated call replaces the config rather than appending to it.
        modeList.Clear();

        foreach (KeyValuePair<string, JSONNode> mes in Node.ChildrenDict)
        {
            PushMode mode = new PushMode();
            mode.ModeID = mes.Key;
            JSONNode levelMap = mes.Value;
            // Each array element becomes one PushData. Dictionary.Add throws on a duplicate
            // missionid within one mode, leaving modeList only partly rebuilt.
            for (int i = 0; i < levelMap.Count; ++i)
            {
                PushData info = new PushData();
                info.missionID = (string)levelMap[i]["missionid"];
                info.Rate = levelMap[i]["rate"].AsFloat;
                info.PayPoint.Clear();
                for (int j = 0; j < levelMap[i]["payPoint"].Count; j++)
                {
                    info.PayPoint.Add(levelMap[i]["payPoint"][j].AsInt);
                }

                mode.DataDict.Add(info.missionID, info);
            }

            modeList.Add(mode);
        }
    }
    public GameObject ShowPoint(BuyManager.EN_KindType type, bool isPause = false)
    {
        //关闭关卡
        if (isPause) {
            PauseGameManager.Instance().PauseGame();
        }
        //	生成礼包
        BuyManager.KindsInfo kindinfo = BuyManager.GetInstance().GetKindsById(type);
        GameObject PresentPageObj = (GameObject)(GameObject.Instantiate(Resources.Load("common/PresentModel")));

        // For showType 0 or an unlisted value, the page is still instantiated and returned, just
        // left unfilled.
        switch (kindinfo.showType)
        {
            case 0: break;

            case 1: PresentPageObj.GetComponent<PresentModel>().CreateSingleModel(kindinfo); break;

            case 2: PresentPageObj.GetComponent<PresentModel>().ShowGift(kindinfo); break;


        }

        return PresentPageObj;
    }

    private PushMode GetPushMode(string ModeID)
    {
        PushMode mode = null;

        for (int i = 0; i < modeList.Count; ++i)
        {
            if (modeList[i].ModeID.Equals(ModeID))
            {
                mode = modeList[i];
                break;
            }
        }

        return mode;
    }

    private void PushPointByData(PushMode mode, PushData data, bool isPause = false)
    {
        for (int i = 0, count = data.PayPoint.Count; i < count; i++) {
            if (BuyManager.GetInstance().IsHavedByKindId((BuyManager.EN_KindType)data.PayPoint[i])) {
                continue;
            } else {
                if (UnityEngine.Random.Range(0f, 1f) <= data.Rate)
                {
                    ShowPoint((BuyManager.EN_KindType)data.PayPoint[i], isPause);
                }
                break;
            }
        }
    }
}
