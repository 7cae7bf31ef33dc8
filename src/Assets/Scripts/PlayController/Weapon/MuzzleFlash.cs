using UnityEngine;

/// <summary>
/// 枪口火光：显示一下就隐藏
/// </summary>
public class MuzzleFlash : MonoBehaviour
{
    void OnEnable()
    {
        // Each enable hides it again after 0.05 s, so reactivating replays the flash.
        Invoke("Hide", 0.05f);
    }

    void Hide()
    {
        gameObject.SetActive(false);
    }
}
