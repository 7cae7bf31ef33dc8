/*
 * Drives a two-tab mission panel with daily and main-line tabs. Awake looks up each tab's content,
 * selection marker, scroll view and red dot by child path. It then instantiates one row prefab per
 * mission in MissionManager's lists. OnEnable switches to the daily tab, refreshes every row and
 * red dot, and registers the back, receive-award and net-time events. Tab index i is treated as
 * enum value i+1 throughout. Claiming goes through MissionManager, refreshes the whole UI, then
 * opens the award popup.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.UI;

public class MissionUIManager : MonoBehaviour
{
    public GameObject m_missionPrefab;
    private List<GameObject> m_dailyTaskList;
    private List<GameObject> m_mainTaskList;

    private MissionDataManager.EN_MissionType m_currentType = MissionDataManager.EN_MissionType.e_daily;
    private List<Transform> m_contents;
    private List<GameObject> m_selects;
    private List<ScrollRect> m_scrolls;
    private List<GameObject> m_redPoints;

    private GameObject m_awardPop;
    private MissionDataManager.STR_MissionContent m_currentContent;
    
    public float duration = 0.33f;

    private void Awake()
    {
        m_awardPop = transform.Find("AwardPop").gameObject;

        m_contents = new List<Transform>();
        // Scene paths are 1-based (Scoll1, Scoll2) while the lists are 0-based. CreateMissionUI
        // puts daily rows under index 0 and main-line rows under index 1.
        for (int i = 0; i < 2; i++)
        {
            m_contents.Add(transform.Find("MissionScoll/Scoll" + (i + 1) + "/Content"));
        }

        m_selects = new List<GameObject>();
        for (int i = 0; i < 2; i++)
        {
            m_selects.Add(transform.Find("BottomBoard/Mission" + (i + 1) + "/SelectImg").gameObject);
        }

        m_scrolls = new List<ScrollRect>();
        for (int i = 0; i < 2; i++)
        {
            m_scrolls.Add(transform.Find("MissionScoll/Scoll" + (i + 1)).GetComponent<ScrollRect>());
        }

        m_redPoints = new List<GameObject>();
        for (int i = 0; i < 2; i++)
        {
            m_redPoints.Add(transform.Find("BottomBoard/Mission" + (i + 1) + "/NewMess").gameObject);
        }

        // Rows are created only here, so their count is fixed to the mission list sizes at Awake.
        // RefreshMissionUI indexes the data lists by row index, so the lists must not become
        // shorter afterwards.
        CreateMissionUI();
    }

    private void Start()
    {
        HideAwardPop();
    }

    private void OnEnable()
    {
        // Every enable resets to the daily tab and replays its scale-in animation.
        DisPlayMissionByType(MissionDataManager.EN_MissionType.e_daily);
        RefreshAll();

        // Registered on each enable and removed in OnDisable, so a hidden panel ignores back,
        // award and net-time messages.
        vp_TargetEvent.Register(transform, EventName.MAINMENUBACK, backFromMissionUI);
        vp_TargetEvent<MissionDataManager.STR_MissionContent>.Register(transform, EventName.MISSIONRECEIVEAWARD, AcceptReceiveAwardMsg);
        vp_GlobalEvent<bool>.Register(EventName.GETNETTIMERESULT, AcceptNetTimeMsg);
    }

    private void OnDisable()
    {
        vp_TargetEvent.Unregister(transform, EventName.MAINMENUBACK, backFromMissionUI);
        vp_TargetEvent<MissionDataManager.STR_MissionContent>.Unregister(transform, EventName.MISSIONRECEIVEAWARD, AcceptReceiveAwardMsg);
        vp_GlobalEvent<bool>.Unregister(EventName.GETNETTIMERESULT, AcceptNetTimeMsg);
    }

    private void CreateMissionUI()
    {
        //每日任务
        m_dailyTaskList = new List<GameObject>();
        List<MissionDataManager.STR_MissionContent> dailyMission = MissionManager.Instance.m_dailyMissionList;
        for (int i = 0; i < dailyMission.Count; i++)
        {
            // Rows sit 140 units apart starting at y=-66: row 0 at -66, row 1 at -206, row 2 at
            // -346. Passing false to SetParent keeps these values as the local position inside the
            // content.
            Vector3 pos = new Vector3(0, -66 + (-140) * i, 0);
            GameObject task = Instantiate(m_missionPrefab, pos, Quaternion.identity);
            task.transform.SetParent(m_contents[0],false);
            m_dailyTaskList.Add(task);
        }
        //主线任务
        m_mainTaskList = new List<GameObject>();
        List<MissionDataManager.STR_MissionContent> mainMission = MissionManager.Instance.m_mainMissionList;
        for (int i = 0; i < mainMission.Count; i++)
        {
            Vector3 pos = new Vector3(0, -66 + (-140) * i, 0);
            GameObject task = Instantiate(m_missionPrefab, pos, Quaternion.identity);
            task.transform.SetParent(m_contents[1], false);
            m_mainTaskList.Add(task);
        }
    }

    private void RefreshAll()
    {
        RefreshMissionUI();
        RefreshRedPoint();
    }

    private void RefreshMissionUI(MissionDataManager.EN_MissionType type = MissionDataManager.EN_MissionType.e_null)
    {
        //刷新所有任务数据
        MissionManager.Instance.RefreshCurrentMission(MissionDataManager.EN_MissionType.e_null);

        //刷新每日任务UI
        if (type == MissionDataManager.EN_MissionType.e_null || type == MissionDataManager.EN_MissionType.e_daily)
        {
            List<MissionDataManager.STR_MissionContent> dailyMission = MissionManager.Instance.m_dailyMissionList;
            // The loop runs over the UI rows and reads the data list at the same index.
            for (int i = 0; i < m_dailyTaskList.Count; i++)
            {
                MissionModel model = m_dailyTaskList[i].GetComponent<MissionModel>();
                model.RefreshSingleMission(dailyMission[i]);
            }
        }

        //刷新主線任务UI
        if (type == MissionDataManager.EN_MissionType.e_null || type == MissionDataManager.EN_MissionType.e_mainLine)
        {
            List<MissionDataManager.STR_MissionContent> mainMission = MissionManager.Instance.m_mainMissionList;
            for (int i = 0; i < m_mainTaskList.Count; i++)
            {
                m_mainTaskList[i].GetComponent<MissionModel>().RefreshSingleMission(mainMission[i]);
            }
        }
    }

    private void RefreshRedPoint()
    {
        for (int i = 0; i < 2; i++)
        {
            // The cast maps tab 0 to enum value 1 and tab 1 to enum value 2. Each dot is switched
            // on or off on every refresh.
            if (MissionManager.Instance.IsAnyMissionCompleteNotGetByType((MissionDataManager.EN_MissionType)(i + 1)))
            {
                m_redPoints[i].SetActive(true);
            }
            else
            {
                m_redPoints[i].SetActive(false);
            }
        }
    }

    private void DisPlayMissionByType(MissionDataManager.EN_MissionType type)
    {
        m_currentType = type;
        for (int i = 0; i < 2; i++)
        {
            // Only the tab whose enum value minus one equals i is shown, and its content is moved
            // back to y=264.
            if ((int)(type) - 1 == i)
            {
                m_contents[i].localPosition = new Vector3(0, 264, 0);
                m_contents[i].parent.gameObject.SetActive(true);
                m_selects[i].gameObject.SetActive(true);
            }
            else
            {
                m_contents[i].parent.gameObject.SetActive(false);
                m_selects[i].gameObject.SetActive(false);
            }
            // Both scroll views drop any leftover momentum, including the one being hidden.
            m_scrolls[i].StopMovement();
        }

        PlayAnimation(m_currentType);
    }

    //领取成就舞台奖励
    private void ShowAwardPop(List<GameDefine.ObjectInfo> objList)
    {
        m_awardPop.SetActive(true);

        List<GameObject> gameObjList = new List<GameObject>();

        //设置奖励
        for (int i = 0; i < 3; i++)
        {
            // Always fills exactly three slots, so objList needs at least three entries. A slot
            // whose objectNum is -1 is hidden instead of filled.
            GameObject obj = m_awardPop.transform.Find("AwardPanel/Award" + (i + 1)).gameObject;
            if (objList[i].objectNum == -1)
            {
                obj.SetActive(false);
                continue;
            }
            gameObjList.Add(obj);
            Image icon = obj.transform.Find("Icon").GetComponent<Image>();
            icon.sprite = IconManager.Instance.GetSpriteOfItemByItemId(objList[i].objectId);
            icon.SetNativeSize();
            Text numText = obj.transform.Find("Num").GetComponent<Text>();
            numText.text = string.Format("x{0}", objList[i].objectNum);
            Image boardImg = obj.transform.Find("Board").GetComponent<Image>();
            boardImg.sprite = IconManager.Instance.GetSpriteOfBoardByTypeAndId(objList[i].objectType, objList[i].objectId);
            obj.SetActive(true);
        }

        
    }
    public void HideAwardPop()
    {
        m_awardPop.SetActive(false);
    }


    public void ClickButton(int index)
    {
        // The index is the enum value, so buttons pass 1 or 2. Clicking the tab already shown does
        // nothing and plays no sound.
        if ((int)(m_currentType) != index)
        {
            DisPlayMissionByType((MissionDataManager.EN_MissionType)index);
            AudioMusicManager.PlayEffectByID("UI_button");
        }
    }

    public void AcceptReceiveAwardMsg(MissionDataManager.STR_MissionContent content)
    {
        // Stored because AcceptNetTimeMsg later acts on whichever content arrived last.
        m_currentContent = content;

        ReceiveAward();
    }

    private void ReceiveAward()
    {
        // The claim comes first, then the refresh so rows and red dots show the claim, then the
        // popup.
        MissionManager.Instance.ReceiveAward(m_currentContent);

        RefreshAll();

        ShowAwardPop(m_currentContent.objList);
    }

    private void AcceptNetTimeMsg(bool isSuc)
    {
        // isSuc is not read. The VIP award is granted only when today's date is later than the
        // saved last-claim date, and the date is saved after claiming, so it is claimed at most
        // once per calendar day.
        if (m_currentContent.condition.conditionId == MissionDataManager.EN_missionConditionId.e_buyVip)
        {
            System.DateTime totalTime = System.DateTime.Now;
            if (totalTime.Date > SaveManager.Instance.getLastGetVipAwardDate().Date)
            {
                ReceiveAward();
                SaveManager.Instance.saveLastGetVipAwardDate(System.DateTime.Now);
            }
        }
        else if (m_currentContent.condition.conditionId == MissionDataManager.EN_missionConditionId.e_dailyAddEnergy1 || 
            m_currentContent.condition.conditionId == MissionDataManager.EN_missionConditionId.e_dailyAddEnergy2 ||
            m_currentContent.condition.conditionId == MissionDataManager.EN_missionConditionId.e_dailyAddEnergy3)
        {
            System.DateTime totoalTime = System.DateTime.Now;
            // Parsing a time-only string gives today's date at that time. The windows are
            // therefore 12:00–14:00, 18:00–20:00 and 21:00–23:00, with both ends included. At
            // 13:30, slot 0 is set to 2 and the award is claimed. Outside all three windows
            // nothing happens.
            if (totoalTime >= System.DateTime.Parse("12:00") && totoalTime <= System.DateTime.Parse("14:00"))
            {
                EnergyMgr.Instance.m_timeOverArray[0] = 2;
                ReceiveAward();
            }
            else if (totoalTime >= System.DateTime.Parse("18:00") && totoalTime <= System.DateTime.Parse("20:00"))
            {
                EnergyMgr.Instance.m_timeOverArray[1] = 2;
                ReceiveAward();
            }
            else if (totoalTime >= System.DateTime.Parse("21:00") && totoalTime <= System.DateTime.Parse("23:00"))
            {
                EnergyMgr.Instance.m_timeOverArray[2] = 2;
                ReceiveAward();
            }
        }
        
    }


    private void backFromMissionUI()
    {
        MainFunc.back();
    }

    private void PlayAnimation(MissionDataManager.EN_MissionType type)
    {
        //缩放动效
        if (type == MissionDataManager.EN_MissionType.e_null || type == MissionDataManager.EN_MissionType.e_daily)
        {
            for (int i = 0; i < m_dailyTaskList.Count; i++)
            {
                m_dailyTaskList[i].transform.localScale = Vector3.zero;
                // Each row scales up from zero over a time that grows with its index. With
                // duration 0.33, row 0 takes 0.165 s, row 1 0.33 s and row 2 0.495 s, so rows
                // settle one after another.
                m_dailyTaskList[i].transform.DOScale(Vector3.one, duration / 2 * (i + 1));
            }
        }

        if (type == MissionDataManager.EN_MissionType.e_null || type == MissionDataManager.EN_MissionType.e_mainLine)
        {
            for (int i = 0; i < m_mainTaskList.Count; i++)
            {
                m_mainTaskList[i].transform.localScale = Vector3.zero;
                m_mainTaskList[i].transform.DOScale(Vector3.one, duration / 2 * (i + 1));
            }
        }
    }
}
