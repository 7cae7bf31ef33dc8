/*
 * Shows one hit indicator image at full opacity and hides it (alpha 0) once more than 2 seconds
 * pass without another hit. Each showHitEffect call restarts the timer.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerHitEffect : MonoBehaviour
{
    float timeCount;

    bool isCDTime = false;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (isCDTime)
        {
            timeCount = timeCount + Time.deltaTime;
            if (timeCount > 2)
            {
                hideEffect();
            }
        }
    }

    public void showHitEffect()
    {
        gameObject.GetComponent<Image>().color = new Color(1, 1, 1, 1);
        isCDTime = true;
        timeCount = 0;  
    }

    void hideEffect()
    {
        isCDTime = false;
        gameObject.GetComponent<Image>().color = new Color(1, 1, 1, 0);
    }
}
