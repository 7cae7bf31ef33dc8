using UnityEngine;

/// <summary>
/// 命中信息
/// </summary>
public class Hit
{
    public Collider hit;
    public Vector3 hit_pos;
    public Vector3 hit_normal;
}
