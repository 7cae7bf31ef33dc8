/*
 * Drives a world-space plate above one enemy, showing name, level, a health fill and type icons.
 * It stays inert until the ENEMY_NAME_CREATE event hands it an EnemyModel. Create then caches the
 * children, fills the texts and subscribes to the enemy's aim (SIGHTENEMY) and health
 * (CHANGEENEMYHP) events. At most every 0.1 s, LateUpdate moves the plate over the enemy's hit
 * point, turns it toward the main camera and picks which panels are visible. In DARK_KILL mode, an
 * aim held for m_ScanTime with the sniper and m_IsFirst set completes a scan and reveals the plate
 * as target or non-target. In other modes, aim and remaining health choose between the full plate
 * and the small icon.
 */
using UnityEngine;
using UnityEngine.UI;

//挂载到的實例

public class NamePlate : MonoBehaviour
{
    private enum EnemyState
    {
        T_None = 0,
        T_Scaning,
        T_NotTarget ,
        T_Target,
        T_Dead
    }
    private EnemyModel m_enemyModel;

    private Transform m_namePlate;

    private Text m_nameT;
    private Text m_levelT;
    private Image m_bloodImg;
    private Transform m_head;

    /// <summary>
    /// 1 while the enemy is aimed at, 0 otherwise; written by Aimed and read on every plate update.
    /// </summary>
    private int m_lastAimed;

    Transform m_eiconbg;
    Vector3 m_Rotate;

    private GameModeManager.E_MODE m_CurMode;

    private Transform eiconNotTarget;
    private Transform eiconTarget;

    public PlayerData m_PlayerData;
    /// <summary>
    /// Set only by ScanDone; nothing in this class resets it, so once a scan completes it stays
    /// complete.
    /// </summary>
    private bool m_IsScanDone = false;
    private ScanEnemyUI m_ScanUI;
    private float m_ScanTime;

    public Texture2D m_tex;

    private EnemyState m_enemyState = EnemyState.T_None;

    /// <summary>
    /// Earliest time the next throttled update may run; LateUpdate moves it 0.1 s ahead each time
    /// it fires.
    /// </summary>
    float m_time;
    void Awake()
    {
        m_time = Time.time;
        vp_TargetEvent<EnemyModel>.Register(transform, EventName.ENEMY_NAME_CREATE, Create);
    }

    /// <summary>
    /// Create EnemyName
    /// </summary>
    void Create(EnemyModel e)
    {
        // Runs when ENEMY_NAME_CREATE is sent to this transform. Both panels start hidden, and the
        // first throttled update decides what shows.
        m_CurMode = (GameModeManager.E_MODE)GameModeManager.GameMode;
        m_PlayerData = vp_GlobalEventReturn<PlayerData>.Send(EventName.GETPLAYERDATA);
        m_enemyState = EnemyState.T_None;
        Transform trans = vp_GlobalEventReturn<Transform>.Send(EventName.SCANENEMYTYPE);
        if (trans)
            m_ScanUI = trans.GetComponent<ScanEnemyUI>();
        m_ScanTime = 2.0f;
        m_enemyModel = e;
        m_head = m_enemyModel.HitPoint.transform;
        m_namePlate = transform.Find("namePlate");
        m_namePlate.gameObject.SetActive(false);
        m_eiconbg = transform.Find("EiconbgCav");
        m_eiconbg.gameObject.SetActive(false);
        Transform nameTr = m_namePlate.transform.Find("Panel/name");
        m_nameT = nameTr.GetComponent<Text>();
        Transform levelTr = m_namePlate.transform.Find("Panel/level");
        m_levelT = levelTr.GetComponent<Text>();
        Transform bloodTr = m_namePlate.transform.Find("Panel/blood");
        m_bloodImg = bloodTr.GetComponent<Image>();
        m_bloodImg.fillAmount = 1f;
        Transform namePlateBg = m_namePlate.transform.Find("EiconbgPanel");
        ShowIcon(namePlateBg);
        // In DARK_KILL the icon panel inside the plate stays active whatever ShowIcon chose,
        // because the target and non-target markers live in it.
        if (m_CurMode == GameModeManager.E_MODE.DARK_KILL)
        {
            namePlateBg.gameObject.SetActive(true);
        }
        eiconNotTarget = namePlateBg.Find("eiconNotTarget");
        eiconTarget = namePlateBg.Find("eiconTarget");
        Transform eiconBg = m_eiconbg.transform.Find("EiconbgPanel");
        ShowIcon(eiconBg);

        vp_TargetEvent<int>.Register(m_enemyModel.gameObject, EventName.SIGHTENEMY, Aimed);
        vp_TargetEvent<float>.Register(m_enemyModel.gameObject, EventName.CHANGEENEMYHP, ChangeHP);

        m_nameT.text = m_enemyModel.enemy_name;
        m_levelT.text = string.Format("{0}{1}", "等级 ", m_enemyModel.enemy_LV);
        this.m_Rotate = new Vector3(0, 180, 0);

        // When CurModeType is 0, a boss gets no plate: the whole object is deactivated, so its
        // updates stop.
        if ((int)GlobalData.CurModeType == 0)
        {
            if (e.IsBoss() == true)
                gameObject.SetActive(false);
            else
                gameObject.SetActive(true);
        }
        else
            gameObject.SetActive(true); 
    }

