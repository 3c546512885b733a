// Stand-in for the Unity engine (stubs/UnityEngine): UnityEngine.UI, the widgets and layout components as plain
// holders of what the code sets and reads; their events (onClick, onValueChanged, ...) really fire.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        Color graphicColor = Color.white;
        public virtual Color color { get => graphicColor; set => graphicColor = value; }
        public virtual Material material { get; set; }
        public RectTransform rectTransform => (RectTransform)transform;
        public CanvasRenderer canvasRenderer => GetComponent<CanvasRenderer>() ?? gameObject.AddComponent<CanvasRenderer>();
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {

        [SerializeField] Sprite m_Sprite;
        public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
        public Sprite overrideSprite { get => overridden ?? sprite; set => overridden = value; }
        Sprite overridden;
        public bool preserveAspect { get; set; }
        public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }
        float fill = 1;
        /// <summary>
        /// Copies the sprite's rect size in pixels and leaves the anchors as they are. Unity
        /// divides by the sprite's pixels per unit and sets anchorMax to anchorMin.
        /// </summary>
        public void SetNativeSize() { if (overrideSprite != null) rectTransform.sizeDelta = overrideSprite.rect.size; }
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture { get; set; }
    }

    public class Text : MaskableGraphic
    {
        string value = "";
        public virtual string text { get => value; set => this.value = value ?? ""; }
        // the font a Text gets when it is made (Unity gives Arial)
        public Font font { get; set; } = new Font("Arial");
        public int fontSize { get; set; } = 14;
    }

    [Serializable]
    public struct Navigation
    {
        [Flags] public enum Mode { None = 0, Automatic = 3 }
        public Mode mode { get; set; }
        internal Selectable selectOnUp { get; set; }
        internal Selectable selectOnDown { get; set; }
        internal static Navigation defaultNavigation => new Navigation { mode = Mode.Automatic };
    }

    public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler
    {
        static readonly List<Selectable> selectables = new List<Selectable>();
        public static List<Selectable> allSelectables => selectables;

        bool isInteractable = true;
        public bool interactable { get => isInteractable; set { isInteractable = value; OnInteractableChanged(); } }
        internal virtual void OnInteractableChanged() { }
        public Navigation navigation { get; set; } = Navigation.defaultNavigation;

        protected override void OnEnable() { selectables.Add(this); }
        protected override void OnDisable() { selectables.Remove(this); }
        public virtual bool IsInteractable()
        {
            if (!isInteractable) return false;
            for (var t = transform; t != null; t = t.parent)
                foreach (var g in t.GetComponents<CanvasGroup>()) { if (!g.interactable) return false; if (g.ignoreParentGroups) return true; }
            return true;
        }
        public virtual void Select() => EventSystem.current?.SetSelectedGameObject(gameObject);
        /// <summary>
        /// Both return the stored selectOnUp or selectOnDown whatever the mode. Unity returns these
        /// only in Explicit mode and searches the layout in Automatic mode, which is the default
        /// here.
        /// </summary>
        public Selectable FindSelectableOnUp() => navigation.selectOnUp;
        public Selectable FindSelectableOnDown() => navigation.selectOnDown;
        public virtual void OnPointerDown(PointerEventData eventData) { }
        public virtual void OnPointerUp(PointerEventData eventData) => Input.PointerUp((int)eventData.button);
        public virtual void OnPointerEnter(PointerEventData eventData) { }
        public virtual void OnPointerExit(PointerEventData eventData) { }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
        void Press() { if (IsActive() && IsInteractable()) onClick.Invoke(); }
        public virtual void OnPointerClick(PointerEventData eventData) { if (eventData.button == PointerEventData.InputButton.Left) Press(); }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }
        bool on;
        ToggleGroup toggleGroup;
        internal Graphic graphic { get; set; }
        public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();
        public bool isOn { get => on; set => Set(value, true); }
        public void SetIsOnWithoutNotify(bool value) => Set(value, false);
        void Set(bool value, bool notify)
        {
            if (on == value) return;
            if (toggleGroup != null && isActiveAndEnabled && toggleGroup.isActiveAndEnabled && on && !value && !toggleGroup.AnyTogglesOnBut(this) && !toggleGroup.allowSwitchOff) return;
            on = value;
            if (toggleGroup != null && isActiveAndEnabled && on) toggleGroup.NotifyToggleOn(this, notify);
            if (graphic != null) graphic.canvasRenderer.SetAlpha(on ? 1 : 0);
            if (notify) onValueChanged.Invoke(on);
        }
        protected override void OnEnable() { base.OnEnable(); toggleGroup?.RegisterToggle(this); }
        protected override void OnDisable() { base.OnDisable(); toggleGroup?.UnregisterToggle(this); }
        void Press() { if (IsActive() && IsInteractable()) isOn = !isOn; }
        public virtual void OnPointerClick(PointerEventData eventData) { if (eventData.button == PointerEventData.InputButton.Left) Press(); }
    }

    public class ToggleGroup : UIBehaviour
    {
        readonly List<Toggle> toggles = new List<Toggle>();
        internal bool allowSwitchOff { get; set; }
        internal void RegisterToggle(Toggle toggle) { if (!toggles.Contains(toggle)) toggles.Add(toggle); }
        internal void UnregisterToggle(Toggle toggle) => toggles.Remove(toggle);
        internal void NotifyToggleOn(Toggle toggle, bool sendCallback)
        {
            foreach (var t in toggles.ToArray()) if (t != toggle) { if (sendCallback) t.isOn = false; else t.SetIsOnWithoutNotify(false); }
        }
        internal bool AnyTogglesOnBut(Toggle toggle) => toggles.Any(t => t != toggle && t.isOn);
    }

    public class InputField : Selectable, IPointerClickHandler
    {
        [Serializable] public class SubmitEvent : UnityEvent<string> { }
        [Serializable] public class OnChangeEvent : UnityEvent<string> { }

        string value = "";
        bool focused;
        public string text
        {
            get => value;
            set
            {
                var v = value ?? "";
                if (characterLimit > 0 && v.Length > characterLimit) v = v.Substring(0, characterLimit);
                if (this.value == v) return;
                this.value = v;
                onValueChanged.Invoke(v);
            }
        }
        public int characterLimit { get; set; }
        public TouchScreenKeyboardType keyboardType { get; set; }
        public bool isFocused => focused;
        /// <summary>
        /// Always false in this stub. Unity gives true after an edit ends by cancelling.
        /// </summary>
        public bool wasCanceled => false;
        public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();
        public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();
        public void ActivateInputField() => focused = true;
        public void DeactivateInputField() { if (focused) { focused = false; onEndEdit.Invoke(value); } }
        public override void Select() { base.Select(); ActivateInputField(); }
        public virtual void OnPointerClick(PointerEventData eventData) => ActivateInputField();
    }

    public class Slider : Selectable, IDragHandler
    {
        [Serializable] public class SliderEvent : UnityEvent<float> { }
        float current;
        public float minValue { get; set; }
        public float maxValue { get; set; } = 1;
        public bool wholeNumbers { get; set; }
        public SliderEvent onValueChanged { get; set; } = new SliderEvent();
        public float value { get => current; set => Set(value, true); }
        void Set(float input, bool notify)
        {
            var v = Mathf.Clamp(input, Math.Min(minValue, maxValue), Math.Max(minValue, maxValue));
            if (wholeNumbers) v = Mathf.Round(v);
            if (current == v) return;
            current = v;
            if (notify) onValueChanged.Invoke(v);
        }
        /// <summary>
        /// Dragging changes nothing here. Unity sets the value from the pointer position.
        /// </summary>
        public virtual void OnDrag(PointerEventData eventData) { }
    }

    public class Scrollbar : Selectable, IDragHandler, IBeginDragHandler
    {
        float current;
        /// <summary>
        /// The value is clamped and stored only. Unlike Unity's Scrollbar, this stub has no
        /// onValueChanged to fire and no handle to move.
        /// </summary>
        public float value { get => current; set => current = Mathf.Clamp01(value); }
        public float size { get; set; } = 0.2f;
        public virtual void OnDrag(PointerEventData eventData) { }
        public virtual void OnBeginDrag(PointerEventData eventData) { }
    }

    public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        [Serializable] public class ScrollRectEvent : UnityEvent<Vector2> { }
        Vector2 normalized;
        public RectTransform content { get; set; }
        public RectTransform viewport { get; set; }
        public Vector2 velocity { get; set; }
        public ScrollRectEvent onValueChanged { get; set; } = new ScrollRectEvent();
        /// <summary>
        /// Stored as given and reported through onValueChanged when it changes. Unity derives it
        /// from the content and viewport bounds, and setting it moves the content, which nothing
        /// here does.
        /// </summary>
        public Vector2 normalizedPosition { get => normalized; set { if (normalized == value) return; normalized = value; onValueChanged.Invoke(value); } }
        public float horizontalNormalizedPosition { get => normalized.x; set => normalizedPosition = new Vector2(value, normalized.y); }
        public float verticalNormalizedPosition { get => normalized.y; set => normalizedPosition = new Vector2(normalized.x, value); }
        public virtual void OnBeginDrag(PointerEventData eventData) { }
        public virtual void OnDrag(PointerEventData eventData) { }
        public virtual void OnEndDrag(PointerEventData eventData) { }
    }

    public class LayoutElement : UIBehaviour
    {
        public float preferredWidth { get; set; } = -1;
        public float preferredHeight { get; set; } = -1;
    }

    public abstract class LayoutGroup : UIBehaviour
    {
    }

    public class GridLayoutGroup : LayoutGroup
    {
    }

    public static class GraphicRegistry
    {
        /// <summary>
        /// Does nothing. Unity removes the graphic from that canvas's list of graphics.
        /// </summary>
        public static void UnregisterGraphicForCanvas(Canvas c, Graphic graphic) { }
    }
}

namespace UnityEngine
{

    public enum TouchScreenKeyboardType { Default, EmailAddress = 7 }

}
