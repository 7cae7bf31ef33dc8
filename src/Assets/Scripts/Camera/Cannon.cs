/*
 * Drives a cannon turret that sweeps its barrel, picks the nearest active enemy and aims or fires
 * at it. Awake caches transforms, attaches a gunfire effect under the RightHand child if there is
 * one, assigns a shared behavior tree, and loads a default item's attack angle, range and weapon.
 * ChangeCannonState is the single command entry. A Scan call stores the chosen target in
 * m_scanTarget, and later Aim and Fire calls act on that stored target, so they do nothing until a
 * Scan has found one. m_IsScanTurret decides whether Scan also steps the sweep; Lock, Scan and
 * SetIsScan set it.
 */
using UnityEngine;
using System.Collections.Generic;
using BehaviorDesigner.Runtime;

/// <summary>
/// 大炮
/// </summary>
public class Cannon : MonoBehaviour
{

    /// <summary>
    /// Origin used for enemy distances in GetScanTarget.
    /// </summary>
    public Transform m_transform;

    public Transform m_CannonTransform;

    /// <summary>
    /// 炮管
    /// </summary>
    public Transform m_Turrettransform;

    /// <summary>
    /// 炮口
    /// </summary>
    public Transform m_Targettransform;

    public Transform m_scanTarget;

    public Vector3 m_ScanLimitUD;
    /// <summary>
    /// x is the lowest and y the highest local yaw of the sweep, in degrees; eulerAngles.y reports
    /// 0–360, so the limits must be given in that range.
    /// </summary>
    public Vector3 m_ScanLimitLF;
    /// <summary>
    /// Yaw computed by the latest sweep step, after clamping.
    /// </summary>
    public float m_CurScanAngle;

    /// <summary>
    /// Replaced by the active-enemy list on every GetScanTarget call; GetCheckResoult reports
    /// whether it is non-empty.
    /// </summary>
    public List<Transform> m_AllTargets = new List<Transform>();

    /// <summary>
    /// When false, UpdateTurret skips the sweep step but still looks for a target.
    /// </summary>
    bool m_IsScanTurret = true;

    /// <summary>
    /// Sweep direction, +1 or -1; it flips when a step passes a limit.
    /// </summary>
    int m_ScanDir = 1;

    private static string DEFAULT_ITEMID = "801";

    private GameDefine.CannonState m_state;

    public bool m_IsCheckedtarget;
    /// <summary>
    /// Width of the attack wedge in degrees, from the item's atk_angle column.
    /// </summary>
    private float m_atkAngle;
    /// <summary>
    /// Length of the attack wedge, from the item's item_range column.
    /// </summary>
    private float m_atkDis;

    Shooter m_shooter;
    private WeaponData m_weaponData;

    private bool m_loaded;
    public bool Loaded
    {
        set { m_loaded = value; }
        get { return m_loaded; }
    }

    public WeaponData WeaponData
    {
        set { m_weaponData = value; }
        get { return m_weaponData; }
    }

    LaserOwer m_laserOwner;
    RightHand m_rhand;

    ItemUseData m_itemData;
    public ItemUseData ItemData
    {
        set { m_itemData = value; }
        get { return m_itemData; }
    }

    private int m_cannonType;
    public int CannonType
    {
        set { m_cannonType = value; }
        get { return m_cannonType; }
    }

    void Awake()
    {
        m_transform = transform;
        // The cannon type is the GameObject's layer number.
        m_cannonType = gameObject.layer;

        m_rhand = GetComponentInChildren<RightHand>();
        if (m_rhand)
        {
            // Puts the gunfire effect under the right hand with a fixed local offset and a 90°
            // pitch; its LaserOwer later becomes the laser's parent.
            GameObject laserEffect = Instantiate(Resources.Load("effect/ef_gunfire"), m_rhand.transform.position, m_rhand.transform.rotation) as GameObject;
            laserEffect.transform.SetParent(m_rhand.transform);
            laserEffect.transform.localPosition = new Vector3(0, -0.679f, 0.09f);
            laserEffect.transform.localRotation = Quaternion.Euler(new Vector3(90, 0, 0));
            laserEffect.transform.localScale = Vector3.one;
            m_laserOwner = laserEffect.GetComponentInChildren<LaserOwer>();
            m_shooter = GetComponentInChildren<Shooter>();
        }
        m_CannonTransform = transform;

        // Scanning, aiming and the wedge test all use this child, so the prefab must have it at
        // this path.
        m_Turrettransform = m_CannonTransform.Find("m010_cannon/up");
        m_Targettransform = null;

        SetBehavior();
        CreateWeapon();
    }