    // 根据不同类型显示 哨兵fire sentry元素lave 吉云坦　巢穴nest  战斗石球马达 歪脖子warning
    void ShowIcon(Transform eiconbgPanel)
    {
        int enemyType = m_enemyModel.enemy_type;

        // Types 2, 3, 4 and 6 each have a child icon named after the number; for example, type 3
        // shows "eicon3". Any other type hides the whole panel.
        switch (enemyType)
        {
            case 6:
            case 3:
            case 2:
            case 4:
                eiconbgPanel.gameObject.SetActive(true);
                Transform eicon = eiconbgPanel.Find("eicon"+ enemyType);
                eicon.gameObject.SetActive(true);
                break;
            default:
                eiconbgPanel.gameObject.SetActive(false);
                break;
        }
    }



    private void ChangeHP(float _hp)
    {
        // Health fraction clamped to 0..1; for example, 30 of 120 gives 0.25, and a negative value
        // gives an empty bar.
        m_bloodImg.fillAmount = Mathf.Min(1f, Mathf.Max(0f, _hp / m_enemyModel.enemy_HP));
    }

     
    void LateUpdate()
    {
        if (gameObject.activeSelf == false)
            return;

        // Throttles the plate work to about ten runs per second instead of every frame.
        if (Time.time > m_time)
        {
            m_time = Time.time + 0.1f;
            ScheduleShow(); 
        }
    }
     

    protected void ScheduleShow()
    {
        if (!m_enemyModel || !m_enemyModel.Loaded)
        {
            return;
        }
        UpdatePR(this.transform);

        if(m_CurMode == GameModeManager.E_MODE.DARK_KILL)
        {
            UpdatePlteDarkKillType();
        }
        else
        {
            UpdatePlateNorType();
        }

        if (m_enemyModel.Enemy_CurrentHp <= 0)
        {
            if (m_eiconbg.gameObject.activeSelf)
            {
                m_eiconbg.gameObject.SetActive(false);
            }
            if (m_namePlate.gameObject.activeSelf)
            {
                m_namePlate.gameObject.SetActive(false);
            }
        }
    }

