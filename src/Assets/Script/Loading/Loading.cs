/*
 * Drives the loading screen. It frees unused assets, shows a random tip and starts an asynchronous
 * load of GlobalData.m_nextScene. Each frame it copies the load progress into a fill bar and a
 * marker that slides up to 760 units right.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.UI;

public class Loading : MonoBehaviour {

    private float time;
    private int nowFram;
    private AsyncOperation async;
    private float progress;

    private Image m_loadingBar;
    private Image m_loadingPoint;
    private Vector3 m_localPosition;


    private AudioSource m_Audio;

    void Awake()
    {
        
    }

    void Start()
    {
        Resources.UnloadUnusedAssets();
        GC.Collect();
        m_loadingBar = GameObject.Find("Image_full").GetComponent<Image>();
        m_loadingPoint = GameObject.Find("Image_point").GetComponent<Image>();
        m_localPosition = m_loadingPoint.transform.localPosition;
        m_loadingBar.fillAmount = 0;
        StartCoroutine(loadScene());
        m_Audio = gameObject.GetComponent<AudioSource>();

        if (m_Audio != null)
        {
        }
    }

    void OnDestroyed()
    {
        Resources.UnloadUnusedAssets();
        GC.Collect();
    }

    IEnumerator loadScene()
    {
        Text _tips = GameObject.Find("TextTip").GetComponent<Text>();
        int _rId = UnityEngine.Random.Range(0, tips.Instance().num() - 1);
        _tips.text = tips.Instance().get(_rId, "tips_word");
        async = Application.LoadLevelAsync(GlobalData.m_nextScene);
        // The coroutine ends once loading finishes and the new scene is activated.
        yield return async;
        
    }

    // Update is called once per frame
    void Update()
    {
        // StartCoroutine runs loadScene up to its first yield during Start, so async is already
        // set when Update first runs.
        progress = async.progress;
        m_loadingBar.fillAmount = progress;
        // A progress of 0.5 moves the marker 380 units right of its start. Unity holds progress at
        // 0.9 until activation, so the marker stops near 684.
        m_loadingPoint.transform.localPosition = m_localPosition + new Vector3(progress * 760, 0);
    }
}
