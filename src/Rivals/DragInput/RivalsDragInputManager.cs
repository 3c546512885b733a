/*
 * Re-raises the static drag start and stop notifications of DragAndDropHandler as instance events
 * on one scene object, so listeners can subscribe through Instance instead of to the static
 * handler. Awake publishes the instance, Start hooks the static events and OnDestroy unhooks them.
 */
using UnityEngine;

namespace Rivals.DragInput
{
    public class RivalsDragInputManager : MonoBehaviour
    {
        public static RivalsDragInputManager Instance { get; private set; }

        void Awake()
        {
            Instance = this;
        }
        // Use this for initialization
        void Start()
        {
            // Removing before adding keeps a single subscription if Start runs its hookup again,
            // because removing an absent handler does nothing.
            DragAndDropHandler.OnStartDragging -= OnStartDragging;
            DragAndDropHandler.OnStartDragging += OnStartDragging;

            DragAndDropHandler.OnStopDragging -= OnStopDragging;
            DragAndDropHandler.OnStopDragging += OnStopDragging;
        }

        void OnDestroy()
        {
            // Without this, the static events would keep a reference to the destroyed object and
            // keep calling it.
            DragAndDropHandler.OnStartDragging -= OnStartDragging;
            DragAndDropHandler.OnStopDragging -= OnStopDragging;
        }

        public delegate void StartDraggingDelegate(DragAndDropHandler dragAndDropHandler);
        public event StartDraggingDelegate StartDraggingEvent;

        public delegate void StopDraggingDelegate(DragAndDropHandler dragAndDropHandler);
        public event StopDraggingDelegate StopDraggingEvent;

        private void OnStartDragging(DragAndDropHandler dragHandler)
        {
            if (StartDraggingEvent != null)
            {
                StartDraggingEvent(dragHandler);
            }
        }

        private void OnStopDragging(DragAndDropHandler dragHandler)
        {
            if (StopDraggingEvent != null)
            {
                StopDraggingEvent(dragHandler);
            }
        }

    }
}
