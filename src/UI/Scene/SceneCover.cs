using UnityEngine;

/// <summary>
/// Marker component that gives a scene cover object a public integer m_tag, 0 by default.
/// </summary>
public class SceneCover : MonoBehaviour {
    public int m_tag = 0;
}
