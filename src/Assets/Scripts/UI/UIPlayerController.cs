/*
 * Shows a player model in the UI. The model turns with horizontal drags, switches between idle and
 * aim animator states, holds the currently equipped weapon model, and tweens into and out of an
 * equipment-screen pose. Awake finds the placeholder gun and registers the global event handlers.
 * Start spawns the weapon model and records the starting pose that ResetPlayerModel later returns
 * to. OnEnable registers the equip-screen handlers, and OnDestroy unregisters them together with
 * the rest.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;
using System.Text;

public class UIPlayerController : MonoBehaviour
{

    /// <summary>
    /// Name of the animator integer parameter that holds the state; m_state_Idle (0) and
    /// m_state_Aim (1) are its values.
    /// </summary>
    private string str_UIPlayerState = "State";
    /// <summary>
    /// Pointer position from the previous drag step; only its x is read.
    /// </summary>
    private Vector2 m_lastpoint;
    /// <summary>
    /// Reused rotation vector. This class writes only its y, so x and z stay zero; y holds either a
    /// per-step drag delta or 180.
    /// </summary>
    private Vector3 m_rotation;
    private int m_state_Idle = 0;
    private int m_state_Aim = 1;
    /// <summary>
    /// Placeholder gun under this object. Spawned weapon models copy its parent and local pose, and
    /// then it is hidden.
    /// </summary>
    private GameObject m_UIplayerGun;
    private GameObject m_gameobject;
    /// <summary>
    /// The weapon model currently spawned; it is destroyed before a new one replaces it.
    /// </summary>
    private GameObject m_gun;
    private Animator m_animator;

    /// <summary>
    /// The start pose is captured in Start; the target pose is fixed and used by ChangePlayerModel.
    /// </summary>
    private Vector3 m_initPos;
    private Vector3 m_initScale;
    private Vector3 m_targetPos;
    private Vector3 m_targetScale;

    void Awake()
    {
        m_rotation = Vector3.zero;
        m_animator = GetComponent<Animator>();
        m_gameobject = gameObject;
        //找到场景中的枪 绑定
        m_UIplayerGun = m_gameobject.transform.GetComponentInChildren<PlayerGun>().gameObject;
        //更换武器
        vp_GlobalEvent.Register(EventName.WEAPONEQUIPCHANGE, ChangeUIPlayerWeapon);
        vp_GlobalEvent.Register("ChangeUIPlayerState", ChangeUIPlayerState);
        vp_GlobalEvent<int>.Register("ChangeUIPlayerStateByID", ChangeUIPlayerState);
        vp_GlobalEventReturn<GameObject>.Register("GetUIPlayer", GetUIPlayer);
    }
    void Start()
    {
        ChangeUIPlayerWeapon();
        InitPlayerModelInfo();
    }
    void OnDestroy()
    {
        vp_GlobalEvent.Unregister(EventName.WEAPONEQUIPCHANGE, ChangeUIPlayerWeapon);
        vp_GlobalEvent.Unregister("ChangeUIPlayerState", ChangeUIPlayerState);
        vp_GlobalEvent<int>.Unregister("ChangeUIPlayerStateByID", ChangeUIPlayerState);
        vp_GlobalEventReturn<GameObject>.Unregister("GetUIPlayer", GetUIPlayer);

		vp_GlobalEvent.Unregister(EventName.GOTOEQUIPUIMODEL, ChangePlayerModel);
		vp_GlobalEvent.Unregister(EventName.EXITEQUIPMODEL, ResetPlayerModel);
    }
    GameObject GetUIPlayer()
    {
        return m_gameobject;
    }
    //拖动开始时触发事件
    public void OnBeginDrag(PointerEventData eventData)
    {
        //鼠标点击时的位置信息
        m_lastpoint = eventData.position;

    }
    //拖动时触发事件
    public void OnDrag(PointerEventData eventData)
    {
        //获得鼠标移动的距离   horizontal的用法：水平方向的位移量的偏移量
        m_rotation.y = m_lastpoint.x - eventData.position.x;
        //旋转的方法  本对象的转向 以面向本地z时的向上方向作为它的旋转参考
        m_animator.transform.Rotate(m_rotation);
        //重复使用防止由于手指拖动不灵敏，导致拖动过头，计算没有提前量
        m_lastpoint.x = eventData.position.x;
    }
    //拖动结束时触发事件
    public void OnEndDrag(PointerEventData eventData)
    {
    }

    //拖拽到Image上且放开手指触发事件
    public void OnDrop(PointerEventData eventData)
    {
        //这时的eventData.position是上一次拖拽结束的坐标，而不是放手后的坐标
        //这时的eventData.pointerCurrentRaycast也是上一次走射线后得到的数据
        //拖动过程中将上一次未完全数值体现反应出来
        m_animator.transform.Rotate(m_rotation);
    }
    //切换UI玩家状态
    void ChangeUIPlayerState()
    {
        // When the state is Aim, the overload below first sets the angles to (0,180,0), and this
        // extra Rotate then turns the model a further 180 degrees.
        if (m_animator.GetInteger(str_UIPlayerState) == m_state_Aim)
        {
            ChangeUIPlayerState(m_state_Idle);
            m_rotation.y = 180;
            m_animator.transform.Rotate(m_rotation);
        }
        else
        {
            ChangeUIPlayerState(m_state_Aim);
        }
    }
    void ChangeUIPlayerState(int _state)
    {
        m_animator.SetInteger(str_UIPlayerState, _state);
        // Idle sets absolute local angles, which discards any turn built up by dragging.
        if (_state == m_state_Idle)
        {
            m_rotation.y = 180;
            m_animator.transform.localEulerAngles = m_rotation;
        }
    }

    public void ChangeUIPlayerWeapon()
    {
        // Builds the Resources path as "items/" followed by the model name of the first weapon
        // data entry.
        StringBuilder path = new StringBuilder();
        path.Append("items/");
        path.Append(PlayerDataManager.GetInstance().m_weaponData[0].wpn_model);
        //销毁之前武器模型
        if (m_gun)
        {
            Destroy(m_gun);
        }
        // The new model takes the placeholder's parent and local position, rotation and scale, so
        // it appears where the placeholder was; the placeholder is then hidden.
        m_gun = Instantiate(Resources.Load(path.ToString())) as GameObject;
        m_gun.transform.SetParent(m_UIplayerGun.transform.parent);
        m_gun.transform.localPosition = m_UIplayerGun.transform.localPosition;
        m_gun.transform.localRotation = m_UIplayerGun.transform.localRotation;
        m_gun.transform.localScale = m_UIplayerGun.transform.localScale;

        m_UIplayerGun.SetActive(false);
    }

	void InitPlayerModelInfo(){
		// Runs from Start, after Awake, so ResetPlayerModel returns to the pose the object had
		// when the scene began.
		m_initPos = transform.localPosition;
		m_initScale = transform.localScale;
		m_targetPos = new Vector3 (-230, -380, 691);
		m_targetScale = new Vector3 (360, 360, 360);
		// Finishes any DOTween tweens still running on this transform.
		DOTween.Complete (m_gameobject.transform);
		
	}


    /// <summary>
    /// 武器装备界面动画过渡
    /// </summary>
    public void ChangePlayerModel()
    {
        // Position and scale tween over 0.5 seconds. Rotation takes 1 second to reach (0,180,0),
        // with Fast taking the shortest turn.
        m_gameobject.transform.DOLocalMove(m_targetPos,0.5f,false);

        m_gameobject.transform.DOScale(m_targetScale,0.5f);

        m_gameobject.transform.DORotate(new Vector3(0, 180,0), 1, RotateMode.Fast);

    }

    /// <summary>
    /// 重置角色状态
    /// </summary>
    public void ResetPlayerModel()
    {
        // Only position and scale are restored; the rotation is left as it is.
        m_gameobject.transform.DOLocalMove(m_initPos,0.5f,false);

        m_gameobject.transform.DOScale(m_initScale,0.5f);


    }

	void OnEnable()
	{
		// These two handlers are registered each time the object is enabled and are unregistered
		// in OnDestroy.
		vp_GlobalEvent.Register(EventName.GOTOEQUIPUIMODEL, ChangePlayerModel);
		vp_GlobalEvent.Register(EventName.EXITEQUIPMODEL, ResetPlayerModel);
	}

}
