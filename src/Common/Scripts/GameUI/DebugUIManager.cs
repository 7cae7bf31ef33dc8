/*
 * Maps a debug UI element's name to one camera tuning value. It reads that value's base unit from,
 * or writes a new value into, the CameraRoot and Main Camera controllers, which it finds by object
 * name. Digits 1 to 6 in the caller's name pick the setting.
 */
using UnityEngine;
using UnityEngine.UI;

public class DebugUIManager : MonoBehaviour
{
	
	void Start () {
	}
	
	void Update () {
	}

	/// <summary>
	/// Digits are checked in order 1 to 6 and the first one found wins, so a name holding both 1
	/// and 4 returns the speed unit. A name with no digit gets an empty string.
	/// </summary>
	public static string GetEditorDefaultInfo(string name)
	{
		if (name.Contains("1"))
		{
			return GameObject.Find("CameraRoot").GetComponent<CameraRootController>().GetSpeedUnit().ToString();
		}
		else if (name.Contains("2"))
		{
			return GameObject.Find("Main Camera").GetComponent<FPSCameraController>().GetFovUnit().ToString();
		}
		else if (name.Contains("3"))
		{
			return GameObject.Find("Main Camera").GetComponent<FPSCameraController>().GetFovUnit().ToString();
		}
		else if (name.Contains("4"))
		{
			return GameObject.Find("CameraRoot").GetComponent<CameraRootController>().GetAngleUnit().ToString();
		}
		else if (name.Contains("5"))
		{
			return GameObject.Find("CameraRoot").GetComponent<CameraRootController>().GetAngleUnit().ToString();
		}
		else if (name.Contains("6"))
		{
			return GameObject.Find("Main Camera").GetComponent<FPSCameraController>().GetSmoothUnit().ToString();
		}
		else
		{
			return string.Empty;
		}
	}

	/// <summary>
	/// Unlike the getter, every digit in the name applies. Settings 2 to 5 are cast to int, which
	/// drops the fraction, so 30.9 sent as setting 2 stores 30 as the maximum field of view.
	/// </summary>
	public static void SetGameInfo(string name, float value)
	{
		if (name.Contains("1"))
		{
			GameObject.Find("CameraRoot").GetComponent<CameraRootController>().CameraMoveSpeed = value;
		}
		if (name.Contains("2"))
		{
			GameObject.Find("Main Camera").GetComponent<FPSCameraController>().maxFov = (int)value;
		}
		if (name.Contains("3"))
		{
			GameObject.Find("Main Camera").GetComponent<FPSCameraController>().minFov = (int)value;
		}
		if (name.Contains("4"))
		{
			GameObject.Find("CameraRoot").GetComponent<CameraRootController>().m_DownAngle = (int)value;
		}
		if (name.Contains("5"))
		{
			GameObject.Find("CameraRoot").GetComponent<CameraRootController>().m_UpAngle = (int)value;
		}
		if(name.Contains("6"))
		{
			GameObject.Find("Main Camera").GetComponent<FPSCameraController>().SetSmooth(value);
		}
	}
}