    private void UpdatePlteDarkKillType()
    {
        // Before the scan completes, both T_Scaning and T_None fall to the default branch of
        // ShowScanBytype, so the plate stays hidden whether or not the enemy is aimed at.
        if(!m_IsScanDone)
        {
            if (m_lastAimed == 1)
            {
                ShowScanBytype(EnemyState.T_Scaning);
            }
            else if (m_lastAimed == 0)
            {
                ShowScanBytype(EnemyState.T_None);
            }
        }
        else
        {
            // After the scan, switching away from the sniper or clearing m_IsFirst blanks the
            // shared scan UI.
            if(m_PlayerData.WeaponData.wpn_type != (int)GameDefine.EN_WPN_TYPE.E_SNIPE || !m_PlayerData.m_IsFirst)
            {
                m_ScanUI.ShowScanUI(ScanEnemyUI.EnemyType.T_None);
            }
        }

        // Once an ESCAPEENMEY enemy dies its warning is taken down; while it lives, the warning
        // goes up as soon as the player has shot.
        if (m_enemyModel.Enemy_CurrentHp <= 0)
        {
            m_ScanUI.ShowScanUI(ScanEnemyUI.EnemyType.T_None);
            if(m_enemyModel.enemy_type == (int)EnemyModel.E_ENEMY_TYPE.ESCAPEENMEY)
            {
                m_ScanUI.ShowWarning(false);
            }
        }
        else if(m_enemyModel.enemy_type == (int)EnemyModel.E_ENEMY_TYPE.ESCAPEENMEY)
        {
            if(PlayerDataManager.GetInstance().m_IsPlayerShoot == true)
            {
                m_ScanUI.ShowWarning(true);
            }
        }

        if(m_PlayerData.m_IsFirst && m_PlayerData.WeaponData.wpn_type == (int)GameDefine.EN_WPN_TYPE.E_SNIPE)
        {
            m_ScanUI.ShowKillNum(false);
        }
        else
        {
            m_ScanUI.ShowKillNum(true);
        }
    }

    private void UpdatePlateNorType()
    {
        // When not aimed, only the small icon shows while Enemy_CurrentHp / enemy_HP is above
        // 0.15. Below that, a living enemy gets the full plate with its bar instead.
        if (m_lastAimed == 0)
        {
            //隐藏 1/3提示
            if (m_enemyModel.Enemy_CurrentHp / m_enemyModel.enemy_HP > 0.15f)
            {
                if (m_namePlate.gameObject.activeSelf)
                {
                    m_namePlate.gameObject.SetActive(false);
                }
                if (!m_eiconbg.gameObject.activeSelf)
                {
                    m_eiconbg.gameObject.SetActive(true);
                }
            }
            else if (m_enemyModel.Enemy_CurrentHp > 0)
            {
                if (!m_namePlate.gameObject.activeSelf)
                {
                    m_namePlate.gameObject.SetActive(true);
                }
                if (m_eiconbg.gameObject.activeSelf)
                {
                    m_eiconbg.gameObject.SetActive(false);
                }
            }
        }
        else
        {
            // When aimed, the full plate is forced on, and the icon is hidden only on the update
            // that turns the plate on.
            if (!m_namePlate.gameObject.activeSelf)
            {
                m_namePlate.gameObject.SetActive(true);
                m_eiconbg.gameObject.SetActive(false);
            }
        }
    }

    void UpdatePR(Transform t)
    {
        // Enemy types 13, 14 and 21 get the plate 1.2 units above the hit point; all others get
        // 0.55.
        if ((13 == m_enemyModel.enemy_type) || 
            (14 == m_enemyModel.enemy_type) ||
             (21 == m_enemyModel.enemy_type))
        {
            t.position = m_head.position + (Vector3.up * 1.2f);
        }
        else
        {
            t.position = m_head.position + (Vector3.up * 0.55f);
        }

        // LookAt points the plate's forward axis at the camera. m_Rotate then turns it half a turn
        // about its own Y axis, so the forward axis ends up pointing away from the camera.
        if (Camera.main)
        {
            t.LookAt(Camera.main.transform.position);
        }
        


        //rotate
        t.Rotate(m_Rotate);
    }


