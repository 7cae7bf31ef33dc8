/*
 * Leaves the role menu on MAINMENUBACK by sending EXITEQUIPMODEL and calling MainFunc.back, and
 * listens only while enabled.
 */
using UnityEngine;


public class RoleUI : MonoBehaviour {
  void OnEnable() {
    vp_TargetEvent.Register(this.transform, EventName.MAINMENUBACK,
                            OnBackMain);
  }
  void OnDisable() {
    vp_TargetEvent.Unregister(this.transform, EventName.MAINMENUBACK,
                              OnBackMain);
  }

  void OnBackMain() {
    vp_GlobalEvent.Send(EventName.EXITEQUIPMODEL);
    MainFunc.back();
  }
}
