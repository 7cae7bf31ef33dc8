/*
 * Draws a short-lived laser beam along this object's forward axis. Shoot turns the LineRenderer on
 * and records the time. Each LateUpdate then either hides the beam once a random window of 0.2 to
 * 0.35 seconds has passed, or raycasts to set the beam's length and scrolls its textures. Start
 * has to run before LateUpdate or Shoot, because it fetches both renderers.
 */
using UnityEngine;

public class PlayerLaser : MonoBehaviour {


    private Renderer m_render;
    private LineRenderer lRenderer;

    private float m_enableTime = 0;
    private float m_enableTimeC = 0;

    public float maxWidth = 0.01f;
    public float minWidth = 0.008f;
    void Awake()
    {
       
    }
    // Use this for initialization
    void Start () {
        m_render = GetComponent<Renderer>();
        lRenderer = gameObject.GetComponent<LineRenderer>();
        // The visible duration is drawn once per instance, so every shot from this laser stays on
        // for the same randomly chosen time.
        m_enableTimeC = Random.Range(0.2f, 0.35f);
        lRenderer.enabled = true;
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    void LateUpdate()
    {

        // m_enableTime starts at 0, so until Shoot is called the beam turns off as soon as
        // Time.time passes the window.
        if (Time.time - m_enableTime > m_enableTimeC)
        {
            lRenderer.enabled = false;
        }
        if (!lRenderer.enabled)
            return;

        RaycastHit hit;
        Ray ray = new Ray(transform.position, transform.forward);

        Physics.Raycast(ray, out hit, 100, Layers.Mask.BulletBlockers);
        float tiling = m_render.material.mainTextureOffset.x + Time.deltaTime * 0.5f; //控制速度
        m_render.material.mainTextureOffset = new Vector2(tiling, 0);
        m_render.material.SetTextureOffset("_NoiseTex", new Vector2((-Time.time) * 0.5f, 0));

        lRenderer.SetWidth(minWidth, minWidth);
        if (hit.transform)
        {

            // Only position index 1, the beam's end, is set here; index 0 keeps whatever the
            // LineRenderer already holds.
            lRenderer.SetPosition(1, hit.distance * 64 * Vector3.forward); //hit 命中 3维转换后加入64
            m_render.material.mainTextureScale = new Vector2(10.1f * hit.distance, 10);
            m_render.material.SetTextureScale("_NoiseTex", new Vector2(10.1f * hit.distance, 10));
        }
        else
        {
            // With no hit within 100 units, the end goes 200 units forward and the texture scales
            // keep their last values.
            float len = 200;
            lRenderer.SetPosition(1, len * Vector3.forward);
        }
    }

    public void Shoot(bool _value)
    {
        lRenderer.enabled = true;
        m_enableTime = Time.time;
    }

    void OnDestroy()
    {

    }
}
