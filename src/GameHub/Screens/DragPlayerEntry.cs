/*
 * Lets a match player entry be dragged so slots can be reordered. When a drag starts, the entry
 * moves under the canvas and listens to PointerEnter on every DropSlot. Hovering an occupied slot
 * swaps the two entries' slots and sends the displaced entry tweening to the vacated slot. When
 * the drag ends, the entry tells the players panel if any swap happened, stops listening, and
 * tweens into CurrentSlot, which reparents it when the tween finishes. Entries without a
 * DataObject ignore dragging.
 */
#region

using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

#endregion

namespace GameHub.Screens
{
    public class DragPlayerEntry : MonoBehaviour, IDragHandler, IEndDragHandler, IBeginDragHandler
    {
        [SerializeField] private MatchPlayersPanel playersPanel;
        [SerializeField] private MatchPlayerEntry playerEntry;
        [SerializeField] private DropSlot[] dropSlots;
        [SerializeField] private float tweenDuration = 0.15f;
        /// <summary>
        /// Pointer position in the canvas's local space at the previous drag event; each OnDrag
        /// moves the entry by the difference.
        /// </summary>
        private Vector2        lastPosition;
        private RectTransform  rectTx;
        private GoTweenChain   chain;
        /// <summary>
        /// Set by any swap during the current drag and reset when a drag begins.
        /// </summary>
        private bool           sortOrderChanged;
        private Canvas         parentCanvas;

        public MatchPlayerEntry PlayerEntry
        {
            get { return playerEntry; }
        }

        public DropSlot CurrentSlot { get; set; }

        /// <summary>
        /// Looked up once and then cached; the lookup runs at first use, wherever the entry is
        /// parented at that moment.
        /// </summary>
        private Canvas ParentCanvas
        {
            get
            {
                if (parentCanvas == null)
                {
                    parentCanvas = GetComponentInParent<Canvas>();
                }
                return parentCanvas;
            }
        }

        private void Awake()
        {
            rectTx = GetComponent<RectTransform>();
        }

        /// <summary>
        /// CurrentSlot must already be set. Any running tween chain is destroyed first so two
        /// tweens never move the entry at once. The entry goes under the canvas, tweens to the
        /// slot's world position, and is handed to the slot's SetParent when the tween completes.
        /// </summary>
        public void GotoSlot()
        {
            if (chain != null)
            {
                chain.destroy();
            }
            ParentToCanvas();
            var goConfig = new GoTweenConfig().position(CurrentSlot.transform.position);
            var posTween = new GoTween(transform, tweenDuration, goConfig);
            chain = new GoTweenChain().append(posTween);
            chain.setOnCompleteHandler((t) =>
            {
                CurrentSlot.SetParent();
            });
            chain.autoRemoveOnComplete = true;
            chain.play();
        }

        #region IDragHandler implementation

        public void OnBeginDrag(PointerEventData eventData)
        {
            // Empty slots carry no DataObject and cannot be dragged.
            if (playerEntry.DataObject == null) return;

            ParentToCanvas();

            lastPosition = GetUiPos(eventData);
            sortOrderChanged = false;
            AddListeners();
        }

        public void OnDrag(PointerEventData eventData)
        {
            // we should never get this...
            if (playerEntry.DataObject == null) return;

            var currentPosition = GetUiPos(eventData);
            // Moving by the pointer delta keeps the grab offset. For example, a pointer moving
            // from (10,5) to (14,2) shifts the entry by (4,-3).
            var pos = currentPosition - lastPosition;
            rectTx.localPosition += (Vector3) pos;
            lastPosition = currentPosition;
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            if (playerEntry.DataObject == null) return;
            // The panel is told at most once per drag, however many swaps took place.
            if (sortOrderChanged)
            {
                playersPanel.OnSortOrderChanged();
            }
            RemoveListeners();
            GotoSlot();
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Converts the screen point into the canvas rectangle's local space using the canvas
        /// camera.
        /// </summary>
        private Vector2 GetUiPos(PointerEventData eventData)
        {
            Vector2 result;
            var      rectTransform = ParentCanvas.transform as RectTransform;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(rectTransform, eventData.position,
                                       ParentCanvas.worldCamera, out result);
            return result;
        }

        private void OnDropSlotEnter(DropSlot slot)
        {
            // A swap happens only over another slot whose entry holds player data, so empty slots
            // never swap. The old slot takes the hovered entry and tweens it over. This entry
            // claims the hovered slot but moves there only when the drag ends.
            if (slot != CurrentSlot && slot.CurrentPlayerEntry != null &&
                slot.CurrentPlayerEntry.DataObject != null)
            {
                // Setup runs first because it points the other entry's CurrentSlot at the old
                // slot, which MoveEntryToPos then tweens to.
                CurrentSlot.Setup(slot.CurrentPlayerEntry);
                CurrentSlot.MoveEntryToPos();
                CurrentSlot = slot;
                CurrentSlot.Setup(PlayerEntry);
                sortOrderChanged = true;
            }
        }

        private void OnDestroy()
        {
            // Stops the chain so its completion handler cannot run against a destroyed entry.
            if (chain != null)
            {
                chain.destroy();
            }
        }

        private void AddListeners()
        {
            foreach (var slot in dropSlots)
            {
                slot.PointerEnter += OnDropSlotEnter;
            }
        }

        private void RemoveListeners()
        {
            foreach (var slot in dropSlots)
            {
                slot.PointerEnter -= OnDropSlotEnter;
            }
        }

        private void ParentToCanvas()
        {
            // SetParent without a second argument keeps the world position, so the entry stays in
            // place on screen; the scale is reset to one.
            rectTx.SetParent(ParentCanvas.transform);
            rectTx.localScale = Vector3.one;
        }

        #endregion
    }
}