    void CreateWeapon()
    {
        m_loaded = true;
        //武器
        m_itemData = new ItemUseData();
        m_itemData.LoadDataById(DEFAULT_ITEMID);

        m_atkAngle = item_use.Instance().getFloatById(m_itemData.Item_ID, "atk_angle");
        m_atkDis = item_use.Instance().getFloatById(m_itemData.Item_ID, "item_range");

        if (m_rhand)
        {
            m_weaponData = new WeaponData();
            // The weapon id comes from the item's shot_wpn column.
            m_weaponData.LoadDataById(item_use.Instance().getById(m_itemData.Item_ID.ToString(), "shot_wpn"));
            // The shooter gets this cannon so that it can read WeaponData and ItemData.
            m_shooter.SetWeaponData(this);
            m_weaponData.CreateLaser(gameObject, m_laserOwner.transform);
        }
    }

    //炮台改变武器
    public void SetNewWeapon(string itemId) {

        // Reuses the objects from CreateWeapon, so Awake must have run first; without a RightHand
        // only the angle and range change.
        m_loaded = true;
        m_itemData.LoadDataById (itemId);

        m_atkAngle = item_use.Instance().getFloatById(m_itemData.Item_ID, "atk_angle");
        m_atkDis = item_use.Instance().getFloatById(m_itemData.Item_ID, "item_range");

        if (m_rhand)
        {
            m_weaponData.LoadDataById(item_use.Instance().getById(m_itemData.Item_ID.ToString(), "shot_wpn"));
            m_shooter.SetWeaponData(this);
        }
    }

    void SetBehavior()
    {
        BehaviorTree tree = GetComponent<BehaviorTree>();
        if (tree)
        {
            // Shares the cached tree that is stored under the CANNON enemy type.
            tree.ExternalBehavior = NS_AI.AIBehaviorTreeCache.Instance.Get((int)EnemyModel.E_ENEMY_TYPE.CANNON);
        }
    }
    public void ChangeCannonState(GameDefine.CannonState _state)
    {
        switch (_state)
        {
            case GameDefine.CannonState.S_Lock:
                // Lock stops the sweep but keeps the current target.
                m_IsScanTurret = false;
                break;
            case GameDefine.CannonState.S_UnLock:
                break;
            case GameDefine.CannonState.S_Scan:
                m_IsScanTurret = true;
                // Each Scan call moves the sweep one step and replaces the target, which may
                // become null.
                m_scanTarget = UpdateTurret();
                break;
            case GameDefine.CannonState.S_Idle:
                break;
            case GameDefine.CannonState.S_Fire:
                // Fire needs a target that a Scan kept in range.
                if (m_scanTarget != null)
                {
                    m_shooter.Fire();
                  
                    m_shooter.ShowEffect(0);
                }
                break;
            case GameDefine.CannonState.S_Aim:
                if (m_scanTarget != null)
                {
                    AimToTarget(m_scanTarget.position);
                }
                break;
            case GameDefine.CannonState.S_Die:
                break;
            default:
                break;
        }
    }

    public void SetIsScan(bool _value)
    {
        m_IsScanTurret = _value;
    }

    /// <summary>
    /// Reads an integer column of the current item.
    /// </summary>
    public int getValueByName(string name) {

        return item_use.Instance ().getIntById(m_itemData.Item_ID, name);
    }

    public bool GetCheckResoult()
    {
        if (m_AllTargets.Count > 0)
            return true;
        return false;
    }

