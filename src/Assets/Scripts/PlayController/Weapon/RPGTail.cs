using UnityEngine;

/// <summary>
/// 火箭尾焰
/// </summary>
public class RPGTail : MonoBehaviour
{
    /// <summary>
    /// Shows or hides the flame object together with its children.
    /// </summary>
    public void SetActivity(bool active)
    {
        gameObject.SetActive(active);
    }
}