    protected void Aimed(int aimed)
    {
        if (m_CurMode == GameModeManager.E_MODE.DARK_KILL)
        {
            // In DARK_KILL only the sniper with m_IsFirst set can scan; any other weapon counts as
            // not aiming.
            if (m_PlayerData.WeaponData.wpn_type != (int)GameDefine.EN_WPN_TYPE.E_SNIPE || !m_PlayerData.m_IsFirst)
            {
                m_lastAimed = 0;
                return;
            }

            m_lastAimed = aimed;

            // Once the scan has a result, aiming only shows that result on the shared scan UI. The
            // cast maps by number, so EnemyState and ScanEnemyUI.EnemyType must keep matching
            // values.
            if (m_enemyState == EnemyState.T_Target || m_enemyState == EnemyState.T_NotTarget || m_enemyState == EnemyState.T_Dead)
            {
                if (m_ScanUI)
                {
                    if (aimed == 1)
                    {
                        m_ScanUI.ShowScanUI((ScanEnemyUI.EnemyType)m_enemyState);
                    }
                    else
                    {
                        m_ScanUI.ShowScanUI(ScanEnemyUI.EnemyType.T_None);
                    }
                }
                return;
            }

            if (aimed == 1)
            {
                if (m_ScanUI)
                {
                    m_ScanUI.ShowScanUI(ScanEnemyUI.EnemyType.T_Scaning);
                }
            }
            else
            {
                if (m_ScanUI)
                {
                    m_ScanUI.ShowScanUI(ScanEnemyUI.EnemyType.T_None);
                }
            }

            if (m_lastAimed == 1)
            {
                // The T_Scaning check keeps repeated aim events from starting a second 2 s timer
                // while one is running.
                if (!m_IsScanDone && m_enemyState != EnemyState.T_Scaning)
                {
                    m_enemyState = EnemyState.T_Scaning;
                    TimerUtil.In(m_ScanTime, ScanDone);
                }
            }
            else
            {
                // Losing aim drops the state back to T_None, so the next aim starts a new scan. It
                // also calls TimerUtil.CancelAll keyed by the name ScanDone.
                m_enemyState = EnemyState.T_None;
                TimerUtil.CancelAll("ScanDone");
            }
        }
        else
        {
            m_lastAimed = aimed;
        }
    }

    private void ScanDone()
    {
        // Timer callback: an ESCAPEENMEY enemy becomes T_Target and every other type becomes
        // T_NotTarget. ShowScanBytype then reveals the plate with the matching marker.
        m_IsScanDone = true;
        if (m_enemyModel.enemy_type == (int)EnemyModel.E_ENEMY_TYPE.ESCAPEENMEY)
        {
            m_enemyState = EnemyState.T_Target;
        }
        else
        {
            m_enemyState = EnemyState.T_NotTarget;
        }
        ShowScanBytype(m_enemyState);
    }

    private void ShowScanBytype(EnemyState _type)
    {
        switch (_type)
        {
            case EnemyState.T_Target:
                // Acts only while the plate is hidden, so the marker is chosen when the plate is
                // revealed and left alone while it stays up.
                if (!m_namePlate.gameObject.activeSelf)
                {
                    m_namePlate.gameObject.SetActive(true);
                    m_eiconbg.gameObject.SetActive(true);
                    eiconTarget.gameObject.SetActive(true);
                    eiconNotTarget.gameObject.SetActive(false);
                }
                break;
            case EnemyState.T_NotTarget:
                if (!m_namePlate.gameObject.activeSelf)
                {
                    m_namePlate.gameObject.SetActive(true);
                    m_eiconbg.gameObject.SetActive(true);
                    eiconTarget.gameObject.SetActive(false);
                    eiconNotTarget.gameObject.SetActive(true);
                }
                break;
            default:
                if (m_namePlate.gameObject.activeSelf)
                {
                    m_namePlate.gameObject.SetActive(false);
                    m_eiconbg.gameObject.SetActive(false);
                }
                break;
        }
    }

    protected void OnDestroy()
    {
        vp_TargetEvent<EnemyModel>.Unregister(transform, EventName.ENEMY_NAME_CREATE, Create);
        // The enemy handlers are removed only if the enemy object still exists, because Unity's
        // null check is true for a destroyed one.
        if (m_enemyModel)
        {
            vp_TargetEvent<int>.Unregister(m_enemyModel.gameObject, EventName.SIGHTENEMY, Aimed);
            vp_TargetEvent<float>.Unregister(m_enemyModel.gameObject, EventName.CHANGEENEMYHP, ChangeHP);
        }
    }
}
