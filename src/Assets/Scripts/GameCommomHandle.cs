/*
 * Moves or turns one transform step by step on TimerUtil ticks and runs a callback once it is
 * close to the target, and also offers a point-in-triangle test and a gray material for UI images.
 * One lazily created instance is shared, and position and rotation tweens use the same target,
 * counter and callback fields, so starting any tween replaces the state of one still running.
 * Callbacks fire once and are then cleared, while ticking goes on until the counter runs out.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameCommomHandle
{
    Transform m_TargetTransform = null;
    Vector3 m_targetVector3 = Vector3.zero;

    float m_TimeCount = 0f;
    float m_PreTime = 0f;

    public delegate void Callback();
    Callback m_CallBack = null;
    public delegate void ArgCallback(object args);
    ArgCallback m_ArgCallBack = null;
    object m_Arguments = null;

    Quaternion m_TargetRotation = Quaternion.identity;

    Quaternion m_PreRotation = Quaternion.identity;
    Vector2 _TA = Vector2.zero;
    Vector2 _TB = Vector2.zero;
    Vector2 _TC = Vector2.zero;
    static GameCommomHandle m_GameHandle = null;
    GameCommomHandle()
    {

    }
    public static GameCommomHandle GetInstance()
    {
        if (m_GameHandle == null)
        {
            m_GameHandle = new GameCommomHandle();
        }
        return m_GameHandle;
    }
    /// <summary>
    /// time is both the first lerp factor and the tick budget; _pretime is subtracted from it on
    /// every tick.
    /// </summary>
    public void LerpPosition(Transform _transform, Vector3 _target, float time, float _pretime, Callback func)
    {
        m_CallBack = func;
        m_TargetTransform = _transform;
        m_targetVector3 = _target;
        m_TimeCount = time;
        m_PreTime = _pretime;
        TimerUtil.InSchedule(0, PositionUpdate, m_PreTime);
    }
    public void LerpPosition(Transform _transform, Vector3 _target, float time, float _pretime, ArgCallback func, object arguments)
    {
        m_CallBack = null;
        m_ArgCallBack = func;
        m_Arguments = arguments;
        m_TargetTransform = _transform;
        m_targetVector3 = _target;
        m_TimeCount = time;
        m_PreTime = _pretime;
        TimerUtil.InSchedule(0, PositionUpdate, m_PreTime * Time.timeScale);
    }
    public void LerpPosition(Transform _transform, Vector3 _target, float time, float _pretime)
    {
        LerpPosition(_transform, _target, time, _pretime, (Callback)null);
    }
    public void CancelLerpPosition()
    {
        TimerUtil.CancelAll("PositionUpdate");
    }
    /// <summary>
    /// The lerp factor is the remaining count, clamped by Vector3.Lerp to 0..1, so a count of 1 or
    /// more snaps straight to the target. Example with time 0.5 and _pretime 0.1: ticks use factors
    /// 0.5, 0.4, 0.3, 0.2, 0.1 and the schedule is cancelled after about the fifth tick.
    /// </summary>
    void PositionUpdate()
    {
        m_TargetTransform.localPosition = Vector3.Lerp(m_TargetTransform.localPosition, m_targetVector3, m_TimeCount);
        if (Vector3.Distance(m_TargetTransform.localPosition,m_targetVector3)<0.5f)
        {
            // Here the argument callback runs only when arguments are non-null, whereas
            // RotationUpdate calls it even with null arguments.
            if (m_Arguments != null && m_ArgCallBack != null)
            {
                m_ArgCallBack(m_Arguments);
            }
            if (m_CallBack != null)
            {
                m_CallBack();
            }
            // Clearing both stops repeat calls on later ticks that are still within 0.5 units.
            m_ArgCallBack = null;
            m_CallBack = null;
        }
        m_TimeCount -= m_PreTime;
        if (m_TimeCount <= 0)
        {
            TimerUtil.CancelAll("PositionUpdate");
        }
        
    }
    /// <summary>
    /// 检测点是否在三角形内
    /// </summary>
    /// <param name="_T">检测点</param>
    /// <param name="_A">三角点</param>
    /// <param name="_B">三角点</param>
    /// <param name="_C">三角点</param>
    /// <returns></returns>
    public bool CheckPointInTriangle(Vector2 _T, Vector2 _A, Vector2 _B, Vector2 _C)
    {
        // Each cross product's sign tells which side of a vertex pair the point lies on; inside
        // points give equal signs for either winding, and zero counts for both, so edge points
        // pass. Example A(0,0), B(1,0), C(0,1), T(0.25,0.25): crosses 0.25, 0.5, 0.25, so true.
        _TA = _T - _A;
        _TB = _T - _B;
        _TC = _T - _C;
        if ((CrossVector2(_TA, _TB) >= 0 && CrossVector2(_TB, _TC) >= 0 && CrossVector2(_TC, _TA) >= 0) ||
            (CrossVector2(_TA, _TB) <= 0 && CrossVector2(_TB, _TC) <= 0 && CrossVector2(_TC, _TA) <= 0))
        {
            return true;
        }
        return false;
    }
    float CrossVector2(Vector2 _v0, Vector2 _v1)
    {
        return _v0.x * _v1.y - _v0.y * _v1.x;
    }

    static Material m_GrayMaterial = null;
    public static void GrayImage(Image _image)
    {
        // Unity's bool conversion skips null or destroyed images; a failed load leaves the cache
        // null, so the next call tries again.
        if (_image)
        {
            if (m_GrayMaterial == null)
            {
                m_GrayMaterial = Resources.Load("GrayMaterial") as Material;
            }
            _image.material = m_GrayMaterial;
        }
    }
    public void CTLerpRotation(Transform _transform, Quaternion _target, float time, float _pretime)
    {
        CTLerpRotation(_transform, _target, time, _pretime, null);
    }
    public void CTLerpRotation(Transform _transform, Quaternion _target, float time, float _pretime, ArgCallback func)
    {
        CTLerpRotation(_transform, _target, time, _pretime, func, null);
    }
    public void CTLerpRotation(Transform _transform, Quaternion _target, float time, float _pretime, ArgCallback func, object arguments)
    {
        m_ArgCallBack = func;
        m_Arguments = arguments;
        m_CallBack = null;
        m_TargetTransform = _transform;
        m_TargetRotation = _target;
        m_TimeCount = time;
        m_PreTime = _pretime;
        TimerUtil.InSchedule(0, RotationUpdate, m_PreTime * Time.timeScale);
    }
    void RotationUpdate()
    {
        // Same clamped counter scheme as PositionUpdate; completion here means within 1 degree.
        m_TargetTransform.localRotation = Quaternion.Lerp(m_TargetTransform.localRotation, m_TargetRotation, m_TimeCount);
        if (Quaternion.Angle(m_TargetTransform.localRotation, m_TargetRotation) < 1)
        {
            if (m_ArgCallBack != null)
            {
                m_ArgCallBack(m_Arguments);
            }
            if (m_CallBack != null)
            {
                m_CallBack();
            }
            m_ArgCallBack = null;
            m_CallBack = null;
        }
        m_TimeCount -= m_PreTime;
        if (m_TimeCount <= 0)
        {
            TimerUtil.CancelAll("RotationUpdate");
        }
    }
}
