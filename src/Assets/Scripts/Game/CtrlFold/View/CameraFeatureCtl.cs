/*
 * Turns the main camera toward a point 3 units (m_hoffset) above a target sent with
 * CAMERA_FEATURE_BEGIN, and zooms it in to a 20 degree field of view. rotate works as a small
 * state value: 1 turns and zooms each LateUpdate, 2 holds once both are within 0.1, and 3 is set
 * by CAMERA_FEATURE_END. In state 3 the next LateUpdate restores the local angles captured in
 * Awake, sets the field of view to 45, and destroys this component.
 */
using System;
using UnityEngine;

public class CameraFeatureCtl : MonoBehaviour
{
	private enum RoteType
	{
		None,
		RotTo,
		Wait,
		RotFrom
	}

	public float m_hoffset = 3f;

	public float m_rSpeed = 5f;

	public float m_fovSpeed = 1f;

	public float m_Aspeed = 5f;

	private Quaternion m_tarRot;

	private Transform m_mainCam;

	private float m_fovTo = 20f;

	private float m_fovFrom = 45f;

	private Vector3 m_localEuler = Vector3.zero;

	private int rotate;

	private void Awake()
	{
		vp_GlobalEvent<Vector3>.Register(EventName.CAMERA_FEATURE_BEGIN, new vp_GlobalCallback<Vector3>(this.FeatureBegin));
		vp_GlobalEvent.Register(EventName.CAMERA_FEATURE_END, new vp_GlobalCallback(this.FeatureEnd));
		this.m_mainCam = Camera.main.transform;
		this.m_localEuler = Camera.main.transform.localEulerAngles;
	}

	private void OnDestroy()
	{
		vp_GlobalEvent<Vector3>.Unregister(EventName.CAMERA_FEATURE_BEGIN, new vp_GlobalCallback<Vector3>(this.FeatureBegin));
	}

	private void FeatureBegin(Vector3 target)
	{
		// The look direction runs from the camera to a point raised by m_hoffset above the target,
		// so the camera aims above the target's pivot.
		Vector3 forward = target + new Vector3(0f, this.m_hoffset, 0f) - this.m_mainCam.position;
		this.m_tarRot = Quaternion.LookRotation(forward);
		this.rotate = 1;
	}

	private void FeatureEnd()
	{
		this.rotate = 3;
	}

	private void LateUpdate()
	{
		if (this.rotate == 1)
		{
			float angleLeft = Quaternion.Angle(this.m_mainCam.rotation, this.m_tarRot);
			if (angleLeft > 0.1f)
			{
				// Slerp with t = m_rSpeed * deltaTime closes a share of the remaining angle each
				// frame; at 60 fps with m_rSpeed 5, about 8% per frame. Once under 0.1 degrees it
				// snaps to the target.
				this.m_mainCam.rotation = Quaternion.Slerp(this.m_mainCam.rotation, this.m_tarRot, this.m_rSpeed * Time.deltaTime);
			}
			else
			{
				this.m_mainCam.rotation = this.m_tarRot;
			}
			float fovLeft = Mathf.Abs(Camera.main.fieldOfView - this.m_fovTo);
			if (fovLeft > 0.1f)
			{
				// m_fovSpeed grows by m_Aspeed every second while zooming and is not reset, so the
				// zoom speeds up the longer it runs.
				this.m_fovSpeed += this.m_Aspeed * Time.deltaTime;
				Camera.main.fieldOfView = Mathf.Lerp(Camera.main.fieldOfView, this.m_fovTo, this.m_fovSpeed * Time.deltaTime);
			}
			else
			{
				Camera.main.fieldOfView = this.m_fovTo;
			}
			if (angleLeft <= 0.1f && fovLeft <= 0.1f)
			{
				this.rotate = 2;
			}
		}
		else if (this.rotate == 3)
		{
			Camera.main.transform.localEulerAngles = this.m_localEuler;
			Camera.main.fieldOfView = this.m_fovFrom;
			this.rotate = 0;
			UnityEngine.Object.Destroy(this);
		}
	}
}
