/*
 * Fills one weapon slot card on the main menu from the player's equipped weapon values each time
 * the card is enabled. m_weaponIndexId selects the slot: 0 reads the first weapon, and 1 and 2
 * read the second and third. Only slots 1 and 2 show a cover with a notice when empty. Each stored
 * value packs an ID and a level; the ID keys the config lookups for name, icon, combat power and
 * star count.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainWeaponData : MonoBehaviour 
{
    private Text m_textTypeName;
    private Text m_textName;
	private Text m_textPower;
	private Image m_imgWeaponIcon;
	/// <summary>
	/// Set in the Inspector; values other than 1 and 2 behave like 0.
	/// </summary>
	public int m_weaponIndexId = 0;
	private Text m_textLevel;
	private GameObject m_panelCover;
	private Text m_textNoWeapon2;
	private Image[] m_star;

	// Use this for initialization
	void Awake () 
    {
        m_textTypeName = transform.Find("goodName").GetComponent <Text>();
		m_textName = transform.Find("gunName").GetComponent <Text>();
		m_textPower = transform.Find("TextWpower2").GetComponent <Text>();
		m_imgWeaponIcon = transform.Find("goodIcon").GetComponent <Image>();
		m_textLevel = transform.Find("lvText").GetComponent <Text>();
		m_panelCover = transform.Find("PanelCover").gameObject;
		m_textNoWeapon2 = transform.Find("TextNoWeapon2").GetComponent <Text>();

		m_textTypeName.text = string.Empty;

        // Six star images are looked up, named ImageStar0 to ImageStar5 under ImageStar.
        m_star = new Image[6];
        for(int i = 0; i < m_star.Length; i++)
        {
            m_star[i] = transform.Find("ImageStar/ImageStar" + i).GetComponent<Image>();
        }

		m_textLevel.enabled = false;
	}
	
	void OnEnable()
	{
		UpdateUi();
	}

	/// <summary>
	/// 刷新UI
	/// </summary>
	private void UpdateUi()
	{
        // All stars and the cover are reset first, because the card refreshes on each enable and
        // may still show an earlier weapon.
        for (int i = 0; i < m_star.Length; i++)
        {
            m_star[i].enabled = false;
        }

		m_panelCover.SetActive (false);

		// Splits the packed value into ID and level; for example, 1103005 gives ID 1103 and level
		// 5.
		int tempId = PlayerDataManager.GetInstance().GetFirstWeaponIDs() / 1000;
		int tempLv = PlayerDataManager.GetInstance().GetFirstWeaponIDs() % 1000;
		int tempIndex = m_weaponIndexId;
		switch(tempIndex)
		{
		case 1:
			tempId = PlayerDataManager.GetInstance().GetSecondWeaponIDs () / 1000;
			tempLv = PlayerDataManager.GetInstance().GetSecondWeaponIDs () % 1000;
			if(tempId <= 0)
			{
				m_textNoWeapon2.text = language.Instance().get(64,"word");
				m_panelCover.SetActive (true);
			}
			else
			{
				m_textNoWeapon2.text = string.Empty;
			}
			break;
		case 2:
			tempId = PlayerDataManager.GetInstance().GetThirdWeaponIDs () / 1000;
			tempLv = PlayerDataManager.GetInstance().GetThirdWeaponIDs () % 1000;
			if(tempId <= 0)
			{
				m_textNoWeapon2.text = language.Instance().get(64,"word");
				m_panelCover.SetActive (true);
			}
			else
			{
				m_textNoWeapon2.text = string.Empty;
			}
			break;
		}

		// An ID of zero or less clears the card's texts and hides the icon.
		if (tempId > 0)
		{
            m_textName.text = wpnConfig.Instance().getById(tempId.ToString(), "wpn_name");
            m_imgWeaponIcon.enabled = true;
            string strName = wpnConfig.Instance().getById(tempId.ToString(), "wpn_config");
            Texture2D tempTexture = (Texture2D)Resources.Load(strName);
            // A fixed 470×170 region from the texture's bottom-left corner becomes the sprite,
            // pivoted at its centre.
            m_imgWeaponIcon.sprite = Sprite.Create(tempTexture, new Rect(0, 0, 470, 170), new Vector2(0.5f, 0.5f));
            m_imgWeaponIcon.SetNativeSize();

            m_textLevel.text = "Lv." + tempLv;
			// Power is the weapon's base combat value plus the combat bonus of each fitted part,
			// with parts numbered from 1.
			int tempPower = wpnConfig.Instance ().getIntById (tempId.ToString(), "wpn_combat");
			for(int i = 0; i < WeaponDataManager.WEAPONPARTALLNUM; i++)
			{
				int tempConfigID = WeaponDataManager.instance.GetPartConfigID(tempId, i + 1);
				tempPower += wpn_parts.Instance ().getIntById(tempConfigID.ToString(),"wpn_combat_add");
			}
			m_textPower.text = tempPower.ToString();

            int star = wpnConfig.Instance().getIntById(tempId.ToString(), "highest_star");
            // Lights the first N stars, where N is the configured highest star.
            for (int i = 0; i < star; i++)
            {
                m_star[i].enabled = true;
            }
		}
		else
        {
            m_textTypeName.text = string.Empty;
			m_textName.text = string.Empty;
			m_textPower.text = string.Empty;
			m_imgWeaponIcon.enabled = false;
			m_textLevel.text = string.Empty;
		}

	}

	void OnDestroy()
	{

	}
}
