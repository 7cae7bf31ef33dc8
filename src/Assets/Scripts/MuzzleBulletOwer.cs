/*
 * Answers the global FIREOBJ query with the transform of the object it sits on, registering in
 * Awake and unregistering on destroy. A query sent before Start runs gets null, since the cached
 * transform is only set there.
 */
using UnityEngine;
//挂在枪口火焰上面
public class MuzzleBulletOwer : MonoBehaviour
{
    private Transform m_transform;

	void Awake ()
    {
        vp_GlobalEventReturn<Transform>.Register(EventName.FIREOBJ, GetBulletOwer);
	}
    
	void Start () 
    {
        m_transform = transform;
	}

    private void OnDestroy()
    {
        vp_GlobalEventReturn<Transform>.Unregister(EventName.FIREOBJ, GetBulletOwer);
    }

    /// <summary>
    /// 发射的对象
    /// </summary>
    private Transform GetBulletOwer()
    {
        return m_transform;
    }
}
