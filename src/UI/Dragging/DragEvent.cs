/*
 * Represents one drag operation, kept in a static table keyed by its PointerEventData. Create
 * registers the event, and Dictionary.Add throws if that pointer already has one; GetEvent throws
 * when no event exists, and Dispose removes the entry. An event ends exactly once, as dropped or
 * cancelled.
 */
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UI.Dragging
{
    public class DragEvent : IDisposable
    {
        private DragEvent() { }

        public object Data { get; set; }
        public Draggable DragSource { get; private set; }
        public PointerEventData DragTouch { get; private set; }
        public bool Cancelled { get; private set; }
        public bool Ended { get { return Cancelled || Dropped; } }
        public bool Dropped { get; private set; }

        public void Drop()
        {
            // The first outcome wins, and any later Drop or Cancel is ignored.
            if (Ended)
                return;

            Cancelled = false;
            Dropped = true;
        }

        public void Cancel()
        {
            if (Ended)
                return;

            Cancelled = true;
            Dropped = false;
        }

        /// <summary>
        /// The table is shared by every draggable, so each pointer can have at most one registered
        /// drag at a time.
        /// </summary>
        static Dictionary<PointerEventData, DragEvent> currentDragEvents
            = new Dictionary<PointerEventData, DragEvent>();

        #region IDisposable implementation

        public void Dispose()
        {
            currentDragEvents.Remove(DragTouch);
        }
        #endregion

        public static DragEvent Create(Draggable source, PointerEventData eventData)
        {
            DragEvent r = new DragEvent();
            r.DragSource = source;
            r.DragTouch = eventData;
            currentDragEvents.Add(eventData, r);
            return r;
        }

        public static DragEvent GetEvent(PointerEventData eventData)
        {
            if(currentDragEvents.ContainsKey(eventData))
                return currentDragEvents[eventData];
            throw new System.Exception("No DragEvent found for PointerEventData");
        }
    }
}
