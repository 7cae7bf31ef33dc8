/*
 * Builds and runs the battle HUD under this object. On Awake it caches the bullet, weapon,
 * joystick and camera components. It then instantiates the alert and boss prefabs from Resources,
 * plus the score, level and wave prefabs in infinite mode only, and hides the input-blocking event
 * mask. Other code reaches it through the static Instance to switch bullets, fire, control the
 * mask and show or hide the controls. In infinite mode it also listens for score and new-level
 * events, showing floating score labels and a timed level banner with DOTween.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class BattleUIManager : MonoBehaviour
{
    //============单例 start ================//
    private static BattleUIManager m_instance;
    //============单例 end==================//

    //============ 父类 和 具体类 ============//
    private Transform m_joyRoot;
    private SpecialBulletButtonPress m_SpecialBuletButton;
    private AddBulletButtonPress m_AddBulletButton;
    private ChangeWeapon m_changeWeapon;
    private AddBulletButtonPress m_addBulletScript;
    //============END =========================//

    //================场景 控制UI============//
    private GameObject m_EventMask;
    /// <summary>
    /// Priority ranks for the event mask. A lower value outranks a higher one, because
    /// HideEventMask compares ranks with &lt;=. E_Top (-100) can therefore always act, and E_commom
    /// (12) is the resting rank.
    /// </summary>
    public enum HideMaskType
    {
        E_Top = -100,
        E_Camera = 0,
        E_CameraRoot = 1,
        E_PlayerRoot = 2,
        E_Player = 3,
        E_GameMode = 4,
        E_EnemyMan = 5,
        E_BulletEffect = 6,
        E_Reborn = 7,
        E_Pause = 8,
        E_HP = 9,
        E_BulletBtn = 10,
        E_Arrive = 11,
        E_commom = 12,
    }

    /// <summary>
    /// Rank of whoever last showed the mask; it returns to E_commom whenever the mask is hidden.
    /// </summary>
    HideMaskType m_hideMaskType = HideMaskType.E_commom;
    //================场景 控制UI END=============//

    //================场景UI===================//
    private int BulletState;
    private Text m_scoreT;
    private Text m_nextLevelT;
    Image m_nextLevelBg;
    Text m_waveDesT;
    private GameObject m_sceneui;
    private Joystick m_Joystick;
    FPSCameraController m_camCtl;


    /// <summary>
    /// Null until Awake runs; the last BattleUIManager to awake replaces any earlier one.
    /// </summary>
    public static BattleUIManager Instance
    {
        get { return m_instance; }
    }

    public Transform JoyRoot
    {
        get { return m_joyRoot; }
    }

    BossUIMgr m_uiBossMgr;

    /// <summary>
    /// Created lazily on first access: it finds the child that AddAlertUI renamed to BossUI and
    /// attaches BossUIMgr if the prefab lacks one. Transform.Find also returns inactive children,
    /// so this works while the panel is still hidden.
    /// </summary>
    public BossUIMgr BossUIMgr
    {
        get
        {
            if (m_uiBossMgr == null)
            {
                var bossTf = transform.Find("BossUI");
                m_uiBossMgr = bossTf.GetComponent<BossUIMgr>();
                if (m_uiBossMgr == null)
                {
                    m_uiBossMgr = bossTf.gameObject.AddComponent<BossUIMgr>();
                }
            }

            return m_uiBossMgr;
        }
    }

    void Awake()
    {
        m_instance = this;

        //赋值
        m_joyRoot = transform;

        //======获取组件======//
        m_SpecialBuletButton = GetComponentInChildren<SpecialBulletButtonPress>();
        m_AddBulletButton = GetComponentInChildren<AddBulletButtonPress>();
        m_changeWeapon = GetComponentInChildren<ChangeWeapon>();
        // Looked up by name across the whole scene; if it is absent, m_sceneui stays null and no
        // joystick is fetched.
        m_sceneui = GameObject.Find("joyStickControl");
        if (m_sceneui != null)
        {
            m_Joystick = m_sceneui.GetComponent<Joystick>();
            if (m_Joystick == null)
                LogSystem.Logger.LogError("Get Joystick fail");
        }

        if (m_camCtl == null)
        {
            m_camCtl = Camera.main.gameObject.GetComponent<FPSCameraController>();
        }

        //===========================//

        ModifyUI();
        // The handlers write to the score, banner and wave labels that AddInfiniteUI creates only
        // in this mode, so registration uses the same condition; OnDestroy unregisters under it
        // too.
        if (GlobalData.CurModeType == EN_MODETYPE.E_Infinite)
        {
            vp_GlobalEvent<EnemyModel, int, float>.Register(EventName.SCORE_SHOW, ShowScore);
            vp_GlobalEvent.Register(EventName.NEWLEVEL, ShowNewLevel);
        }

        // HideEventMask dereferences m_EventMask, so this lookup must precede the call below. The
        // initial hide also leaves the rank at E_commom, so any caller may show the mask next.
        m_EventMask = GameObject.Find("eventPanel").transform.Find("eventImage").gameObject;
        HideEventMask(true);
    }

    void OnDestroy()
    {
        if (GlobalData.CurModeType == EN_MODETYPE.E_Infinite)
        {
            vp_GlobalEvent<EnemyModel, int, float>.Unregister(EventName.SCORE_SHOW, ShowScore);
            vp_GlobalEvent.Unregister(EventName.NEWLEVEL, ShowNewLevel);
        }
    }

    void ModifyUI()
    {
        if (GlobalData.CurModeType == EN_MODETYPE.E_Infinite)
        {
            AddInfiniteUI();
        }
        AddAlertUI();
        ModifyDropUI();
    }

    void AddAlertUI()
    {
        RectTransform rTran = InitUI("battleui/hitHead");
        rTran.anchoredPosition3D = new Vector3(0f, -200f, 0f);
        rTran = InitUI("battleui/hitDead");
        rTran.anchoredPosition3D = new Vector3(0f, -200f, 0f);
        rTran = InitUI("battleui/waring");
        rTran.anchoredPosition3D = new Vector3(0f, 208f, 0f);
        // Renamed because Instantiate appends "(Clone)" and the BossUIMgr property looks the child
        // up as "BossUI"; the panel starts hidden.
        rTran = InitUI("battleui/BossUI");
        rTran.transform.name = "BossUI";
        rTran.anchoredPosition3D = new Vector3(0f, 0f, 0f);
        rTran.transform.gameObject.SetActive(false);
        rTran = InitUI("battleui/ZombieAttack");
        rTran.transform.name = "ZombieAttack";
        rTran.anchoredPosition3D = new Vector3(0f, 0f, 0f);
        rTran.gameObject.AddComponent<ZombiAttackEffect>();
    }

    void AddInfiniteUI()
    {
        RectTransform rtemp = InitUI("battleui/endlessui/ScoreDes");
        rtemp.anchoredPosition3D = new Vector3(317f, -88f, 0f);
        Text rTran = rtemp.transform.Find("Score").GetComponent<Text>();
        m_scoreT = rTran;
        // The starting score is broadcast through SETSCORE, so listeners start from the same value
        // the label shows.
        int initCount = GetInitCount();
        vp_GlobalEvent<int>.Send(EventName.SETSCORE, initCount);
        m_scoreT.text = initCount.ToString();

        RectTransform nextLeveltemp = InitUI("battleui/endlessui/nextLevelBegin");
        nextLeveltemp.anchoredPosition3D = new Vector3(0f, 100f, 0f);
        nextLeveltemp.gameObject.SetActive(false);
        Transform nextleveltran = nextLeveltemp;
        m_nextLevelT = nextleveltran.Find("nextLevelT").GetComponent<Text>();
        m_nextLevelBg = nextleveltran.Find("nextLevelBg").GetComponent<Image>();

        RectTransform wavetemp = InitUI("battleui/endlessui/waveDes");
        wavetemp.anchoredPosition3D = new Vector3(0f, -76f, 0f);
        Transform waveTran = wavetemp;
        m_waveDesT = waveTran.Find("waveT").GetComponent<Text>();
        m_waveDesT.text = "1";
    }

    /// <summary>
    /// Maps the saved infinite level to a starting score. The level is rounded down to a multiple
    /// of ten, and negatives clamp to 0. It is then capped at the endless_level of the table row at
    /// index num()-1 and used as an id to read level_point, floored at 0. Example: level 37 becomes
    /// 30; with a cap of 20 it becomes 20, and the points come from row id "20".
    /// </summary>
    int GetInitCount()
    {
        int level = GlobalData.InfiniteLevelCount;
        int maxLevel = Mathf.Max(0, (level / 10) * 10);
        maxLevel = Mathf.Min(maxLevel, endless_point.Instance().getInt(endless_point.Instance().num() - 1, "endless_level"));
        int pow = Mathf.Max(0, endless_point.Instance().getIntById(maxLevel + string.Empty, "level_point"));
        return pow;
    }

    /// <summary>
    /// 隐藏战斗时的UI遮罩 
    /// </summary>
    /// <param name="_hide"></param>
    /// <param name="_hideMaskType"> Item 要小于等于 m_hideMaskType 才可以隐藏</param>
    public void HideEventMask(bool _hide, HideMaskType _hideMaskType = HideMaskType.E_commom)
    {
        // A call acts only if its rank is at or above the current owner's. Example: showing with
        // E_Pause (8) records 8. A later hide with E_HP (9) is ignored, while one with E_Reborn
        // (7) hides the mask and resets the rank to E_commom. Calls using the default rank act
        // only while the stored rank is E_commom.
        if (_hideMaskType <= m_hideMaskType)
        {
            m_EventMask.SetActive(!_hide);
            if (_hide)
            {
                m_hideMaskType = HideMaskType.E_commom;
            }
            else
            {
                m_hideMaskType = _hideMaskType;
            }
        }
    }

    /// <summary>
    /// Parents with worldPositionStays false so the RectTransform keeps its prefab-local layout.
    /// SetAsFirstSibling places the instance first, so Unity UI draws it beneath the HUD elements
    /// already present. The cast assumes the prefab root is a UI element.
    /// </summary>
    private RectTransform InitUI(string path)
    {
        GameObject goTemp = Instantiate(Resources.Load(path), Vector3.zero, Quaternion.identity) as GameObject;
        goTemp.transform.SetParent(m_joyRoot, false);
        goTemp.transform.localScale = Vector3.one;
        RectTransform rTran = (RectTransform)goTemp.transform;
        goTemp.transform.SetAsFirstSibling();
        return rTran;
    }

    private void ShowNewLevel()
    {
        //暂停游戏
        HideEventMask(false);

        // The HideEventMask(false) above uses the default rank, so it shows the mask only while
        // the stored rank is E_commom. The banner root is the parent of the cached text label.
        Transform trantemp = m_nextLevelT.transform.parent;
        trantemp.gameObject.SetActive(true);
        m_nextLevelT.text = EnemyBornManager.Instance.GetLevelId();
        // Each fade sequence jumps to full opacity, holds two seconds (a fade from 1 to 1 acts as
        // a wait), then fades out over one second. The banner is therefore visible for about three
        // seconds.
        DOTween.Sequence()
            .Append(m_nextLevelBg.DOFade(1f, 0f))
            .Append(m_nextLevelBg.DOFade(1f, 2f))
            .Append(m_nextLevelBg.DOFade(0f, 1f));

        DOTween.Sequence()
            .Append(m_nextLevelT.DOText(EnemyBornManager.Instance.GetLevelId(), 0f))
            .Append(m_nextLevelT.DOText(EnemyBornManager.Instance.GetLevelId(), 1f));

        DOTween.Sequence()
            .Append(m_nextLevelT.DOFade(1f, 0f))
            .Append(m_nextLevelT.DOFade(1f, 2f))
            .Append(m_nextLevelT.DOFade(0f, 1f));

        m_waveDesT.text = EnemyBornManager.Instance.GetLevelId();
    }

    void ModifyDropUI()
    {
        if (GlobalData.CurModeType == EN_MODETYPE.E_Infinite)
        {
            // Expects a DropBg child directly under this object.
            var drouTran = m_joyRoot.Find("DropBg");
            var rdrow = (RectTransform)drouTran;
            rdrow.anchoredPosition = new Vector2(0, -26);
        }
    }

    void ShowScore(EnemyModel m_model, int head, float score)
    {
        //加生成
        GameObject goTemp = ResoucesLoading.Instance.Instantiate(ResoucesLoading.ENEMY_SCORE, Vector3.zero, Quaternion.identity);
        goTemp.transform.SetParent(m_joyRoot);
        goTemp.transform.localScale = Vector3.one;
        RectTransform rTran = (RectTransform)goTemp.transform;
        rTran.anchoredPosition3D = new Vector3(0f, 200f, 0f);
        Text roomT = goTemp.transform.Find("Score").GetComponent<Text>();
        // Label priority: a boss kill first, then a headshot (head == 1), otherwise a streak. The
        // score is truncated to int for display.
        if (m_model.IsBoss())
        {
            roomT.text = string.Format("击杀Boss分数 +{0}", (int)score);
        }
        else if (head == 1)
        {
            roomT.text = string.Format("爆头分数 +{0}", (int)score);
        }
        else
        {
            roomT.text = string.Format("连续击杀分数 +{0}", (int)score);
        }

        roomT.color = new Color(1, 0, 0, 1);
        // The total label adds this kill's points to EndlessCalculation.Instance.TotalScore for
        // display only; TotalScore itself is not written here.
        m_scoreT.text = (EndlessCalculation.Instance.TotalScore + (int)score).ToString();
        // The label drifts from y 200 to 230 over 2 s, fading in for 1 s and out for 1 s.
        // Destruction at 3 s comes one second after both tweens end.
        rTran.DOAnchorPos(new Vector2(0f, 230f), 2f);
        DOTween.Sequence()
            .Append(roomT.DOFade(1f, 1f))
            .Append(roomT.DOFade(0f, 1f));

        TimerUtil.In(3f, Disapear, goTemp);
    }

    void Disapear(object o)
    {
        GameObject go = (GameObject)o;
        Destroy(go);
    }
    /// <summary>
    /// 切换武器
    /// </summary>
    public void SweaponWeapon(int _type)
    {
        m_SpecialBuletButton.SweapBullet(_type);
    }

    /// <summary>
    /// 切换普通子弹按钮
    /// </summary>
    public void CommonBulletClick()
    {
        if (m_SpecialBuletButton != null)
            m_SpecialBuletButton.SelectBullet(false);

        m_AddBulletButton.SelectBullet(true);
    }

    //切换特殊子弹按钮
    public void SpecialBulletClick()
    {
        m_AddBulletButton.SelectBullet(false);
        // Points the shared ammo display at the special bullet's current and maximum counts.
        m_changeWeapon.SetBulletNum(m_SpecialBuletButton.CurBulletnum, m_SpecialBuletButton.m_MaxBulletnum);
    }

    //游戏结束 释放控制武器类型组件
    public void GameOver()
    {
        CommonBulletClick();
        m_SpecialBuletButton.GameCount();
    }

    public void ChangeWeapon()
    {
        // Clears the progress image, then shows counts for whichever bullet type is loaded; for
        // normal bullets the maximum passed is 0.
        m_changeWeapon.SetImageProgress(0);

        if (m_SpecialBuletButton.GetIsLoadSpecialBullet())
        {
            m_changeWeapon.SetBulletNum(m_SpecialBuletButton.CurBulletnum, m_SpecialBuletButton.m_MaxBulletnum);
        }
        else
        {
            m_changeWeapon.SetBulletNum(m_AddBulletButton.getCurrentBullet(), 0);
        }
    }



    public void Fire()
    {
        // A loaded special bullet takes precedence. The (bool) cast uses Unity's object check, so
        // a missing or destroyed normal button skips firing.
        if (m_SpecialBuletButton.GetIsLoadSpecialBullet())
        {
            m_changeWeapon.Fire(m_SpecialBuletButton.CurBulletnum);
        }
        else if ((bool)m_AddBulletButton)
        {
            m_changeWeapon.Fire(m_AddBulletButton.getCurrentBullet());
        }
    }

    void FixedUpdate()
    {
        if (m_AddBulletButton.m_isAddBullet)
        {
            addBulletProgressAction();
        }
    }

    private void addBulletProgressAction()
    {

    }

    public void ShowBattleUI(bool _value)
    {
        // Toggles the joystick controls and the camera controller together.
        m_sceneui.SetActive(_value);
        m_camCtl.enabled = _value;
    }

    public void SetTouchEnable(bool _value)
    {
        m_Joystick.SetTouchEnable(_value);
    }

}
