// Stand-in for the Unity engine (stubs/UnityEngine): UnityEngine.UI, the widgets and layout components as plain
// holders of what the code sets and reads; their events (onClick, onValueChanged, ...) really fire.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public interface ILayoutElement
    {
        float minWidth { get; }
        float preferredWidth { get; }
        float flexibleWidth { get; }
        float minHeight { get; }
        float preferredHeight { get; }
        float flexibleHeight { get; }
        int layoutPriority { get; }
        void CalculateLayoutInputHorizontal();
        void CalculateLayoutInputVertical();
    }
    public interface IMaskable { void RecalculateMasking(); }
    public interface IClippable { void RecalculateClipping(); }

    public abstract class Graphic : UIBehaviour
    {
        Color graphicColor = Color.white;
        public virtual Color color { get => graphicColor; set => graphicColor = value; }
        public virtual Material material { get; set; }
        public RectTransform rectTransform => (RectTransform)transform;
        public CanvasRenderer canvasRenderer => GetComponent<CanvasRenderer>() ?? gameObject.AddComponent<CanvasRenderer>();
    }

    public abstract class MaskableGraphic : Graphic, IMaskable, IClippable
    {
        public bool maskable { get; set; } = true;
        public bool isMaskingGraphic { get; set; }
        public void RecalculateMasking() { }
        public void RecalculateClipping() { }
        public virtual Material GetModifiedMaterial(Material baseMaterial) => baseMaterial;
    }

    public class Image : MaskableGraphic, ILayoutElement
    {

        public Sprite sprite { get; set; }
        public Sprite overrideSprite { get => overridden ?? sprite; set => overridden = value; }
        Sprite overridden;
        public bool preserveAspect { get; set; }
        public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }
        float fill = 1;
        public Texture mainTexture => overrideSprite?.texture;
        public float minWidth => 0;
        public float preferredWidth => overrideSprite?.rect.width ?? 0;
        public float flexibleWidth => -1;
        public float minHeight => 0;
        public float preferredHeight => overrideSprite?.rect.height ?? 0;
        public float flexibleHeight => -1;
        public int layoutPriority => 0;
        public void CalculateLayoutInputHorizontal() { }
        public void CalculateLayoutInputVertical() { }
        public void SetNativeSize() { if (overrideSprite != null) rectTransform.sizeDelta = overrideSprite.rect.size; }
    }

    static class SpriteBorder { internal static float sqrMagnitude(this Vector4 v) => v.x * v.x + v.y * v.y + v.z * v.z + v.w * v.w; }

    public class RawImage : MaskableGraphic
    {
        public Texture texture { get; set; }
        public Texture mainTexture => texture;
        public void SetNativeSize() { if (texture != null) rectTransform.sizeDelta = new Vector2(texture.width, texture.height); }
    }

    public class Text : MaskableGraphic, ILayoutElement
    {
        string value = "";
        public virtual string text { get => value; set => this.value = value ?? ""; }
        // the font a Text gets when it is made (Unity gives Arial)
        public Font font { get; set; } = new Font("Arial");
        public int fontSize { get; set; } = 14;
        public float lineSpacing { get; set; } = 1;
        // a rough measure: each character half the font size wide, one line per line break
        public float minWidth => 0;
        public virtual float preferredWidth => (value.Split('\n').Max(l => l.Length)) * fontSize * 0.5f;
        public float flexibleWidth => -1;
        public float minHeight => 0;
        public virtual float preferredHeight => value.Split('\n').Length * fontSize * lineSpacing;
        public float flexibleHeight => -1;
        public int layoutPriority => 0;
        public void CalculateLayoutInputHorizontal() { }
        public void CalculateLayoutInputVertical() { }
    }

    [Serializable]
    public struct Navigation
    {
        [Flags] public enum Mode { None = 0, Horizontal = 1, Vertical = 2, Automatic = 3, Explicit = 4 }
        public Mode mode { get; set; }
        public Selectable selectOnUp { get; set; }
        public Selectable selectOnDown { get; set; }
        public Selectable selectOnLeft { get; set; }
        public Selectable selectOnRight { get; set; }
        public static Navigation defaultNavigation => new Navigation { mode = Mode.Automatic };
    }

    public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler, ISelectHandler, IDeselectHandler
    {
        protected enum SelectionState { Normal, Highlighted, Pressed, Selected, Disabled }
        static readonly List<Selectable> selectables = new List<Selectable>();
        public static List<Selectable> allSelectables => selectables;

        bool isInteractable = true;
        public bool interactable { get => isInteractable; set { isInteractable = value; OnInteractableChanged(); } }
        internal virtual void OnInteractableChanged() { }
        public Navigation navigation { get; set; } = Navigation.defaultNavigation;
        protected SelectionState currentSelectionState { get; private set; }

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
        public Selectable FindSelectableOnUp() => navigation.selectOnUp;
        public Selectable FindSelectableOnDown() => navigation.selectOnDown;
        protected virtual void DoStateTransition(SelectionState state, bool instant) => currentSelectionState = state;
        public virtual void OnPointerDown(PointerEventData eventData) => DoStateTransition(SelectionState.Pressed, false);
        public virtual void OnPointerUp(PointerEventData eventData) { DoStateTransition(SelectionState.Normal, false); Input.PointerUp((int)eventData.button); }
        public virtual void OnPointerEnter(PointerEventData eventData) => DoStateTransition(SelectionState.Highlighted, false);
        public virtual void OnPointerExit(PointerEventData eventData) => DoStateTransition(SelectionState.Normal, false);
        public virtual void OnSelect(BaseEventData eventData) => DoStateTransition(SelectionState.Selected, false);
        public virtual void OnDeselect(BaseEventData eventData) => DoStateTransition(SelectionState.Normal, false);
    }

    public class Button : Selectable, IPointerClickHandler, ISubmitHandler
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
        void Press() { if (IsActive() && IsInteractable()) onClick.Invoke(); }
        public virtual void OnPointerClick(PointerEventData eventData) { if (eventData.button == PointerEventData.InputButton.Left) Press(); }
        public virtual void OnSubmit(BaseEventData eventData) => Press();
    }

    public class Toggle : Selectable, IPointerClickHandler, ISubmitHandler
    {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }
        bool on;
        ToggleGroup toggleGroup;
        public Graphic graphic { get; set; }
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
        public virtual void OnSubmit(BaseEventData eventData) => Press();
    }

    public class ToggleGroup : UIBehaviour
    {
        readonly List<Toggle> toggles = new List<Toggle>();
        public bool allowSwitchOff { get; set; }
        public void RegisterToggle(Toggle toggle) { if (!toggles.Contains(toggle)) toggles.Add(toggle); }
        public void UnregisterToggle(Toggle toggle) => toggles.Remove(toggle);
        public void NotifyToggleOn(Toggle toggle) => NotifyToggleOn(toggle, true);
        public void NotifyToggleOn(Toggle toggle, bool sendCallback)
        {
            foreach (var t in toggles.ToArray()) if (t != toggle) { if (sendCallback) t.isOn = false; else t.SetIsOnWithoutNotify(false); }
        }
        internal bool AnyTogglesOnBut(Toggle toggle) => toggles.Any(t => t != toggle && t.isOn);
        public bool AnyTogglesOn() => toggles.Any(t => t.isOn);
        public IEnumerable<Toggle> ActiveToggles() => toggles.Where(t => t.isOn).ToArray();
        public void SetAllTogglesOff() { bool keep = allowSwitchOff; allowSwitchOff = true; foreach (var t in toggles.ToArray()) t.isOn = false; allowSwitchOff = keep; }
        public void SetAllTogglesOff(bool sendCallback) { bool keep = allowSwitchOff; allowSwitchOff = true; foreach (var t in toggles.ToArray()) if (sendCallback) t.isOn = false; else t.SetIsOnWithoutNotify(false); allowSwitchOff = keep; }
    }

    public class InputField : Selectable, IPointerClickHandler, ISubmitHandler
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
        public Text textComponent { get; set; }
        public int characterLimit { get; set; }
        public TouchScreenKeyboardType keyboardType { get; set; }
        public char asteriskChar { get; set; } = '*';
        public bool isFocused => focused;
        public bool wasCanceled => false;
        public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();
        public SubmitEvent onSubmit { get; set; } = new SubmitEvent();
        public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();
        public void ActivateInputField() => focused = true;
        public void DeactivateInputField() { if (focused) { focused = false; onEndEdit.Invoke(value); } }
        public override void Select() { base.Select(); ActivateInputField(); }
        public virtual void OnPointerClick(PointerEventData eventData) => ActivateInputField();
        public virtual void OnSubmit(BaseEventData eventData) { onSubmit.Invoke(value); DeactivateInputField(); }
    }

    public class Slider : Selectable, IDragHandler, IInitializePotentialDragHandler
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
        public virtual void OnDrag(PointerEventData eventData) { }
        public virtual void OnInitializePotentialDrag(PointerEventData eventData) { }
    }

    public class Scrollbar : Selectable, IDragHandler, IBeginDragHandler
    {
        float current;
        public float value { get => current; set => current = Mathf.Clamp01(value); }
        public float size { get; set; } = 0.2f;
        public virtual void OnDrag(PointerEventData eventData) { }
        public virtual void OnBeginDrag(PointerEventData eventData) { }
    }

    public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IScrollHandler, IInitializePotentialDragHandler
    {
        [Serializable] public class ScrollRectEvent : UnityEvent<Vector2> { }
        Vector2 normalized;
        public RectTransform content { get; set; }
        public RectTransform viewport { get; set; }
        public bool horizontal { get; set; } = true;
        public bool vertical { get; set; } = true;
        public float elasticity { get; set; } = 0.1f;
        public bool inertia { get; set; } = true;
        public float decelerationRate { get; set; } = 0.135f;
        public float scrollSensitivity { get; set; } = 1;
        public Vector2 velocity { get; set; }
        public Scrollbar horizontalScrollbar { get; set; }
        public Scrollbar verticalScrollbar { get; set; }
        public ScrollRectEvent onValueChanged { get; set; } = new ScrollRectEvent();
        public Vector2 normalizedPosition { get => normalized; set { if (normalized == value) return; normalized = value; onValueChanged.Invoke(value); } }
        public float horizontalNormalizedPosition { get => normalized.x; set => normalizedPosition = new Vector2(value, normalized.y); }
        public float verticalNormalizedPosition { get => normalized.y; set => normalizedPosition = new Vector2(normalized.x, value); }
        public void StopMovement() => velocity = Vector2.zero;
        public virtual void OnBeginDrag(PointerEventData eventData) { }
        public virtual void OnDrag(PointerEventData eventData) { }
        public virtual void OnEndDrag(PointerEventData eventData) { }
        public virtual void OnScroll(PointerEventData data) { }
        public virtual void OnInitializePotentialDrag(PointerEventData eventData) { }
    }

    public class LayoutElement : UIBehaviour, ILayoutElement
    {
        public bool ignoreLayout { get; set; }
        public float minWidth { get; set; } = -1;
        public float minHeight { get; set; } = -1;
        public float preferredWidth { get; set; } = -1;
        public float preferredHeight { get; set; } = -1;
        public float flexibleWidth { get; set; } = -1;
        public float flexibleHeight { get; set; } = -1;
        public int layoutPriority { get; set; } = 1;
        public void CalculateLayoutInputHorizontal() { }
        public void CalculateLayoutInputVertical() { }
    }

    public abstract class LayoutGroup : UIBehaviour, ILayoutElement
    {
        public float minWidth => 0;
        public float preferredWidth => 0;
        public float flexibleWidth => -1;
        public float minHeight => 0;
        public float preferredHeight => 0;
        public float flexibleHeight => -1;
        public int layoutPriority => 0;
        protected RectTransform rectTransform => (RectTransform)transform;
        public virtual void CalculateLayoutInputHorizontal() { }
        public virtual void CalculateLayoutInputVertical() { }
        public virtual void SetLayoutHorizontal() { }
        public virtual void SetLayoutVertical() { }
    }

    public class GridLayoutGroup : LayoutGroup
    {
        public enum Corner { UpperLeft, UpperRight, LowerLeft, LowerRight }
        public enum Axis { Horizontal, Vertical }
        public enum Constraint { Flexible, FixedColumnCount, FixedRowCount }
        public Corner startCorner { get; set; }
        public Axis startAxis { get; set; }
        public Vector2 cellSize { get; set; } = new Vector2(100, 100);
        public Vector2 spacing { get; set; }
        public Constraint constraint { get; set; }
        public int constraintCount { get; set; } = 2;
    }

    public static class GraphicRegistry
    {
        public static void RegisterGraphicForCanvas(Canvas c, Graphic graphic) { }
        public static void UnregisterGraphicForCanvas(Canvas c, Graphic graphic) { }
    }
}

namespace UnityEngine
{

    public enum TouchScreenKeyboardType { Default, ASCIICapable, NumbersAndPunctuation, URL, NumberPad, PhonePad, NamePhonePad, EmailAddress }

}
