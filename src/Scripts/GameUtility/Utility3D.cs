/*
 * Compares the horizontal distance of two points, ignoring height: (0,5,0) and (3,0,4) are 5
 * apart.
 */
using UnityEngine;

public static class Utility3D
{
    //水平面(XZ)上两点距离是否在范围内
    public static bool WithinRange(Vector3 a, Vector3 b, float range, out float distanceXZ)
    {
        a.y = 0f;
        b.y = 0f;
        distanceXZ = Vector3.Distance(a, b);
        return distanceXZ <= range;
    }
}
