/*
 * Camera shake through a lazily made singleton with three shock slots, each matched by name to a
 * child of the camera's CameraEffect object. AddShock stamps a slot with an id and start time and
 * flags a refresh. Update is on a plain class, so it runs only when something calls it. There it
 * ends slots older than lastTime and, when a refresh is flagged, activates the highest-priority
 * running slot. While a shake object is active, its local position is passed each Update to the
 * FPSCameraController as a delta. RemoveShock ends a slot early by id.
 */
using UnityEngine;
public class ShockScreenCtrl
{
    /// <summary>
    /// The order sets priority and slot index: index 0 is the strongest and wins over the higher
    /// indices. Each name must match a child under CameraEffect.
    /// </summary>
    private string[] m_fileNameGrp = new string[] {"BigShake", "MidShake", "SmallShake"};
    private string m_prefabsPath = "Camera/CameraEffect";
    private GameObject m_cameraObject;
    private GameObject m_shakeObject;
    private bool m_bRefreshShock;
    /// <summary>
    /// Index of the slot whose shake object is playing, or -1 when none is.
    /// </summary>
    private int m_index = -1;
    public enum eShockState
    {
        eNone,
        eReady,
        eStart,
    }

    public class ShockData
    {
        public uint id;
        public float beginTime;
        public float lastTime;
        public eShockState state;
        public GameObject shakeObject;
        public string strShockName;
        public ShockData()
        {
            id = 0;
            beginTime = 0;
            lastTime = 0;
            state = eShockState.eNone;
            strShockName = string.Empty;
        }
    }
    
    /// <summary>
    /// One slot per shock type, indexed by the shockType passed to AddShock.
    /// </summary>
    private ShockData[] m_shock = new ShockData[3];

    static ShockScreenCtrl ms_shockScreenCtrl = null;
    private FPSCameraController m_cameraController;

    public ShockScreenCtrl()
    {
        for (int i = 0; i < m_shock.Length; ++i)
        {
            m_shock[i] = new ShockData();
            m_shock[i].strShockName = m_fileNameGrp[i];
            // Every slot lasts 2.5 seconds from its beginTime unless removed earlier.
            m_shock[i].lastTime = 2.5f;
        }
    }

    public GameObject CameraObject
    {
        get
        {
            // The first access finds the camera and builds the shake objects, and later accesses
            // reuse them. If no camera is found, Init runs again on the next access.
            if (m_cameraObject == null)
            {
                Init();
            }
            return m_cameraObject;
        }
    }

    public string PrefabsPath
    {
        get
        {
            return m_prefabsPath;
        }
    }

    public static ShockScreenCtrl Instance
    {
        get
        {
            if (ms_shockScreenCtrl == null)
            {
                ms_shockScreenCtrl = new ShockScreenCtrl();
            }
            return ms_shockScreenCtrl;
        }
    }

    private void Shock(int ShockType)
    {
        if (CameraObject == null)
        {
            return;
        }
        // A lower index takes over a playing higher one; with MidShake (1) playing, BigShake (0)
        // replaces it but SmallShake (2) does not.
        if (ShockType <= m_index || m_index < 0)
        {
            m_index = ShockType;
            m_shakeObject = m_shock[ShockType].shakeObject;
            if(m_shakeObject != null)
            {
                // Turning the object off and on restarts its shake from the beginning.
                m_shakeObject.SetActive(false);
                m_shakeObject.SetActive(true);
            }
        }
        // The flag is cleared after the first slot handled, so in one Update only the lowest
        // started index gets a chance to play.
        m_bRefreshShock = false;
    }

    private void FinishShock(int shockTpye)
    {
        if (shockTpye < 0 || shockTpye >= m_shock.Length)
        {
            return;
        }
		// The refresh check runs before m_index is cleared, so ending the playing slot or a
		// stronger one flags a re-pick among the slots still running.
		CheckRefresh(shockTpye);
        if (m_index == shockTpye)
        {
            if (m_shakeObject)
            {
                m_shakeObject.SetActive(false);
            }
            m_shakeObject = null;
            m_index = -1;
        }
        m_shock[shockTpye].state = eShockState.eNone;
    }

