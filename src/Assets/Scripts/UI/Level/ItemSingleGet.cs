/*
 * A list row for a level, showing its name, a difficulty tag and a go button. setlevelId caches
 * the child widgets and fills the row. goLevel jumps to the level only if its saved status was
 * nonzero when the row was filled.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemSingleGet : MonoBehaviour {
	int m_levelId;
	Button m_imgGoGet;
	Text m_txtlevelType;
	Text m_txtlevel;
	Text m_typeText;

	bool m_bCanGo = false;
	void Start () {
	
	}

	public void setlevelId(int id)
	{
		m_levelId=id;
		m_imgGoGet=transform.Find ("ButtonGet").GetComponent<Button>();
		m_txtlevelType=transform.Find ("TextGetLevelType").GetComponent<Text>();
		m_txtlevel=transform.Find ("TextGetLevel").GetComponent<Text>();
		m_typeText = transform.Find ("TypeText").GetComponent<Text> ();
		updateShow();
	
	}
	
	private void updateShow()
	{
		m_txtlevelType.text=string.Empty;
		m_txtlevel.text= level.Instance().getById(m_levelId.ToString(),"name");
		m_imgGoGet.image.sprite=IconManager.Instance.GetSpriteByImgName("text_item7");
		m_imgGoGet.image.SetNativeSize();
		// Level ids above 40 are tagged red as hard; all others are tagged green as normal.
		if (m_levelId > 40) {
			m_typeText.text = "<color=#ff0000>[困难]</color>";
		} else {
			m_typeText.text = "<color=#00ff00>[一般]</color>";
		}
		// A nonzero saved status swaps the button sprite and unlocks goLevel. Otherwise the button
		// keeps the first sprite and does nothing.
		if (SaveManager.Instance.loadLevelStatusForLevel (m_levelId) != 0) {
			m_imgGoGet.image.sprite=IconManager.Instance.GetSpriteByImgName("text_item5");
			m_bCanGo=true;
		}
	}

	public void goLevel()
	{
		if (!m_bCanGo)
						return;
		MainFunc.gotoLevel (m_levelId);
	}
	/// <summary>
	/// The row destroys itself whenever it is disabled, so it does not survive its panel being
	/// hidden.
	/// </summary>
	void OnDisable()
	{
		Destroy(gameObject);
	}
}
