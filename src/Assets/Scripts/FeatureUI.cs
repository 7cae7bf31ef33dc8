/*
 * Plays a one-shot close-up through its own camera. SetTarget places the rig 2 units above the
 * object named Player, aims the camera at a target and enters Begin. FixedUpdate then eases the
 * field of view from 60 to 15 degrees over 0.75 s, holds it for the requested time while a caption
 * shows, and eases it back to 60 in End. The scene UI and luck-bag UI are hidden for the close-up
 * and restored afterwards. The two action fields fire at those two points, and the object destroys
 * itself at the end.
 */
using UnityEngine;
using UnityEngine.UI;

public class FeatureUI : MonoBehaviour
{
    /// <summary>
    /// Instance handed out by Create. Once its object is destroyed, Unity's overloaded null
    /// comparison treats this reference as null, so the next Create loads a fresh prefab.
    /// </summary>
    public static FeatureUI m_feature = null;
    //feature占有渲染
    private Camera m_featureCamera;

    private Text m_featureText;

    //看向的目标
    private Transform m_targetTrans;

    private Transform m_mainCameraTrans;

    //scene下的UI控件
    private GameObject m_sceneUI;

    public  enum ESTATE
    {
        None = 0, //收工
        Begin,    //开镜
        End,      //关镜
    }
    /// <summary>
    /// FOV运动的时间
    /// </summary>
    private float m_totalTime;
    /// <summary>
    /// 看向的时间间隔
    /// </summary>
    private float m_startLookTime;
    private  float m_lookTime;

    private ESTATE m_state;

    /// <summary>
    /// Assign these before the zoom-in completes: m_actionMiddle runs once when the view first
    /// reaches 15 degrees, and m_actionOver runs once just before the object is destroyed.
    /// </summary>
    public System.Action m_actionOver;
    public System.Action m_actionMiddle;

    //展示文本
    private string m_descri;
    void Awake()
    {
        m_featureCamera = transform.Find("featureCamera").GetComponent<Camera>();
        m_featureText = transform.Find("featureCanvas/featureText").GetComponent<Text>();
        m_mainCameraTrans = GameObject.Find("Player").transform;
        m_sceneUI = GameObject.Find("sceneUI");
        m_targetTrans = null;
        m_totalTime = 0f;
        m_startLookTime = -1f;
        m_lookTime = 0f;
        m_state = ESTATE.None;
    }
     
    void FixedUpdate()
    {
        switch (m_state)
        {
            case ESTATE.None:
                {
                    break;
                }
            case ESTATE.Begin:
                {
                    BeginFeature(60, 15);
                    break;
                }
            case ESTATE.End:
                {
                    BeginFeature(15, 60);
                    break;
                }
        }
    }

    /// <summary>
    /// 展示敌人部分
    /// </summary>
    void BeginFeature(int orginField,int targetField)
    {
        m_totalTime += Time.deltaTime;
        // Mathf.Lerp clamps the factor to 0..1, so after 0.75 s the FOV equals targetField exactly
        // and the equality test below can pass; for example, at 0.375 s going from 60 to 15 it is
        // 37.5. Since this runs from FixedUpdate, Time.deltaTime here is the fixed step.
        m_featureCamera.fieldOfView = Mathf.Lerp(orginField, targetField, m_totalTime / 0.75f);
        if (m_featureCamera.fieldOfView == targetField)
        {
            if (targetField == 15)
            {
                // The -1 set in Awake means the hold has not begun; this first pass at 15 records
                // its start and switches the UI once.
                if (m_startLookTime <= -1f)
                {
                    m_sceneUI.SetActive(false);
                    EnemyBornManager.Instance.showLuckBagUi(false);
                    //显示隐藏文本
                    m_featureText.gameObject.SetActive(true);
                    m_startLookTime = Time.time;
                    //执行双摄过渡中间点　执行的内容
                    if (m_actionMiddle != null)
                    {
                        m_actionMiddle();
                    }
                }
                else
                {
                    // Looking one step ahead ends the hold on the step whose successor would reach
                    // m_startLookTime + m_lookTime. During the hold m_totalTime keeps growing,
                    // which keeps the FOV pinned at 15.
                    if (Time.time + Time.deltaTime >= (m_startLookTime + m_lookTime))
                    {
                        //驻留点的时间到了 开启关镜头过程
                        m_state = ESTATE.End;
                        m_startLookTime = 0;
                        // Zeroing the clock makes the zoom-out Lerp start again from 15.
                        m_totalTime = 0;
                        //隐藏文本
                        m_featureText.gameObject.SetActive(false);
                        vp_GlobalEvent<bool>.Send(EventName.CROUCH, true);
                    }
                }
            }
            else if (targetField == 60)
            {
                m_sceneUI.SetActive(true);
                EnemyBornManager.Instance.showLuckBagUi(true);
                //关狙镜头动画结束  当前界面销毁
                m_state = ESTATE.None;

                //执行双摄机结束时做的事情
                if (m_actionOver != null)
                {
                    m_actionOver();
                }

                this.gameObject.SetActive(false);
                Destroy(this.gameObject);
            }
        }
    }

    /// <summary>
    /// 设置展示目标
    /// </summary>
    public void SetTarget(Transform target,float lookTime,string str)
    {
        m_targetTrans = target;
        // A null target leaves the state as it was, so no zoom starts.
        if (m_targetTrans != null)
        {
            m_lookTime = lookTime;
            m_descri = str;
            m_featureText.text = m_descri;
            //隐藏文本
            m_featureText.gameObject.SetActive(false);
            //设置双摄位置
            transform.position = new Vector3(m_mainCameraTrans.position.x, m_mainCameraTrans.position.y + 2f, m_mainCameraTrans.position.z);
            m_featureCamera.transform.LookAt(m_targetTrans);
            // The camera is aimed once at the target and then pitched 4 degrees up; it does not
            // follow the target afterwards.
            m_featureCamera.transform.Rotate(-4f, 0f, 0f);

            m_state = ESTATE.Begin;
        }
    }

    public static FeatureUI Create()
    {
        if (m_feature == null)
        {
            GameObject main = Resources.Load("actor/common/Feature") as GameObject;
            main = GameObject.Instantiate(main);
            m_feature = main.GetComponent<FeatureUI>();
            return m_feature;
        }
        return m_feature;
    }
}
