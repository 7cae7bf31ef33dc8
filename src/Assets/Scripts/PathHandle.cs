/*
 * Moves an object along an arc to a point and then removes it. A DOPATHHANDLE event sent to the
 * object calls DoParabolicMove, which plays a throw sound, measures the straight-line distance and
 * starts the ParabolicMove coroutine. Each frame that coroutine aims at the target, tilts upward
 * in proportion to the distance still left, and steps forward. On arrival it calls the optional
 * callback with args and hands the transform to ResoucesLoading for removal.
 */
using UnityEngine;
using System.Collections;

public class PathHandle : MonoBehaviour
{
	public delegate void Callback();

    public struct PathHandleinfo
    {
        public Vector3 m_target;
        public float m_speed;
    }
    public delegate void ArgCallback(object args);
    private Callback m_CallBack;
    private ArgCallback m_ArgCallBack;
    private Transform m_transform;

    void Awake()
    {
        m_transform = transform;
        vp_TargetEvent<PathHandleinfo, ArgCallback, object>.Register(this.gameObject, EventName.DOPATHHANDLE, DoParabolicMove);
    }

    private void OnDestroy()
    {
        vp_TargetEvent<PathHandleinfo, ArgCallback, object>.Unregister(this.gameObject, EventName.DOPATHHANDLE, DoParabolicMove);
    }

    void Start()
    {
    }

    /// <summary>
    /// 开始发射抛物线 参数为目的位置
    /// </summary>
    public void DoParabolicMove(PathHandleinfo _info, ArgCallback _call = null,object args = null)
    {
        AudioMusicManager.PlayEffectByID("Zombie_Throw_Att1", GetComponent<AudioSource>());

        float totalDist = Vector3.Distance(m_transform.position, _info.m_target);
        StartCoroutine(ParabolicMove(_info, totalDist, _call,args));
    }

    /// <summary>
    /// 抛物线效果
    /// </summary>
    /// <returns></returns>
    IEnumerator ParabolicMove(PathHandleinfo _info, float _dis, ArgCallback _call,object args = null)
    {
        bool move = true;
        while (move)
        {
            Vector3 targetPos = _info.m_target;
            m_transform.LookAt(targetPos);
            //计算已经走过的距离，从而转换成角度值，使之从抛物线的法线逐渐归为零  和　抛物线的最大值回归为零
            //当前物体到目标的距离　除除以　弹道的总距离　就是当前值的和弹道总距离的比例　（剩余行程路程与总距离的比值　)  计算出绕ｘ旋转的角度值　 设定　
            float angle = Mathf.Min(1, Vector3.Distance(m_transform.position, targetPos) / _dis) * 25;
            m_transform.rotation = m_transform.rotation * Quaternion.Euler(Mathf.Clamp(-angle, -42.0f, 42.0f), 0, 0);  //调整方向向量在发射时的方向  就是弹道的法线和射击后物体的朝向的问题

            float currentDist = Vector3.Distance(m_transform.position, _info.m_target);

            // Inside 0.5 units the loop still makes this last step and then ends.
            if (currentDist < 0.5f)
            {
                move = false;
            }

            // Capping the step at the remaining distance keeps a long frame from carrying the
            // object well past the target.
            m_transform.Translate(Vector3.forward * Mathf.Min(_info.m_speed * Time.deltaTime, currentDist));

            yield return null;
        }

        if (_call != null)
        {
            _call(args);
        }

        OnDestroyByCustom();
    }

    /// <summary>
    /// 删除自身
    /// </summary>
    public void OnDestroyByCustom()
    {
        ResoucesLoading.Instance.Remove(this.transform);
    }
}