    private void CheckRefresh(int index)
    {
        // A refresh is needed when nothing is playing or the changed slot is at least as strong as
        // the playing one.
        if (m_index == -1 || index <= m_index)
        {
            m_bRefreshShock = true;
        }
    }

    public void RemoveShock(uint id)
    {
        for (int i = 0; i < m_shock.Length; ++i)
        {
            if (m_shock[i].id == id)
            {
                // Only the first slot with a matching id is ended.
                FinishShock(i);
                break;
            }
        }
        if (m_cameraController != null)
            m_cameraController.EndDetlaShack();
    }

    public void AddShock(uint id, int shockType)
    {
        if(CameraObject == null)
        {
            return;
        }
        // An out-of-range type records nothing, but the refresh check still runs.
        if (shockType >= 0 && shockType < m_shock.Length)
        {
            m_shock[shockType].id = id;
            m_shock[shockType].beginTime = Time.time;
            m_shock[shockType].state = eShockState.eStart;
        }
        CheckRefresh(shockType);
    }

    public void Update()
    {
        float curTime = Time.time;
        for (int i = 0; i < m_shock.Length; ++i)
        {
            if (m_shock[i].state == eShockState.eStart)
            {
                // A slot ends once begin time plus duration is past; with a begin of 10 and a
                // duration of 2.5, it ends on the first Update after 12.5.
                if ((m_shock[i].beginTime + m_shock[i].lastTime < curTime))
                {
                    FinishShock(i);
                }
                else if (m_bRefreshShock)
                {
                    Shock(i);
                }
            }
        }
        // The camera is offset on every Update, whether or not a refresh happened.
        UpdateCameraPos();
    }

    private void Init()
    {
        // The camera is looked up by the object name "Main Camera", so the lookup fails if that
        // name changes.
        m_cameraObject = GameObject.Find("Main Camera");
        if(m_cameraObject == null)
        {
            return;
        }
        Transform t = m_cameraObject.transform.Find("CameraEffect");
        if(t == null)
        {
            // The effect prefab is loaded and put under the camera only when the camera lacks a
            // "CameraEffect" child.
            var resource = Resources.Load(m_prefabsPath);
            var obj = (GameObject)Object.Instantiate(resource);
            if (obj == null)
            {
                return;
            }
            // The "(Clone)" suffix is removed so the child is named "CameraEffect" and is found by
            // name on a later Init.
            obj.name = RemoveCloneString(obj.name);
            obj.transform.parent = m_cameraObject.transform;
            t = obj.transform;
        }
        m_cameraController = CameraObject.GetComponentInChildren<FPSCameraController>();
        for (int i = 0; i < m_shock.Length; ++i)
        {
            m_shock[i].state = eShockState.eNone;
            m_shock[i].strShockName = m_fileNameGrp[i];
            // A slot whose named child is missing keeps a null shakeObject, so Shock only updates
            // its index for it.
            Transform tf = t.transform.Find(m_fileNameGrp[i]);
            if (tf != null)
            {
                m_shock[i].shakeObject = tf.gameObject;
            }
        }
    }

    private void UpdateCameraPos()
    {
        // The shake object's local position is passed as an offset to the camera controller each
        // frame it is active.
        if (m_shakeObject != null && m_cameraController != null)
        {
            Vector3 pos = m_shakeObject.transform.localPosition;
            m_cameraController.AddDetlaPos(pos);
        }
    }

    public string RemoveCloneString(string name)
    {
        // The suffix is cut only after index 0, so a name that starts with "(Clone)" is returned
        // unchanged.
        int index = name.IndexOf("(Clone)");
        if (index > 0)
            name = name.Substring(0, index);
        return name;
    }

}
