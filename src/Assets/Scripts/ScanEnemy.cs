/*
 * Shows a scan marker over one enemy for the sniper scan. CreateScanPlane, triggered by the
 * ENEMY_SCAN_CREATE event on this object, finds the three child planes, fetches the player data
 * and shared scan UI, and subscribes to the enemy's SIGHTENEMY aim event. Holding aim with the
 * sniper and m_IsFirst set starts a ScanTime timer; when it fires, ScanDone shows either the
 * confirmed-target plane or the not-target plane. LateUpdate keeps the marker above the hit point
 * facing the camera and shows the scanning plane only while aimed before the scan completes. It
 * hides all planes once health reaches 0.
 */
using UnityEngine;

public class ScanEnemy : MonoBehaviour
{
    /// <summary>
    /// Numbered 0 to 4 so Aimed can cast it straight to ScanEnemyUI.EnemyType; the order must stay
    /// aligned with that enum.
    /// </summary>
    private enum EnemyType
    {
        T_None = 0,     //表示正常
        T_Scaning,      //表示正在扫描
        T_NotTarget,    //表示不是需要的怪物
        T_Target,       //表示需要的
        T_Dead          //已经死亡
    }

    /// <summary>
    /// Only selects planes inside this class; its numbering differs from EnemyType and it is never
    /// cast.
    /// </summary>
    private enum ShowType
    {
        T_Scaning = 0,  //表示正在扫描
        T_NotTarget,    //表示不是需要的怪物
        T_ComfireTarget,//表示需要的
        T_None          //表示正常
    }

    private Transform m_TScaningPlane;
    private Transform m_TNotTarget;
    private Transform m_TComfireTarget;
    private Transform m_head;
    private EnemyModel m_enemyModel;
    private Transform m_transform ;
    /// <summary>
    /// Last aim value that got past the checks in Aimed. It starts at 0, so the planes stay hidden
    /// until the first aim event arrives.
    /// </summary>
    private int m_lastAimed;
    private float ScanTime;
    private bool m_IsScanDone;
    private ScanEnemyUI m_ScanUI;
    public  PlayerData m_PlayerData;

    private EnemyType m_enemyType;

    void Awake()
    {
        vp_TargetEvent<EnemyModel>.Register(this.gameObject, EventName.ENEMY_SCAN_CREATE, CreateScanPlane);
        m_transform = transform;
    }

    private void OnDestroy()
    {
        vp_TargetEvent<EnemyModel>.Unregister(this.gameObject, EventName.ENEMY_SCAN_CREATE, CreateScanPlane);
        if (m_enemyModel)
        {
            vp_TargetEvent<int>.Unregister(m_enemyModel.gameObject, EventName.SIGHTENEMY, Aimed);
        }
    }

    private void InitUI()
    {
        // Player data and the scan UI are fetched through global events, so their handlers must
        // already be registered when CreateScanPlane runs.
        m_PlayerData = vp_GlobalEventReturn<PlayerData>.Send(EventName.GETPLAYERDATA);
        m_TScaningPlane = transform.Find("ScaningPlane");
        m_TNotTarget = transform.Find("NotTarget");
        if (m_TNotTarget)
        {
            m_TNotTarget.gameObject.SetActive(false);
        }
        m_TComfireTarget = transform.Find("ComfireTarget");
        if (m_TComfireTarget)
        {
            m_TComfireTarget.gameObject.SetActive(false);
        }

        Transform trans = vp_GlobalEventReturn<Transform>.Send(EventName.SCANENEMYTYPE);
        if (trans)
            m_ScanUI = trans.GetComponent<ScanEnemyUI>();
    }

    private void InitEvent()
    {
        if (m_enemyModel)
        {
            vp_TargetEvent<int>.Register(m_enemyModel.gameObject, EventName.SIGHTENEMY, Aimed);
        }
    }

    private void CreateScanPlane(EnemyModel _enmy)
    {
        InitUI();
        ScanTime = 2.0f;
        m_IsScanDone = false;
        m_enemyType = EnemyType.T_None;
        m_enemyModel = _enmy;
        m_head = m_enemyModel.HitPoint.transform;
        // With m_lastAimed still 0, the next LateUpdate hides this scanning plane again until an
        // aim event arrives.
        ShowPlaneByType(ShowType.T_Scaning);

        InitEvent();
    }

