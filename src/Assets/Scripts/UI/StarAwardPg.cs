/*
 * A popup page for claiming a chapter's diamond reward. Setting CurChapter loads the reward amount
 * from the level_title table and shows the one status button that matches the saved chapter flag.
 * GetDiamond pays out only when that flag was 1. It then saves flag 2, plays an effect that is
 * destroyed on a timer, and notifies the opener through OnGetDiamondCall.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;

public class StarAwardPg : MonoBehaviour
{
    public delegate void OnGetDiamond();
    /// <summary>
    /// 领取钻石回调
    /// </summary>
    public OnGetDiamond OnGetDiamondCall;

    private int m_curChapter;
    public int CurChapter {
        get { return m_curChapter;}
        set {
            m_curChapter = value;
            ShowDiamondCount();
        }
    }

    public int CurDiamand { get; set; }
    

    // 未达成，可以领取，已领取
    Transform[] m_starBtns = new Transform[3];

    // 钻石数量
    Text m_diamand;
    /// <summary>
    /// ShowBtns sets this to 2 when the shown chapter is claimable, and GetDiamond acts only when
    /// it is 2.
    /// </summary>
    private int m_flag = 0;

    /// <summary>
    /// 一关的总星数
    /// </summary>
    public const int MAX_STAR_COUNT = 15; 
    void Awake() {
        m_starBtns[0] = transform.Find("BtnStatus/NotAchieveBtn");
        m_starBtns[1] = transform.Find("BtnStatus/BeReceive");
        m_starBtns[2] = transform.Find("BtnStatus/AlReadyReceive");

        m_diamand = transform.Find("Diamond/count").GetComponent<Text>();
    }

    // 显示钻石数量
    private void ShowDiamondCount() {
        CurDiamand = level_title.Instance().getIntById(CurChapter.ToString(), "reward_number1");
        m_diamand.text = string.Format("{0}{1}", "X", CurDiamand);
        ShowBtns();
    }
    // 显示领取按钮
    void ShowBtns() {
        int flag = SaveManager.Instance.GetChapterDimandFlag(CurChapter);
        if (flag == 1) { // 满足条件未领取
            m_flag = 2;
        }
        for (int i = 0; i < m_starBtns.Length; i++) {
            
            // The saved flag doubles as the button index; for example, flag 1 shows m_starBtns[1],
            // BeReceive.
            if (i == flag) {
                m_starBtns[i].gameObject.SetActive(true);
            }else {
                m_starBtns[i].gameObject.SetActive(false);
            }
        }
    }
    /// <summary>
    /// 领取钻石
    /// </summary>
    public void GetDiamond() {
        if (m_flag == 2) {
            GameDefine.ObjectInfo info = new GameDefine.ObjectInfo()
            {
                objectType = GameDefine.EN_ObjectType.ObjectDiamond,
                objectId = CurChapter,
                objectNum = CurDiamand,
            };
            // 5)添加掉落道具（直接入包）
            AddObjectManager.Instance.AddObjectByObjectInfo(info);
            // Saves 2, so reopening this chapter shows the AlReadyReceive button.
            SaveManager.Instance.SetChapterDimandFlag(CurChapter, m_flag);

            UnityEngine.Object tempEffect = Resources.Load<GameObject>("effect/uief_goumaichenggong");
            GameObject tempObj = Instantiate(tempEffect) as GameObject;
            tempObj.name = "eff";
            tempObj.transform.SetParent(transform);
            tempObj.transform.localPosition = Vector3.zero;
            tempObj.transform.localRotation = Quaternion.identity;
            tempObj.transform.localScale = Vector3.one;


            ShowRewardBtn(2);
            // This must already be set; StarAwardManager assigns it when the box is clicked.
            OnGetDiamondCall();
            // TimerUtil hands tempObj back to DestroyEff after a delay of 1, which removes the
            // effect.
            TimerUtil.In(1, DestroyEff, tempObj);

        }
    }

    void ShowRewardBtn(int index) {
        for (int i = 0; i < m_starBtns.Length; i++)
        {
            if (i == index) {
                m_starBtns[i].gameObject.SetActive(true);
            }else {
                m_starBtns[i].gameObject.SetActive(false);
            }
        }
    }

    // 关闭
    public void ClosePage() {
        transform.parent.gameObject.SetActive(false);
    }
    void DestroyEff(object obj) {
       Destroy((GameObject)obj);
    }
}
