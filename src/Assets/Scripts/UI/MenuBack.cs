/*
 * Handles a press on the back button by playing the click sound and sending a back event to every
 * menu object MainFunc currently holds.
 */
using UnityEngine;


using UnityEngine.EventSystems;

public class MenuBack : MonoBehaviour, IPointerDownHandler {
  void Start() {
  }

  public void OnPointerDown(PointerEventData eventData) {
    AudioMusicManager.PlayEffectByID("UI_button");

    // Only the main menu, and only when it is the current one, gets MAINMENUBACKFROMMAIN. Every
    // other non-null menu gets MAINMENUBACK, and handlers such as RoleUI's act on it only while
    // registered.
    if (MainFunc.m_currentMenu == MainFunc.m_mainMenu) {
      vp_TargetEvent.Send(MainFunc.m_mainMenu.transform,
                          EventName.MAINMENUBACKFROMMAIN,
        vp_TargetEventOptions.DontRequireReceiver);
    }
    if (MainFunc.m_shopMenu != null) {
      vp_TargetEvent.Send(MainFunc.m_shopMenu.transform, EventName.MAINMENUBACK,
        vp_TargetEventOptions.DontRequireReceiver);
    }
    if (MainFunc.m_missionMenu != null) {
      vp_TargetEvent.Send(MainFunc.m_missionMenu.transform,
                          EventName.MAINMENUBACK,
        vp_TargetEventOptions.DontRequireReceiver);
    }
    if (MainFunc.m_rankCanvas != null) {
      vp_TargetEvent.Send(MainFunc.m_rankCanvas.transform,
                          EventName.MAINMENUBACK,
        vp_TargetEventOptions.DontRequireReceiver);
    }
    if (MainFunc.m_roleCanvas != null) {
      vp_TargetEvent.Send(MainFunc.m_roleCanvas.transform,
                          EventName.MAINMENUBACK,
        vp_TargetEventOptions.DontRequireReceiver);
    }
    if (MainFunc.m_levelMenu != null) {
      vp_TargetEvent.Send(MainFunc.m_levelMenu.transform, EventName.MAINMENUBACK,
        vp_TargetEventOptions.DontRequireReceiver);
    }
    if (MainFunc.m_equipMenu != null) {
      // The equip menu listens on its Panel child, so the event goes there rather than to its
      // root.
      vp_TargetEvent.Send(MainFunc.m_equipMenu.transform.Find("Panel"),
                          EventName.MAINMENUBACK,
        vp_TargetEventOptions.DontRequireReceiver);
    }
    if (MainFunc.m_weponMenu != null) {
      vp_TargetEvent.Send(MainFunc.m_weponMenu.transform, EventName.MAINMENUBACK,
        vp_TargetEventOptions.DontRequireReceiver);
    }
    if (MainFunc.m_itemMenu != null) {
      vp_TargetEvent.Send(MainFunc.m_itemMenu.transform, EventName.MAINMENUBACK,
        vp_TargetEventOptions.DontRequireReceiver);
    }
  }
}
