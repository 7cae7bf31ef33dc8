// Stands in for Unity's UI (UnityEngine.UI): widgets keep their values; Button, Toggle and Slider do their events.
using UnityEngine.Events;
using UnityEngine.EventSystems;
namespace UnityEngine.UI
{
    public class Graphic : UIBehaviour
    {
        public Color color = Color.white;
        public Material material;
        public RectTransform rectTransform => transform as RectTransform;
        /// <summary>
        /// Does nothing in this stub, whereas Unity resizes the RectTransform to the graphic's
        /// natural size, such as an Image's sprite size.
        /// </summary>
        public void SetNativeSize() { }
    }
    public class Text : Graphic { public string text = ""; }
    public class Image : Graphic
    {
        public Sprite sprite, overrideSprite;
        public float fillAmount = 1;
    }

    // Pressing a selectable selects it, as in Unity.
    public class Selectable : UIBehaviour, IPointerDownHandler
    {
        Image img;
        public bool interactable = true;
        public Image image { get => img ? img : img = GetComponent<Image>(); set => img = value; }
        public virtual void OnPointerDown(PointerEventData eventData) { if (isActiveAndEnabled && interactable) EventSystem.current.SetSelectedGameObject(gameObject); }
    }
    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        public virtual void OnPointerClick(PointerEventData eventData) { if (isActiveAndEnabled && interactable) onClick.Invoke(); }
    }
    public class Toggle : Selectable, IPointerClickHandler
    {
        public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged = new ToggleEvent();
        bool on;
        public bool isOn { get => on; set { if (on == value) return; on = value; onValueChanged.Invoke(value); } }
        public virtual void OnPointerClick(PointerEventData eventData) { if (isActiveAndEnabled && interactable) isOn = !isOn; }
    }
    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }
        public SliderEvent onValueChanged = new SliderEvent();
        float max = 1, val;
        public float maxValue { get => max; set { max = value; this.value = val; } }
        public float value
        {
            get => val;
            // Clamps to the range 0 to maxValue, as if the slider's minimum were always 0. Unity
            // clamps to its settable minValue instead.
            set { float v = Mathf.Clamp(value, 0, max); if (v == val) return; val = v; onValueChanged.Invoke(v); }
        }
    }
    public class ScrollRect : UIBehaviour { public void StopMovement() { } }

    public class LayoutGroup : UIBehaviour { public RectOffset padding = new RectOffset(); }
    public class HorizontalLayoutGroup : LayoutGroup { }
    public class VerticalLayoutGroup : LayoutGroup { }
    public class GridLayoutGroup : LayoutGroup { public Vector2 cellSize = new Vector2(100, 100); }
}
namespace UnityEngine
{
    public class RectOffset { public int left, right, top, bottom; }
}
