/*
 * Animates the UI camera's field of view between 40 and 50 over half a second when the
 * UICameraMoveFov event arrives: true narrows toward 40, and false widens toward 50.
 */
using UnityEngine;
using System.Collections;

public class UIPlayercameracontroller : MonoBehaviour {
  Camera m_camera;
  float m_maxfov = 50;
  float m_minfov = 40;
  void Awake() {
    vp_GlobalEvent<bool>.Register("UICameraMoveFov", MoveFov);
  }

  void OnDestroy() { vp_GlobalEvent<bool>.Unregister("UICameraMoveFov", MoveFov); }

  void Start() { m_camera = this.GetComponent<Camera>(); }

  public void MoveFov(bool _value) {
    float sp = (m_maxfov - m_minfov);
    float startfov = m_maxfov;
    if (_value) {
      sp *= -1;
      startfov = m_minfov;
    }
    StartCoroutine(MoveFovStep(startfov, sp, 0.5f, m_maxfov, m_minfov));
  }

  IEnumerator MoveFovStep(float _targetFov, float speed, float _time,
                          float maxfov, float minfov) {
    float tim = _time;
    float curFov = m_camera.fieldOfView;

    while (tim > 0) {
      tim -= Time.deltaTime;
      // Each frame adds speed times the elapsed fraction of 0.5 s, so the full 10-degree span is
      // covered in that time. Starting from 45, a true call reaches 40 about halfway through and
      // stays clamped.
      curFov += speed * Time.deltaTime / _time;
      curFov = Mathf.Clamp(curFov, minfov, maxfov);
      m_camera.fieldOfView = curFov;
      yield return null;
    }
  }
}
