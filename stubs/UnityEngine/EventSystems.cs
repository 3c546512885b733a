// Stand-in for the Unity engine (stubs/UnityEngine): UnityEngine.EventSystems, the handler interfaces,
// PointerEventData and EventSystem.current as plain holders; there is no pointer, so raycasts hit nothing.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    /// <summary>
    /// EventSystem keeps enabled instances in a static list whose first live entry is current;
    /// setting current moves that instance to the front.
    /// </summary>
    public interface IEventSystemHandler { }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

    public class BaseEventData
    {
        internal BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public enum InputButton { Left, Right }
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public GameObject pointerDrag { get; set; }
        public int pointerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 pressPosition { get; set; }
        public int clickCount { get; set; }
        public InputButton button { get; set; }
        public Camera pressEventCamera { get; set; }
    }

    public struct RaycastResult
    {
        public GameObject gameObject { get; set; }
    }

    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void OnEnable() { }
        protected virtual void OnDisable() { }
        internal virtual bool IsActive() => isActiveAndEnabled;
    }

    public class EventSystem : UIBehaviour
    {
        static readonly List<EventSystem> systems = new List<EventSystem>();
        public static EventSystem current
        {
            get { systems.RemoveAll(s => s == null); return systems.Count > 0 ? systems[0] : null; }
            set { systems.Remove(value); systems.Insert(0, value); }
        }
        protected override void OnEnable() { if (!systems.Contains(this)) systems.Add(this); }
        protected override void OnDisable() => systems.Remove(this);

        public GameObject currentSelectedGameObject { get; private set; }
        public bool alreadySelecting => false;
        public void SetSelectedGameObject(GameObject selected) => currentSelectedGameObject = selected;
        /// <summary>
        /// Returns false even over UI, unlike Unity, which reports whether its raycasters hit an
        /// object under the pointer.
        /// </summary>
        public bool IsPointerOverGameObject() => false;
        public bool IsPointerOverGameObject(int pointerId) => false;
        /// <summary>
        /// Only clears the list, unlike Unity, which fills it from each raycaster.
        /// </summary>
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults) => raycastResults.Clear();
    }

}