    Transform UpdateTurret()
    {
            if (m_IsScanTurret)
            {
                // Steps one degree per call. With limits x=90, y=270, yaw 270 and direction +1,
                // the step gives 271, which is above 270, so the direction becomes -1 and the
                // clamp holds 270; the next call gives 269.
                m_CurScanAngle = 1 * m_ScanDir + m_Turrettransform.localRotation.eulerAngles.y;
                if (m_CurScanAngle > m_ScanLimitLF.y || m_CurScanAngle < m_ScanLimitLF.x)
                {

                    m_ScanDir *= -1;
                }
                m_CurScanAngle = Mathf.Clamp(m_CurScanAngle, m_ScanLimitLF.x, m_ScanLimitLF.y);
                m_Turrettransform.localRotation = Quaternion.Euler(m_Turrettransform.localRotation.eulerAngles.x, m_CurScanAngle, m_Turrettransform.localRotation.eulerAngles.z);
            }

            // The nearest enemy is kept only if it lies inside the attack wedge of the barrel.
            m_Targettransform = GetScanTarget();
            if (m_Targettransform != null && CheckTargetInTriangleArea(m_Turrettransform, m_Targettransform.position, m_atkAngle, m_atkDis))
            {

            }
            else
            {
                m_Targettransform = null;
            }
           
        return m_Targettransform;
    }
 public Transform GetScanTarget()
    {
        m_AllTargets = EnemyBornManager.Instance.GetActiveEnemys();
        int index = 0;
        // The index starts at 0, so entry 0 is returned when no non-null entry is closer than
        // 10000; on equal distances the earlier entry wins because the test is a strict less-than.
        float curdis = 10000;
        float dis = 0;
        if (m_AllTargets.Count > 0)
        {
            for (int i = 0; i < m_AllTargets.Count; i++)
            {
                if (m_AllTargets[i] != null)
                {
                    dis = Vector3.Distance(m_transform.position, m_AllTargets[i].transform.position);
                    if (dis < curdis)
                    {
                        index = i;
                        curdis = dis;
                    }
                }
             
              
            }
            return m_AllTargets[index].transform;
        }
      return null;  
    }

    void StartStopScan(bool _value)
    {
        m_IsScanTurret = _value;
    }

    void BackToNormal()
    {
        // Puts the barrel back at a local yaw of 180 with no pitch or roll.
        m_Turrettransform.localRotation = Quaternion.Euler(0, 180, 0);
    }

    public void AimToTarget(Vector3 _target)
    {
        // 朝向
        m_Turrettransform.LookAt(_target);
        // LookAt points local +Z at the target. Turning -90° about local X then points local -Y at
        // it, which is the barrel axis that CheckTargetInTriangleArea uses.
        m_Turrettransform.Rotate(-90, 0, 0);
    }

    /// <summary>
    /// 判断目标是否视野范围内
    /// </summary>
    bool CheckTargetInTriangleArea(Transform _self, Vector3 _target, float _angle, float _distance)
    {
        // p1 is the tip of the centre line, on the barrel's local down axis at full range.
        Vector3 p1 = _self.position + _self.rotation * Vector3.down * _distance;
        Debug.DrawLine(_self.position, p1, Color.red);
        //计算半角
        Quaternion q1 = Quaternion.Euler(_self.rotation.eulerAngles.x, _self.rotation.eulerAngles.y - _angle / 2, _self.rotation.eulerAngles.z);
        Quaternion q2 = Quaternion.Euler(_self.rotation.eulerAngles.x, _self.rotation.eulerAngles.y + _angle / 2, _self.rotation.eulerAngles.z);
        Vector3 p2 = _self.position + q1 * Vector3.down * _distance;
        Vector3 p3 = _self.position + q2 * Vector3.down * _distance;
        Debug.DrawLine(_self.position, p2, Color.red);
        Debug.DrawLine(_self.position, p3, Color.red);
        Debug.DrawLine(p1, p2, Color.red);
        Debug.DrawLine(p1, p3, Color.red);

        // The area is the quadrilateral self–p2–p1–p3, tested as two triangles that share self and
        // p1, not as a circular sector. Points past the chords p1–p2 and p1–p3 fail even when they
        // are nearer than the range.
        if (CheckPointInTriangle(_target, _self.position, p1, p3) || CheckPointInTriangle(_target, _self.position, p2, p1))
        {
            return true;
        }

        return false;

    }

    bool CheckPointInTriangle(Vector3 _target, Vector3 _P0, Vector3 _P1, Vector3 _P2)
    {
        // The test drops height, so a target passes at any elevation if its XZ position is inside.
        Vector2 tar = new Vector2(_target.x, _target.z);
        Vector2 p0 = new Vector2(_P0.x, _P0.z);
        Vector2 p1 = new Vector2(_P1.x, _P1.z);
        Vector2 p2 = new Vector2(_P2.x, _P2.z);
        if (GameCommomHandle.GetInstance().CheckPointInTriangle(tar, p0, p1, p2))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Shoelace formula: for (0,0), (2,0), (0,2) the sum is 4, which gives an area of 2.
    /// </summary>
    float triangleArea(float v0x, float v0y, float v1x, float v1y, float v2x, float v2y)
    {
        //计算三角形面积
        return Mathf.Abs((
          v0x * v1y + v1x * v2y + v2x * v0y - v1x * v0y - v2x * v1y - v0x * v2y) / 2);
    }
}
