/*
 * Toggles a muzzle-flash holder and the MuzzleFlash children it cached in SetMuzzleFlash, inactive
 * ones included.
 */
using UnityEngine;

public class MuzzleFlashOwer : MonoBehaviour
{
	private MuzzleFlash[] m_flash;
	public void SetMuzzleFlash()
	{
		m_flash = GetComponentsInChildren<MuzzleFlash>(true);
	}

	public void Shoot(int attackCount)
	{
		// A count of -1 hides the holder, but cached flashes are switched on in either case,
		// provided SetMuzzleFlash ran first.
		if (attackCount == -1)
		{
			gameObject.SetActive(false);
		}
		else
		{
			gameObject.SetActive(true);
		}
		    if (m_flash != null)
		    {
		        for (int i = 0; i < m_flash.Length; i++)
		        {
		            m_flash[i].gameObject.SetActive(true);
		        }
		    }
	}
}
