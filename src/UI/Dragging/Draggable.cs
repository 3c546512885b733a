/*
 * Handles Unity's drag callbacks for a UI element, wrapping each drag in a DragEvent and raising
 * start, move and cancel events for it. A DragStart listener may call StartVisibleDragging to give
 * the drag an icon on the parent canvas, which then follows the pointer across this element's
 * rect. A drag that ends with nobody calling Drop is cancelled and reported through DragCancelled,
 * after which the event is disposed and the icon cleared. hideWhenDragged makes the source
 * transparent for the duration of the drag.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityGameBase.Core.Extensions;

namespace UI.Dragging
{
    public class Draggable : MonoBehaviour, IDragHandler, IEndDragHandler, IBeginDragHandler
    {
        private RectTransform draggingPlane;
        public event Action<DragEvent> DragStart;
        public event Action<DragEvent> DragCancelled;
        public event Action<DragEvent> DragMove;

        private CanvasRenderer canvasRenderer;

        public bool hideWhenDragged;
        public bool autoDestroyDragIcon;

        public GameObject DraggingIcon { get; private set; }

        private DragEvent dragEvent;

        private void OnEnable()
        {
            canvasRenderer = GetComponent<CanvasRenderer>();
        }

        public void OnDrag(PointerEventData eventData)
        {
            if(DragMove != null)
            {
                // DragMove gets the event created in OnBeginDrag and is raised before the icon
                // moves.
                DragMove(dragEvent);
            }

            if (DraggingIcon != null)
                SetDraggedPosition(eventData);
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            Debug.Log("OnBeginDrag", this);
            // A second begin during an active drag is ignored, so each drag has one DragEvent.
            if (dragEvent != null)
            {
                return;
            }

            // Create registers the event in the static table, and the Dispose call in OnEndDrag
            // removes it.
            dragEvent = DragEvent.Create(this, eventData);

            if(DragStart != null)
            {
                DragStart(dragEvent);
            }

            if (hideWhenDragged && canvasRenderer != null)
            {
                canvasRenderer.SetAlpha(0f);
            }
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            Debug.Log("OnEndDrag", this);

            if (dragEvent == null)
            {
                return;
            }

            Debug.Log(eventData);

            // An end that belongs to another object's drag returns without any cleanup.
            if (eventData.pointerDrag != gameObject)
            {
                return;
            }

            // A drag that no drop handler marked with Drop counts as cancelled.
            if (!dragEvent.Ended)
            {
                dragEvent.Cancel();
            }

            if (dragEvent.Cancelled && DragCancelled != null)
            {
                DragCancelled(dragEvent);
            }

            if (hideWhenDragged && canvasRenderer != null)
            {
                canvasRenderer.SetAlpha(1f);
            }

            dragEvent.Dispose();
            dragEvent = null;

            // The icon is destroyed only with autoDestroyDragIcon set; otherwise the reference is
            // just dropped.
            if (DraggingIcon)
            {
                if (autoDestroyDragIcon)
                    Destroy(DraggingIcon);

                Debug.Log("Clear DragIcon!");
                draggingPlane = null;

                DraggingIcon = null;
            }
        }

        public void StartVisibleDragging(DragEvent dragEvent, GameObject icon)
        {
            // Both overloads return without setting an icon when no Canvas is found among the
            // parents.
            Canvas canvas = gameObject.FindInParents<Canvas>();
            if (canvas == null)
                return;

            DraggingIcon = icon;
            DraggingIcon.transform.SetParent(canvas.transform, false);
            DraggingIcon.transform.SetAsLastSibling();
        }

        public void StartVisibleDragging(DragEvent dragEvent, Sprite icon)
        {
            Debug.Log("StartVisibleDragging 0", this);
            StartVisibleDragging(dragEvent, icon, Vector3.one);
        }

        public void StartVisibleDragging(DragEvent dragEvent, Sprite icon, Vector3 scale)
        {
            Debug.Log("StartVisibleDragging 1", this);
            Canvas canvas = gameObject.FindInParents<Canvas>();
            if (canvas == null)
                return;

            DraggingIcon = new GameObject("icon");
            DraggingIcon.transform.SetParent(canvas.transform, false);
            DraggingIcon.transform.SetAsLastSibling();
            // The sprite overloads build an Image icon at the sprite's native size, multiplied by
            // scale.
            DraggingIcon.transform.localScale = scale;

            var image = DraggingIcon.AddComponent<UnityEngine.UI.Image>();

            //Ignore Shortcuts -> e.g. no ignore raycast on seesaw card!
            DraggingIcon.AddComponent<IgnoreRaycast>();

            image.sprite = icon;
            image.SetNativeSize();
        }

        private void SetDraggedPosition(PointerEventData data)
        {
            draggingPlane = transform as RectTransform;

            var rt = DraggingIcon.GetComponent<Transform>();

            Vector3 globalMousePos;
            // The pointer's screen point is projected onto this element's rect using the press
            // camera, and the icon takes that point and the rect's rotation; when the projection
            // fails, the icon stays where it is.
            if (RectTransformUtility.ScreenPointToWorldPointInRectangle(draggingPlane, data.position, data.pressEventCamera, out globalMousePos))
            {
                rt.position = globalMousePos;
                rt.rotation = draggingPlane.rotation;
            }
        }
    }

    /// <summary>
    /// Removes its Image from the canvas's graphic registry at Start, so the graphic raycaster no
    /// longer finds it and pointer events reach the elements underneath.
    /// </summary>
    [RequireComponent(typeof(UnityEngine.UI.Image))]
    public class IgnoreRaycast : MonoBehaviour
    {
        private void Start()
        {
            UnityEngine.UI.Image image = GetComponent<UnityEngine.UI.Image>();

            Canvas canvas = gameObject.FindInParents<Canvas>();

            UnityEngine.UI.GraphicRegistry.UnregisterGraphicForCanvas(canvas, image);
        }
    }
}
