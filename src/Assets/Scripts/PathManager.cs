/*
 * Collects every active scene object whose name contains "blindage_" as waypoints, in the order
 * FindObjectsOfType returns them. This happens in Start and again on every gizmo draw. Getters
 * return the waypoint positions by index. In the editor, the path is drawn as a Catmull-Rom curve,
 * with cubes at both ends and spheres at the inner points.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// 路径点管理器
/// </summary>
public class PathManager : MonoBehaviour
{
    public Transform[] m_WayPointsTr;
    public Vector3[] m_WayPointVct;
    public Color m_ColorLine = new Color(1f, 0, 1, 0.5f);
    public Color m_ColorPoint = new Color (1f, 0.5f, 0.5f, 0.5f);
    public Vector3 m_ObjSize = new Vector3(0.7f, 0.7f, 0.7f);
    public float m_Radius = 0.4f;
    public int m_EnemyType;

    private List<GameObject> m_targetObj = new List<GameObject>();

    void Awake()
    {
    }

    void OnDestroy()
    {
    }

    // Use this for initialization
    void Start()
    {
        InitAllPoints();
    }

    public Vector3 GetlastPoint()
    {
        return m_WayPointsTr[m_WayPointsTr.Length - 1].position;
    }

    /// <summary>
    /// Indices at or past the last waypoint return the last one. For example, with four points,
    /// index 2 gives point 2, and 3 or 7 give point 3. With no waypoints, this and GetlastPoint
    /// index -1 and throw.
    /// </summary>
    public Vector3 GetMovePoint(int _index)
    {
        if (_index < m_WayPointsTr.Length - 1)
        {
            return m_WayPointsTr[_index].position;
        }
        else
        {
            return m_WayPointsTr[m_WayPointsTr.Length - 1].position;
        }
    }

	private void InitAllPoints ()
	{
        GetObjectByContainStr("blindage_");

        m_WayPointsTr = new Transform[m_targetObj.Count];

        for (int i = 0; i < m_targetObj.Count; i++)
        {
            m_WayPointsTr[i] = m_targetObj[i].transform;
        }
    }

    /// <summary>
    /// The match is a case-sensitive substring test. Results replace the previous list.
    /// </summary>
    void GetObjectByContainStr(string _str)
    {
        m_targetObj.Clear();
        var _objs = FindObjectsOfType(typeof(GameObject));
        for (int i = 0; i < _objs.Length; i++)
        {
            if (_objs[i].name.Contains(_str.ToString()))
            {
                m_targetObj.Add(_objs[i] as GameObject);
            }
        }
    }

    void OnDrawGizmos()
    {
        // Rescans the scene on every draw, so newly placed or renamed markers appear at once.
        InitAllPoints();
        m_WayPointVct = GetPathPoints();

        if (m_WayPointVct == null || m_WayPointVct.Length <= 0)
            return;

        Gizmos.color = m_ColorLine;
        Gizmos.DrawWireCube(m_WayPointVct[0], m_ObjSize);
        Gizmos.DrawWireCube(m_WayPointVct[m_WayPointVct.Length - 1], m_ObjSize);

        Gizmos.color = m_ColorPoint;
        for (int i = 1; i < m_WayPointVct.Length - 1; i++)
        {
            Gizmos.DrawWireSphere(m_WayPointVct[i], m_Radius);
        }

        // With a single point, DrawStraight's loop runs zero times, so only the end cube is drawn.
        if (m_WayPointVct.Length >= 2)
        {
            DrawCurved(m_WayPointVct);
        }
        else
        {
            DrawStraight(m_WayPointVct);
        }
    }


    //直线绘制路径
    public static void DrawStraight(Vector3[] waypoints)
    {
        for (int i = 0; i < waypoints.Length - 1; i++)
        {
            Gizmos.DrawLine(waypoints[i], waypoints[i + 1]);
        }
    }

    //曲线插值算法
    public static void DrawCurved(Vector3[] waypoints)
    {
        //插值曲线

        Vector3[] gizmoPoints = new Vector3[waypoints.Length + 2];
        // Waypoints shift one slot right to make room for the padding points. For example, A,B,C
        // becomes B,A,B,C,C, which gives the curve a control point before the first waypoint and
        // after the last.
        waypoints.CopyTo(gizmoPoints, 1);

        gizmoPoints[0] = waypoints[1];
        gizmoPoints[gizmoPoints.Length - 1] = gizmoPoints[gizmoPoints.Length - 2];


        Vector3[] vct = null;
        Vector3 lastPos;

        // Ten samples per padded point: five points give 50 segments and 51 samples.
        int lineLength = gizmoPoints.Length * 10;
        vct = new Vector3[lineLength + 1];

        for (int i = 0; i <= lineLength; i++)
        {
            float rate = i / (float)lineLength;
            lastPos = GetPoint(gizmoPoints, rate);
            vct[i] = lastPos;
        }

        Vector3 prevPos = vct[0];
        for (int i = 1; i < vct.Length; i++)
        {
            lastPos = vct[i];
            Gizmos.DrawLine(lastPos, prevPos);
            prevPos = lastPos;
        }
    }

    /// <summary>
    /// Evaluates a Catmull-Rom spline over gizmoPoints.Length - 3 spans, with each span passing
    /// from p1 at deltaT 0 to p2 at 1. For example, with 5 points there are 2 spans: t = 0.75 gives
    /// span 1 with deltaT 0.5. At t = 1 the span index is clamped to 1 with deltaT 1, which returns
    /// the final waypoint.
    /// </summary>
    public static Vector3 GetPoint(Vector3[] gizmoPoints, float t)
    {
        int vectNum = gizmoPoints.Length - 3;

        int lay = (int)Mathf.Floor(t * vectNum);

        int incLay = vectNum - 1;
        if (incLay > lay)
            incLay = lay;
        //进阶程度
        float deltaT = t * vectNum - incLay;

        Vector3 p0 = gizmoPoints[incLay];
        Vector3 p1 = gizmoPoints[incLay + 1];
        Vector3 p2 = gizmoPoints[incLay + 2];
        Vector3 p3 = gizmoPoints[incLay + 3];


        return .5f * ((-p0 + 3f * p1 - 3f * p2 + p3) * (deltaT * deltaT * deltaT)
                     + (2f * p0 - 5f * p1 + 4f * p2 - p3) * (deltaT * deltaT)
                     + (-p0 + p2) * deltaT
                     + 2f * p1);
    }

    /// <summary>
    /// Sums straight segment lengths, not the curve length. Fewer than two points give 0.
    /// </summary>
    public static float GetPathLength(Vector3[] waypoints)
    {
        float pathLength = 0;
        for (int i = 0; i < waypoints.Length - 1; i++)
        {
            pathLength += Vector3.Distance(waypoints[i], waypoints[i + 1]);
        }
        return pathLength;
    }

    /// <summary>
    /// Returns a fresh snapshot of the current positions, or null when there are no waypoints.
    /// </summary>
    public virtual Vector3[] GetPathPoints()
    {
        if (m_WayPointsTr != null && m_WayPointsTr.Length > 0)
        {
            Vector3[] _vectPoints = new Vector3[m_WayPointsTr.Length];
            for (int i = 0; i < m_WayPointsTr.Length; i++)
            {
                _vectPoints[i] = m_WayPointsTr[i].position;
            }
            return _vectPoints;
        }

        return null;
    }
}
