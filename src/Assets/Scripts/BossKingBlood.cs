/*
 * Drives a boss health bar built from four stacked sliders of 25 points each. Init sets the
 * maximum, which refills every slider. Each Cur assignment converts health to a percentage and
 * drains the layers from top to bottom. Name and Count are mirrored into text labels, and Count
 * shows which layer is draining.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BossKingBlood : MonoBehaviour
{
    enum SliderColor {
        Red, Org, Yel, Green, Num
    }

    Text m_name;
    string m_names;
    Text m_count;
    float count;
    float m_max;
    float m_cur;
    public string Name
    {
        get
        {
            return m_names;
        }
        set
        {
            m_names = value;
            m_name.text = m_names;
        }
    }

    public float Count
    {
        get
        {
            return count;
        }
        set
        {
            count = value;
            m_count.text = "X" + count;
        }
    }

    public float Max
    {
        get
        {
            return m_max;
        }
        set
        {
            m_max = value;
            ResetSlider();
        }
    }

    public float Cur
    {
        get
        {
            return m_cur;
        }
        set
        {
            m_cur = value;
            SetValue();
        }
    }

    Dictionary<int, Slider> m_dSlider = new Dictionary<int, Slider>();
    private void Awake()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);
            Slider slider = child.GetComponent<Slider>();
            if(slider != null)
            {
                // Keys are the child index minus one, so SetValue's keys 0 to 3 correspond to
                // sliders at children 1 to 4. Awake must run before any setter, because it also
                // caches the labels.
                m_dSlider.Add(i - 1, slider);
            }
        }

        m_count = transform.Find("SliderCount").GetComponent<Text>();
        m_name = transform.Find("BossName").GetComponent<Text>();
    }

    void ResetSlider()
    {
        foreach(var v in m_dSlider)
        {
            // Each slider spans 25, one quarter of the percentage computed in SetValue.
            v.Value.maxValue = 25;
            v.Value.value = v.Value.maxValue;
        }

        Count = 3f;
    }

    public void Init(float max, string name)
    {
        Max = max;
        Name = name;
    }

    void SetValue()
    {
        int index = 0;
        // Example: Cur 60 of Max 100 gives 60%, the third band. Slider 3 is emptied, slider 2
        // shows 10, and Count becomes 2, while lower sliders stay full from ResetSlider. Zero or
        // negative health, or NaN when Cur and Max are both zero, falls to the last branch and
        // empties all four.
        var temp = Cur * 100 / Max;
        if (temp > 75f && temp <= 100)
        {
            index = 3;
            m_dSlider[3].value = temp - 75;
        }
        else if (temp > 50f && temp <= 75f)
        {
            index = 2;
            m_dSlider[3].value = 0;
            m_dSlider[2].value = temp - 50;
        }
        else if (temp > 25f && temp <= 50f)
        {
            index = 1;
            m_dSlider[3].value = 0;
            m_dSlider[2].value = 0;
            m_dSlider[1].value = temp - 25;
        }
        else if (temp > 0f && temp <= 25f)
        {
            index = 0;
            m_dSlider[3].value = 0;
            m_dSlider[2].value = 0;
            m_dSlider[1].value = 0;
            m_dSlider[0].value = temp;
        }
        else
        {
            m_dSlider[3].value = 0;
            m_dSlider[2].value = 0;
            m_dSlider[1].value = 0;
            m_dSlider[0].value = 0;
        }
        Count = index;
    }
}
