using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class EnemyLevelTips : MonoBehaviour
{

	private Image m_leftTipsSprite;
	private Image m_rightTipsSprite;

	private bool m_isShow;

	private float updateTime;
	public Sprite[] tipSprites;
	private float m_time;
	// Use this for initialization
	void Start()
	{
		m_time = Time.time;
		m_leftTipsSprite = GameObject.Find("enemyTipsLeft").GetComponent<Image>();
		m_rightTipsSprite = GameObject.Find("enemyTipsRight").GetComponent<Image>();
	}

	/// <summary>
	/// When set, the array needs at least two sprites: [1] for a side with a GUN enemy, [0]
	/// otherwise. The Length check only skips an empty array.
	/// </summary>
	void ChangeLeftSprite(int bustCount)
	{
		if (bustCount > 0)
		{
			if (tipSprites.Length > 0)
			{
				m_leftTipsSprite.sprite = tipSprites[1];
			}
		}
		else
		{
			if (tipSprites.Length > 0)
			{
				m_leftTipsSprite.sprite = tipSprites[0];
			}
		}
	}

	void ChangeRightSprite(int bustCount)
	{
		if (bustCount > 0)
		{
			if (tipSprites.Length > 0)
			{
				m_rightTipsSprite.sprite = tipSprites[1];
			}
		}
		else
		{
			if (tipSprites.Length > 0)
			{
				m_rightTipsSprite.sprite = tipSprites[0];
			}
		}
	}

	void LateUpdate()
	{
		if (Time.time < m_time)
		{
			return;
		}

		// Runs at most every 0.1 s. Each run adds one frame's deltaTime to the fade, so at 60 fps
		// the 0.3 s fade-in takes about 18 runs, about 1.8 s.
		m_time = Time.time + 0.1f;

		// [0] and [1] count enemies off the left and right screen edges. [2] and [3] count the GUN
		// enemies among them.
		int[] counter = GetLeftRight();
		if (counter[0] > 0)
		{
			ChangeLeftSprite(counter[2]);
			showLeftTipsEffect();
		}
		else
		{
			// Alpha 0 hides the tip and makes the next show begin with a fade-in.
			m_leftTipsSprite.color = new Color(1, 1, 1, 0);
		}
		if (counter[1] > 0)
		{
			ChangeRightSprite(counter[3]);
			showRightTipsEffect();
		}
		else
		{
			m_rightTipsSprite.color = new Color(1, 1, 1, 0);
		}
	}

	/// <summary>
	/// Gets the left right.
	/// </summary>
	/// <returns>The left right.</returns>
	private int[] GetLeftRight()
	{
		// Four counts, all starting at zero.
		int[] zero = new int[4];
		List<Transform> enemies = EnemyBornManager.Instance.GetActiveEnemys();
		for (int i = 0; i < enemies.Count; i++)
		{
			Transform temp = enemies[i];
			int enemyType = temp.GetComponent<EnemyModel>().enemy_type;
			if (IsLeft(temp))
			{
				zero[0] = zero[0] + 1;
				if (enemyType == (int)EnemyModel.E_ENEMY_TYPE.GUN)
				{
					zero[2] = zero[2] + 1;
				}
			}
			if (IsRight(temp))
			{
				zero[1] = zero[1] + 1;
				if (enemyType == (int)EnemyModel.E_ENEMY_TYPE.GUN)
				{
					zero[3] = zero[3] + 1;
				}
			}
		}
		return zero;
	}
	/// <summary>
	/// Is the left.
	/// </summary>
	/// <returns><c>true</c>, if left was ised, <c>false</c> otherwise.</returns>
	/// <param name="enemyModel">Enemy model.</param>
	private bool IsLeft( Transform enemyModel )
	{
		Vector3 enemyPos = Camera.main.WorldToScreenPoint(enemyModel.transform.position);
		if (enemyPos.x < 0)
		{
			return true;
		}
		else
			return false;
	}

	/// <summary>
	/// Determines whether this instance is right the specified enemyModel.
	/// </summary>
	/// <returns><c>true</c> if this instance is right the specified enemyModel; otherwise, <c>false</c>.</returns>
	/// <param name="enemyModel">Enemy model.</param>
	private bool IsRight(Transform enemyModel)
	{
		Vector3 enemyPos = Camera.main.WorldToScreenPoint(enemyModel.transform.position);
		if (enemyPos.x > Screen.width)
		{
			return true;
		}
		else
			return false;
	}


	/// <summary>
	/// Checks the type of the enemy.
	/// </summary>
	/// <returns><c>true</c>, if enemy type was checked, <c>false</c> otherwise.</returns>
	/// <param name="eType">E type.</param>
	private bool CheckEnemyType( EnemyModel.E_ENEMY_TYPE eType )
	{
		return  eType == EnemyModel.E_ENEMY_TYPE.PEOPLE 
			|| eType == EnemyModel.E_ENEMY_TYPE.FLEEPEOPLE
			|| eType == EnemyModel.E_ENEMY_TYPE.SURRENDERPEOPLE;
	}
	/// <summary>
	/// Shows the left tips effect.
	/// </summary>
	private void showLeftTipsEffect()
	{
		// Alpha at exactly 1 starts a fade-out and exactly 0 a fade-in. In between the current
		// direction continues. Mathf.Lerp clamps, so both ends are reached and the tip keeps
		// blinking while enemies stay off-screen.
		if (m_leftTipsSprite.color.a == 1)
		{
			m_isShow = false;
			updateTime = 0;
		}
		else if (m_leftTipsSprite.color.a == 0)
		{
			m_isShow = true;
			updateTime = 0;
		}
		if (m_isShow == false)
		{
			updateTime += Time.deltaTime;
			m_leftTipsSprite.color = new Color(1, 1, 1, Mathf.Lerp(1, 0, updateTime / 0.7f));
		}
		else if (m_isShow == true)
		{
			updateTime += Time.deltaTime;
			m_leftTipsSprite.color = new Color(1, 1, 1, Mathf.Lerp(0, 1, updateTime / 0.3f));
		}
	}
	/// <summary>
	/// Shows the right tips effect.
	/// </summary>
	private void showRightTipsEffect()
	{
		//显示隐藏设置
		if (m_rightTipsSprite.color.a == 1)
		{
			m_isShow = false;
			updateTime = 0;
		}
		else if (m_rightTipsSprite.color.a == 0)
		{
			m_isShow = true;
			updateTime = 0;
		}
		if (m_isShow == false)
		{
			updateTime += Time.deltaTime;
			m_rightTipsSprite.color = new Color(1, 1, 1, Mathf.Lerp(1, 0, updateTime / 0.7f));
		}
		else if (m_isShow == true)
		{
			updateTime += Time.deltaTime;
			m_rightTipsSprite.color = new Color(1, 1, 1, Mathf.Lerp(0, 1, updateTime / 0.3f));
		}
	}
}
