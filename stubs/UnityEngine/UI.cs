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
    public interface ILayoutController { void SetLayoutHorizontal(); void SetLayoutVertical(); }
    public interface ILayoutGroup : ILayoutController { }
    public interface ILayoutSelfController : ILayoutController { }
    public interface ICanvasElement { void Rebuild(CanvasUpdate executing); Transform transform { get; } }
    public interface IMaskable { void RecalculateMasking(); }
    public interface IClippable { void RecalculateClipping(); }
    public enum CanvasUpdate { Prelayout, Layout, PostLayout, PreRender, LatePreRender }

    public class VertexHelper : IDisposable
    {
        readonly List<UIVertex> verts = new List<UIVertex>();
        public int currentVertCount => verts.Count;
        public void Clear() => verts.Clear();
        public void PopulateUIVertex(ref UIVertex vertex, int i) => vertex = verts[i];
        public void SetUIVertex(UIVertex vertex, int i) => verts[i] = vertex;
        public void AddVert(UIVertex v) => verts.Add(v);
        public void AddTriangle(int a, int b, int c) { }
        public void GetUIVertexStream(List<UIVertex> stream) { stream.Clear(); stream.AddRange(verts); }
        public void AddUIVertexTriangleStream(List<UIVertex> stream) => verts.AddRange(stream);
        public void Dispose() { }
    }

    public abstract class Graphic : UIBehaviour, ICanvasElement
    {
        Color graphicColor = Color.white;
        public virtual Color color { get => graphicColor; set => graphicColor = value; }
        public virtual Material material { get; set; }
        public RectTransform rectTransform => (RectTransform)transform;
        public CanvasRenderer canvasRenderer => GetComponent<CanvasRenderer>() ?? gameObject.AddComponent<CanvasRenderer>();
        public virtual void Rebuild(CanvasUpdate update) { }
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
        public Font font { get; set; }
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
    public struct ColorBlock
    {
        public Color normalColor { get; set; }
        public Color highlightedColor { get; set; }
        public Color pressedColor { get; set; }
        public Color selectedColor { get; set; }
        public Color disabledColor { get; set; }
        public float colorMultiplier { get; set; }
        public float fadeDuration { get; set; }
        public static ColorBlock defaultColorBlock => new ColorBlock
        {
            normalColor = Color.white, highlightedColor = new Color(0.96f, 0.96f, 0.96f), pressedColor = new Color(0.78f, 0.78f, 0.78f),
            selectedColor = new Color(0.96f, 0.96f, 0.96f), disabledColor = new Color(0.78f, 0.78f, 0.78f, 0.5f), colorMultiplier = 1, fadeDuration = 0.1f
        };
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
        public virtual void OnPointerUp(PointerEventData eventData) => DoStateTransition(SelectionState.Normal, false);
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
        public enum ContentType { Standard, Autocorrected, IntegerNumber, DecimalNumber, Alphanumeric, Name, EmailAddress, Password, Pin, Custom }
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
                if (textComponent != null) textComponent.text = contentType == ContentType.Password ? new string(asteriskChar, v.Length) : v;
                onValueChanged.Invoke(v);
            }
        }
        public Text textComponent { get; set; }
        public int characterLimit { get; set; }
        public ContentType contentType { get; set; }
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
        [Serializable] public class ScrollEvent : UnityEvent<float> { }
        float current;
        public float size { get; set; } = 0.2f;
        public ScrollEvent onValueChanged { get; set; } = new ScrollEvent();
        public float value { get => current; set { var v = Mathf.Clamp01(value); if (current == v) return; current = v; onValueChanged.Invoke(v); } }
        public virtual void OnDrag(PointerEventData eventData) { }
        public virtual void OnBeginDrag(PointerEventData eventData) { }
    }

    public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IScrollHandler, IInitializePotentialDragHandler
    {
        public enum MovementType { Unrestricted, Elastic, Clamped }
        public enum ScrollbarVisibility { Permanent, AutoHide, AutoHideAndExpandViewport }
        [Serializable] public class ScrollRectEvent : UnityEvent<Vector2> { }
        Vector2 normalized;
        public RectTransform content { get; set; }
        public RectTransform viewport { get; set; }
        public bool horizontal { get; set; } = true;
        public bool vertical { get; set; } = true;
        public MovementType movementType { get; set; } = MovementType.Elastic;
        public float elasticity { get; set; } = 0.1f;
        public bool inertia { get; set; } = true;
        public float decelerationRate { get; set; } = 0.135f;
        public float scrollSensitivity { get; set; } = 1;
        public Vector2 velocity { get; set; }
        public Scrollbar horizontalScrollbar { get; set; }
        public Scrollbar verticalScrollbar { get; set; }
        public ScrollbarVisibility horizontalScrollbarVisibility { get; set; }
        public ScrollbarVisibility verticalScrollbarVisibility { get; set; }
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
        public virtual void Rebuild(CanvasUpdate executing) { }
    }

    public class Dropdown : Selectable, IPointerClickHandler, ISubmitHandler
    {
        public class OptionData
        {
            public OptionData() { }
            public OptionData(string text) { this.text = text; }
            public OptionData(Sprite image) { this.image = image; }
            public OptionData(string text, Sprite image) { this.text = text; this.image = image; }
            public string text { get; set; }
            public Sprite image { get; set; }
        }
        [Serializable] public class DropdownEvent : UnityEvent<int> { }
        int current;
        public RectTransform template { get; set; }
        public Text captionText { get; set; }
        public Image captionImage { get; set; }
        public Text itemText { get; set; }
        public Image itemImage { get; set; }
        public List<OptionData> options { get; set; } = new List<OptionData>();
        public DropdownEvent onValueChanged { get; set; } = new DropdownEvent();
        public int value { get => current; set => Set(value, true); }
        public void SetValueWithoutNotify(int input) => Set(input, false);
        void Set(int v, bool notify)
        {
            if (options.Count > 0) v = Mathf.Clamp(v, 0, options.Count - 1);
            if (current == v) return;
            current = v;
            RefreshShownValue();
            if (notify) onValueChanged.Invoke(v);
        }
        public void RefreshShownValue() { if (captionText != null) captionText.text = current < options.Count ? options[current].text : ""; }
        public void AddOptions(List<OptionData> list) { options.AddRange(list); RefreshShownValue(); }
        public void AddOptions(List<string> list) => AddOptions(list.Select(s => new OptionData(s)).ToList());
        public void AddOptions(List<Sprite> list) => AddOptions(list.Select(s => new OptionData(s)).ToList());
        public void ClearOptions() { options.Clear(); current = 0; RefreshShownValue(); }
        public void Show() { }
        public void Hide() { }
        public virtual void OnPointerClick(PointerEventData eventData) => Show();
        public virtual void OnSubmit(BaseEventData eventData) => Show();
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

    public abstract class LayoutGroup : UIBehaviour, ILayoutElement, ILayoutGroup
    {
        public RectOffset padding { get; set; } = new RectOffset();
        public TextAnchor childAlignment { get; set; }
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

    public class ContentSizeFitter : UIBehaviour, ILayoutSelfController
    {
        public enum FitMode { Unconstrained, MinSize, PreferredSize }
        public FitMode horizontalFit { get; set; }
        public FitMode verticalFit { get; set; }
        public void SetLayoutHorizontal() { }
        public void SetLayoutVertical() { }
    }

    public class AspectRatioFitter : UIBehaviour, ILayoutSelfController
    {
        public enum AspectMode { None, WidthControlsHeight, HeightControlsWidth, FitInParent, EnvelopeParent }
        public AspectMode aspectMode { get; set; }
        public float aspectRatio { get; set; } = 1;
        public void SetLayoutHorizontal() { }
        public void SetLayoutVertical() { }
    }

    public class CanvasScaler : UIBehaviour
    {
        public enum ScaleMode { ConstantPixelSize, ScaleWithScreenSize, ConstantPhysicalSize }
        public enum ScreenMatchMode { MatchWidthOrHeight, Expand, Shrink }
        public ScaleMode uiScaleMode { get; set; }
        public ScreenMatchMode screenMatchMode { get; set; }
        public Vector2 referenceResolution { get; set; } = new Vector2(800, 600);
        public float matchWidthOrHeight { get; set; }
        public float scaleFactor { get; set; } = 1;
        public float referencePixelsPerUnit { get; set; } = 100;
    }

    public class GraphicRaycaster : BaseRaycaster
    {
        public enum BlockingObjects { None, TwoD, ThreeD, All }
        public bool ignoreReversedGraphics { get; set; } = true;
        public BlockingObjects blockingObjects { get; set; }
        public override Camera eventCamera => GetComponent<Canvas>()?.worldCamera;
        public override void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList) { }
    }

    public static class LayoutUtility
    {
        public static float GetPreferredWidth(RectTransform rect) => rect.GetComponents<ILayoutElement>().Select(e => e.preferredWidth).DefaultIfEmpty(0).Max();
        public static float GetPreferredHeight(RectTransform rect) => rect.GetComponents<ILayoutElement>().Select(e => e.preferredHeight).DefaultIfEmpty(0).Max();
        public static float GetPreferredSize(RectTransform rect, int axis) => axis == 0 ? GetPreferredWidth(rect) : GetPreferredHeight(rect);
    }

    public static class GraphicRegistry
    {
        public static void RegisterGraphicForCanvas(Canvas c, Graphic graphic) { }
        public static void UnregisterGraphicForCanvas(Canvas c, Graphic graphic) { }
    }
}

