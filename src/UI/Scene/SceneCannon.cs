using UnityEngine;

/// <summary>
/// Marker component that gives a scene cannon object a public integer m_tag, 0 by default.
/// </summary>
public class SceneCannon : MonoBehaviour {
    public int m_tag = 0;
}
