/*
 * Marks a fixed, numbered position that a match player entry can occupy. Setup links an entry to
 * the slot in both directions and writes the slot's index onto the entry and its data; SetParent
 * snaps the entry into place. Every frame, Update checks the mouse position against the slot's
 * rectangle and raises PointerEnter or PointerExit only when that changes.
 */
#region

using System;

using UnityEngine;


#endregion

namespace GameHub.Screens
{
    public class DropSlot : MonoBehaviour
    {
        [SerializeField] private int index;
        private          DragPlayerEntry   dragEntry;
        private          RectTransform     rectTx;
        private          bool              containsMousePos;

        public event Action<DropSlot> PointerEnter;
        public event Action<DropSlot> PointerExit;

        public int Index
        {
            get { return index; }
        }

        public MatchPlayerEntry CurrentPlayerEntry { get; set; }

        private void Awake()
        {
            rectTx = GetComponent<RectTransform>();
        }

        /// <summary>
        /// The entry must not be null. The data index is written only for an entry with data, and
        /// the entry's DragPlayer is pointed back at this slot.
        /// </summary>
        public void Setup(MatchPlayerEntry slot)
        {
            CurrentPlayerEntry = slot;
            CurrentPlayerEntry.SetIndex(Index);
            if (CurrentPlayerEntry.DataObject != null)
            {
                CurrentPlayerEntry.DataObject.Index = Index;
            }
            CurrentPlayerEntry.DragPlayer.CurrentSlot = this;
        }

        public void MoveEntryToPos()
        {
            CurrentPlayerEntry.DragPlayer.GotoSlot();
        }

        public void SetParent()
        {
            // Reparents the entry and sets its local position to zero, so its pivot sits on the
            // slot's pivot.
            CurrentPlayerEntry.transform.SetParent(transform);
            CurrentPlayerEntry.transform.localScale    = Vector3.one;
            CurrentPlayerEntry.transform.localPosition = Vector2.zero;
        }

        private void Update()
        {
            // Polls Input.mousePosition every frame and tests it against the rectangle in screen
            // space.
            var mousePosition = Input.mousePosition;
            var containsPos = RectTransformUtility.RectangleContainsScreenPoint(rectTx, mousePosition);
            // containsMousePos starts false, so a slot that is already under the mouse raises
            // PointerEnter on its first frame.
            if (containsPos != containsMousePos)
            {
                containsMousePos = containsPos;
                if (containsPos)
                {
                    if (PointerEnter != null)
                    {
                        PointerEnter(this);
                    }
                }
                else
                {
                    if (PointerExit != null)
                    {
                        PointerExit(this);
                    }
                }
            }
        }
    }
}