namespace UnityEngine
{
    [Serializable]
    public class RectOffset
    {
        public RectOffset() { }
        public RectOffset(int left, int right, int top, int bottom) { this.left = left; this.right = right; this.top = top; this.bottom = bottom; }
        public int left { get; set; }
        public int right { get; set; }
        public int top { get; set; }
        public int bottom { get; set; }
        public int horizontal => left + right;
        public int vertical => top + bottom;
    }

    public struct UIVertex
    {
        public Vector3 position, normal;
        public Color32 color;
        public Vector2 uv0, uv1;
        public static UIVertex simpleVert => new UIVertex { color = new Color32(255, 255, 255, 255), normal = Vector3.back };
    }

    public struct TextGenerationSettings { }

    public class TextGenerator
    {
        readonly string text;
        public TextGenerator() : this("") { }
        internal TextGenerator(string text) { this.text = text ?? ""; }
        public int lineCount => text.Split('\n').Length;
        public int characterCount => text.Length;
        public int characterCountVisible => text.Length;
        public float GetPreferredWidth(string str, TextGenerationSettings settings) => (str ?? "").Length * 7;
        public float GetPreferredHeight(string str, TextGenerationSettings settings) => (str ?? "").Split('\n').Length * 14;
    }

    public enum TouchScreenKeyboardType { Default, ASCIICapable, NumbersAndPunctuation, URL, NumberPad, PhonePad, NamePhonePad, EmailAddress }

    public class TouchScreenKeyboard
    {
        public static bool isSupported => false;
        public static bool visible => false;
        public static bool hideInput { get; set; }
        public string text { get; set; } = "";
        public bool active { get; set; }
        public bool done => true;
        public static TouchScreenKeyboard Open(string text) => new TouchScreenKeyboard { text = text };
        public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType) => Open(text);
        public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType, bool autocorrection, bool multiline, bool secure) => Open(text);
    }
}
