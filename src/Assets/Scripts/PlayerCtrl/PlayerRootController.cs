/*
 * Moves the player root along a NavMesh toward PlayerData.m_TargetPos, turns it toward the
 * battleground center on request, and sways it while sniper aim is on. Awake caches components and
 * registers global-event handlers, which OnDestroy removes; Start fetches the shared PlayerData.
 * Update sends REACHTARGET once the agent has stood still near the end of a complete path, and
 * AGENTMOVE re-arms that check. FixedUpdate performs the smooth turn. The sniper sway is a
 * coroutine that restarts itself while aiming stays on.
 */
using UnityEngine;
using UnityEngine.AI;
using System.Collections;
using LogSystem;

public class PlayerRootController : MonoBehaviour
{
    /// <summary>
    /// Read by SniperShakeFrame to decide whether to start another sway cycle.
    /// </summary>
    protected bool m_IsShakeSnip = false;
    private Vector3 m_RootOrignAngle;

    public NavMeshAgent agent;

    Transform m_transform;

    private bool m_beginMove = true;
    private Vector3 m_curposition;
    /// <summary>
    /// Counts Update frames in which agent.nextPosition did not change. It is reset only by
    /// EventRun, not when the agent moves again.
    /// </summary>
    private int m_equCount = 0;
    PlayerData m_playerdata;
    public float m_SniperShake = 1;
    public float m_SniperShakeFactor = 1;

    private bool m_IsSmoothRotate = false;
    private Quaternion m_targetRotation;
    private Transform m_BattleCenter;
    private Vector3 m_relativePos = Vector3.zero;
    public int m_RotateTag;
    protected virtual void Awake()
    {
        m_transform = transform;
        agent = GetComponent<NavMeshAgent>();
        // Rotation is driven by this script, so the agent only handles movement.
        agent.updateRotation = false;
        vp_GlobalEvent<bool>.Register(EventName.SNIPERAIM, EventSniperAim);

        vp_GlobalEvent.Register(EventName.SLIDEBEGIN, EventSlideBegin);
        vp_GlobalEvent.Register(EventName.SLIDEEND, EventSlideEnd);

        vp_GlobalEvent.Register(EventName.AGENTMOVE, EventRun);

        vp_GlobalEvent<int>.Register(EventName.ROTATETOCENTER, EventRotateToCenter);
    }
    // Use this for initialization
    void Start()
    {
        m_RootOrignAngle = transform.localEulerAngles;
        m_playerdata = vp_GlobalEventReturn<PlayerData>.Send(EventName.GETPLAYERDATA);
    }

    void OnDestroy()
    {
        vp_GlobalEvent<bool>.Unregister(EventName.SNIPERAIM, EventSniperAim);

        vp_GlobalEvent.Unregister(EventName.SLIDEBEGIN, EventSlideBegin);
        vp_GlobalEvent.Unregister(EventName.SLIDEEND, EventSlideEnd);

        vp_GlobalEvent.Unregister(EventName.AGENTMOVE, EventRun);

        vp_GlobalEvent<int>.Unregister(EventName.ROTATETOCENTER, EventRotateToCenter);
    }



    /// <summary>
    /// 开始进行战斗场景 旋转
    /// </summary>
    /// <param name="_tag"></param>
    void EventRotateToCenter(int _tag)
    {
        // Tag 1 is ignored, and tag 2 also turns the camera root once this turn ends. Any other
        // tag just turns.
        if (_tag == 1)
        {
            return;
        }
        m_RotateTag = _tag;
        if (m_transform)
        {
            m_BattleCenter = vp_GlobalEventReturn<Transform>.Send(EventName.BATTLEGROUNDCENTER);
            if (m_BattleCenter)
            {
                m_IsSmoothRotate = true;
                // Lowering the center to this object's height makes LookRotation give a purely
                // horizontal turn. Note that this writes to the center's own transform.
                m_BattleCenter.position = new Vector3(m_BattleCenter.position.x, m_transform.position.y, m_BattleCenter.position.z);
                m_relativePos = m_BattleCenter.position - m_transform.position;
                m_targetRotation = Quaternion.LookRotation(m_relativePos);
                BattleUIManager.Instance.HideEventMask(false, BattleUIManager.HideMaskType.E_CameraRoot);
            }
            else
            {
            }
        }
    }

    void FixedUpdate()
    {
        if (m_IsSmoothRotate)
        {
            // Covers deltaTime * 5 of the remaining angle each step; at a 0.02 s fixed step that
            // is 10%. It stops within 1 degree, and touch input is disabled on every step of the
            // turn.
            m_transform.rotation = Quaternion.Lerp(transform.rotation, m_targetRotation, Time.deltaTime * 5);
            if (Quaternion.Angle(m_transform.rotation, m_targetRotation) < 1)
            {
                m_IsSmoothRotate = false;
                if (m_RotateTag == 2)
                {
                    CameraRootController tmpt = vp_GlobalEventReturn<CameraRootController>.Send(EventName.GETCAMARE);
                    tmpt.RotateToCenter();
                }
            }
            BattleUIManager.Instance.SetTouchEnable(false);
        }
        
    }