    private void ShowPlaneByType(ShowType _type)
    {
        switch (_type)
        {
            case ShowType.T_Scaning:
                if (m_TScaningPlane)
                {
                    m_TScaningPlane.gameObject.SetActive(true);
                }
                if (m_TNotTarget)
                {
                    m_TNotTarget.gameObject.SetActive(false);
                }
                if (m_TComfireTarget)
                {
                    m_TComfireTarget.gameObject.SetActive(false);
                }
                break;
            case ShowType.T_NotTarget:
                if (m_TScaningPlane)
                {
                    m_TScaningPlane.gameObject.SetActive(false);
                }
                if (m_TNotTarget)
                {
                    m_TNotTarget.gameObject.SetActive(true);
                }
                if (m_TComfireTarget)
                {
                    m_TComfireTarget.gameObject.SetActive(false);
                }
                break;
            case ShowType.T_ComfireTarget:
                if (m_TScaningPlane)
                {
                    m_TScaningPlane.gameObject.SetActive(false);
                }
                if (m_TNotTarget)
                {
                    m_TNotTarget.gameObject.SetActive(false);
                }
                if (m_TComfireTarget)
                {
                    m_TComfireTarget.gameObject.SetActive(true);
                }
                break;
            case ShowType.T_None:
                if (m_TScaningPlane)
                {
                    m_TScaningPlane.gameObject.SetActive(false);
                }
                if (m_TNotTarget)
                {
                    m_TNotTarget.gameObject.SetActive(false);
                }
                if (m_TComfireTarget)
                {
                    m_TComfireTarget.gameObject.SetActive(false);
                }
                break;
        }
    }

    protected void Aimed(int aimed)
    {
        // Any weapon other than the sniper, or a cleared m_IsFirst, blanks the scan UI and returns
        // before m_lastAimed is updated.
        if(m_PlayerData.WeaponData.wpn_type != (int)GameDefine.EN_WPN_TYPE.E_SNIPE || !m_PlayerData.m_IsFirst)
        {
            m_ScanUI.ShowScanUI(ScanEnemyUI.EnemyType.T_None);
            return;
        }

        // A scanned or dead enemy only reports its result; the cast passes the EnemyType value by
        // number, for example T_Dead as 4.
        if(m_enemyType == EnemyType.T_NotTarget || m_enemyType == EnemyType.T_Target || m_enemyType == EnemyType.T_Dead)
        {
            if (m_ScanUI)
            {
                if (aimed == 1)
                {
                    m_ScanUI.ShowScanUI((ScanEnemyUI.EnemyType)m_enemyType);
                }
                else
                {
                    m_ScanUI.ShowScanUI(ScanEnemyUI.EnemyType.T_None);
                }
            }
            return;
        }

        if(aimed == 1)
        {
            if (m_ScanUI)
            {
                m_ScanUI.ShowScanUI(ScanEnemyUI.EnemyType.T_Scaning);
            }
        }
        else
        {
            if(m_ScanUI)
            {
                m_ScanUI.ShowScanUI(ScanEnemyUI.EnemyType.T_None);
            }
        }

        m_lastAimed = aimed;
        if (m_lastAimed == 1)
        {
            // Each aim value of 1 before the scan completes sets T_Scaning and starts a ScanTime
            // (2 s) timer that calls ScanDone.
            if(!m_IsScanDone)
            {
                m_enemyType = EnemyType.T_Scaning;
                TimerUtil.In(ScanTime, ScanDone);
            }
        }
        else
        {
            // Losing aim calls TimerUtil.CancelAll keyed by the name ScanDone but leaves
            // m_enemyType at T_Scaning.
            TimerUtil.CancelAll("ScanDone");
        }
    }

    private void ScanDone()
    {
        // ESCAPEENMEY enemies become T_Target with the confirmed plane; any other type becomes
        // T_NotTarget.
        m_IsScanDone = true;
        if(m_enemyModel.enemy_type == (int)EnemyModel.E_ENEMY_TYPE.ESCAPEENMEY)
        {
            m_enemyType = EnemyType.T_Target;
            ShowPlaneByType(ShowType.T_ComfireTarget);
        }
        else
        {
            m_enemyType = EnemyType.T_NotTarget;
            ShowPlaneByType(ShowType.T_NotTarget);
        }
    }

    void Update()
    {
    }

    protected void LateUpdate()
    {
        UpdatePlane();

        // Until the scan completes, the plane follows the latest aim value every frame: 1 shows
        // the scanning plane, and 0 hides every plane.
        if (!m_IsScanDone)
        {
            if (m_lastAimed == 1)
            {
                ShowPlaneByType(ShowType.T_Scaning);
            }
            else if (m_lastAimed == 0)
            {
                ShowPlaneByType(ShowType.T_None);
            }
        }

        // Health at or below 0 overrides everything above on each frame: the state becomes T_Dead
        // and all planes are hidden.
        if (m_enemyModel)
            if (m_enemyModel.Enemy_CurrentHp <= 0)
            {
                m_enemyType = EnemyType.T_Dead;
                ShowPlaneByType(ShowType.T_None);
            }
    }

    private void UpdatePlane()
    {
        // Does nothing until CreateScanPlane has cached the head, so LateUpdate can run before
        // setup. The marker sits 0.5 units above the hit point.
        if (m_head)
        {
            transform.position = m_head.transform.position + Vector3.up * 0.5f;
            m_transform.LookAt(Camera.main.transform.position);
        }
    }
}
