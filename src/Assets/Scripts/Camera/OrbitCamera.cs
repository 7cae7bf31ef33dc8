/*
 * Plays or stops clips on the first Animation found on this object or its children, and does
 * nothing if there is none.
 */
using UnityEngine;

/// <summary>
/// 镜头动画
/// </summary>
public class OrbitCamera : MonoBehaviour
{
    public void PlayAni(string name)
    {
        Animation ani = GetComponentInChildren<Animation>();
        if (ani)
        {
            ani.Play(name);
        }
    }

    public void StopAni()
    {
        Animation ani = GetComponentInChildren<Animation>();
        if (ani)
        {
            ani.Stop();
        }
    }
}