    void EventRun()
    {
        m_equCount = 0;
        m_beginMove = true;
    }

    protected virtual void EventSlideBegin()
    {

    }

    IEnumerator SlowSpeed(float _value)
    {
        float count = _value;
        Vector3 sp = agent.velocity;
        while (count > 0.1f)
        {
            sp /= 2;
            agent.velocity = sp;
            yield return null;
        }
    }

    protected virtual void EventSlideEnd()
    {

    }


    protected virtual void EventSniperAim(bool _value)
    {
        PlayerData playerdata = vp_GlobalEventReturn<PlayerData>.Send(EventName.GETPLAYERDATA);
        m_IsShakeSnip = _value;
        if (m_IsShakeSnip)
        {
            m_IsShakeSnip = _value;
            // The sway range comes from the current weapon's stability_angle. Any running sway is
            // stopped by name before a fresh one starts.
            m_SniperShake = playerdata.WeaponData.stability_angle;
            StopCoroutine("SniperShakeFrame");
            SniperShake();
        }
        else
        {

        }
    }

    void Update()
    {

        if (PlayerDataManager.GetInstance().m_IsGameOver)
        {
            // Once the game is over, the agent is stopped each frame and no arrival check runs.
            agent.Stop(true);

            return;
        }
        if (m_playerdata != null)
        {
            agent.destination = m_playerdata.m_TargetPos;
            // Arrival needs more than 5 still frames since AGENTMOVE, a complete path and at most
            // 0.5 remaining distance.
            if (m_beginMove && m_curposition == agent.nextPosition)
            {
                m_equCount++;

                if (m_equCount > 5 &&
                    agent.pathStatus == NavMeshPathStatus.PathComplete &&
                    agent.remainingDistance <= 0.5f
                    )
                {
                    vp_GlobalEvent.Send(EventName.REACHTARGET);
                    // No further REACHTARGET is sent until the next AGENTMOVE.
                    m_beginMove = false;
                    return;
                }
            }
            m_curposition = agent.nextPosition;

        }
        else
        {
            LogSystem.Logger.LogError("playerdata is null");
        }
    }

    /// <summary>
    /// Checks the upper bound first, then the lower one, and otherwise returns the value unchanged.
    /// </summary>
    private float limitValue(float curvalue, float limitvalueup, float limitvaluedown)
    {
        if (curvalue > limitvalueup)
            return limitvalueup;
        if (curvalue < limitvaluedown)
            return limitvaluedown;
        return curvalue;
    }
    public void SniperShake()
    {
        StartCoroutine("SniperShakeFrame", 2f);
    }

    IEnumerator SniperShakeFrame(float duration)
    {

        Vector3 angles = m_RootOrignAngle;
        // Picks a random target within ±m_SniperShake degrees of the original angles and turns it
        // into an offset. The X offset is wrapped into the range -180 to 180.
        float shakeX = UnityEngine.Random.Range(m_RootOrignAngle.x - m_SniperShake, m_RootOrignAngle.x + m_SniperShake);
        float shakeY = UnityEngine.Random.Range(m_RootOrignAngle.y - m_SniperShake, m_RootOrignAngle.y + m_SniperShake);

        shakeX -= angles.x;
        if (shakeX > 180)
        {
            shakeX = shakeX - 360;
        }
        if (shakeX < -180)
        {
            shakeX = shakeX + 360;
        }
        shakeY -= angles.y;

        float tim = duration;
        // An offset larger than twice the range cancels this cycle after one frame, without any
        // rotation.
        if (Mathf.Abs(shakeY) > m_SniperShake * 2 || Mathf.Abs(shakeX) > m_SniperShake * 2) //如果差值过大直接不转
        {
            shakeX = 0;
            shakeY = 0;
            tim = 0;
            yield return null;
        }
        // The frame time is sampled once and reused each step. Steps continue until duration is
        // used up, so the total turn is about the full offset: with pre 0.02 and duration 2, 100
        // steps each turn 1% of it.
        float pre = Time.deltaTime;
        while (tim > 0)
        {
            yield return null;
            tim -= pre;
            gameObject.transform.Rotate(Vector3.right, pre / duration * shakeX);
            gameObject.transform.Rotate(Vector3.up, pre / duration * shakeY);
        }
        // Starts the next sway only while aim is still on; turning aim off lets the current cycle
        // finish.
        if (m_IsShakeSnip)
        {
            SniperShake();
        }
    }
}
