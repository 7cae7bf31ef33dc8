/*
 * Labels a slider's value. Start copies the first value of the Slider_N whose digit is in this
 * object's name, and UpdateLabel writes any later value it is given.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowSliderValue : MonoBehaviour
{

	// Use this for initialization
	void Start()
	{
		Text text = this.GetComponent<Text>();
		// Every matching digit rewrites the label, so the last digit checked that the name
		// contains decides the text.
		if (this.gameObject.name.Contains("1"))
		{
			text.text = GameObject.Find("Slider_1").GetComponent<Slider>().value.ToString();
		}
		if (this.gameObject.name.Contains("2"))
		{
			text.text = GameObject.Find("Slider_2").GetComponent<Slider>().value.ToString();
		}
		if (this.gameObject.name.Contains("3"))
		{
			text.text = GameObject.Find("Slider_3").GetComponent<Slider>().value.ToString();
		}
		if (this.gameObject.name.Contains("4"))
		{
			text.text = GameObject.Find("Slider_4").GetComponent<Slider>().value.ToString();
		}
		if (this.gameObject.name.Contains("5"))
		{
			text.text = GameObject.Find("Slider_5").GetComponent<Slider>().value.ToString();
		}
		if (this.gameObject.name.Contains("6"))
		{
			text.text = GameObject.Find("Slider_6").GetComponent<Slider>().value.ToString();
		}
	}

	public void UpdateLabel(float value)
	{
		Text text = this.GetComponent<Text>();
		if (text != null)
		{
			text.text = value.ToString();
		}
	}
}
