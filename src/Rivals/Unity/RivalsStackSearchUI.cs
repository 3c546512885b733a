/*
 * Desktop stack search in which cards are chosen by dragging them into a fixed set of selection
 * slots. Three maps track the state: slot object to slot index, slot index to the card index it
 * holds, and slot index to the drag handler placed there. The search object is updated in step
 * with each add and remove. Dropping a card on a slot moves it out of any slot it held before and
 * evicts a card already in the target slot; dropping it elsewhere deselects and resets it. Confirm
 * is shown only once the search reports enough cards selected.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Common.Unity.Utilities;
using Rivals.GameLogic.Model;
using Rivals.GameLogic.View;
using Rivals.DragInput;

namespace Rivals.Unity
{
    public class RivalsStackSearchUI : RivalsStackSearchBaseUIDesktop
    {
        [SerializeField] List<GameObject> selectionSlotParents;
        [SerializeField] List<GameObject> selectionSlotObjects;

        RivalsStackSearch search;

        Dictionary<GameObject, int> slotObjectToIndexMap = new Dictionary<GameObject, int>();
        Dictionary<int, int> slotIndexContainsCardIndexMap = new Dictionary<int, int>();
        Dictionary<int, DragAndDropHandler> slotIndexContainsDragHandlerMap = new Dictionary<int, DragAndDropHandler>();

        protected override void Start()
        {
            // A slot's index is its position in selectionSlotObjects.
            int index = 0;
            foreach(var slotObject in selectionSlotObjects)
            {
                slotObjectToIndexMap.Add(slotObject, index);
                index++;
            }
            base.Start();
        }

        public override void SetupAndShow(RivalsStackSearch _search, bool _canBeCanceled)
        {
            BaseSetup();

            search = _search;
            canBeCanceled = _canBeCanceled;

            // search must be assigned before these checks, because CheckShowConfirmButton queries
            // it.
            CheckShowConfirmButton();
            CheckShowCancelButton();

            SetupPaging(search.GetStackCards().Count);

            CreateAndSetupStackSearchElements(search.GetStackCards());

            // Only the first N slot parents are activated; a target of 2 activates slots 0 and 1.
            SetupSelectionSlots(search.GetTargetSelectedCardAmount());

            SetPagingIndexAndUpdateDisplay(0, false);

            Show();
        }

        void SetupSelectionSlots(int amountOfSlots)
        {
            int index = 0;
            foreach(var slotParents in selectionSlotParents)
            {
                bool setActive = amountOfSlots > index;
                slotParents.SetActive(setActive);
                index++;
            }
        }

        /// <summary>
        /// Clears the slot maps, resets each dragged card through its handler, then drops the
        /// search reference before the base reset.
        /// </summary>
        protected override void Reset()
        {
            slotIndexContainsCardIndexMap.Clear();
            slotIndexContainsDragHandlerMap.Clear();
            foreach(var dragHandlerElement in dragHandlerElements)
            {
                ResetCardViaDragHandler(dragHandlerElement.Key);
            }
            dragHandlerElements.Clear();

            search = null;

            base.Reset();
        }

        protected override void CheckShowConfirmButton()
        {
            if(confirmButton == null)
            {
                return;
            }

            confirmButton.gameObject.SetActive(search.AreEnoughCardsSelected());
        }

        protected override void UpdateDisplayToPage(bool tweenPaging = true)
        {
            base.UpdateDisplayToPage(tweenPaging);

            foreach(var slotDragHandler in slotIndexContainsDragHandlerMap)
            {
                // After the base paging update, cards sitting in slots are made draggable again.
                slotDragHandler.Value.isDraggable = true;
            }
        }

        protected override void CheckHandleDragStop(DragAndDropHandler dragHandler)
        {
            if(!dragHandlerElements.ContainsKey(dragHandler))
            {
                return;
            }

            dragHandler.SetNewTargetY(0);

            GameObject slotHit = RaycastFindFirstCardSlot();
            // A drop outside any registered slot undoes that card's selection and returns the
            // card.
            if(slotHit == null || !slotObjectToIndexMap.ContainsKey(slotHit))
            {
                RemoveCardSelection(dragHandler);
                ResetCardViaDragHandler(dragHandler);
                return;
            }

            dragHandler.transform.SetParent(slotHit.transform, true);

            GoTweenConfig config = new GoTweenConfig();
            // Moves the card to local position (0, 0, -0.2) inside its new slot parent.
            PositionTweenProperty tweenProperty = new PositionTweenProperty(new Vector3(0f, 0f, -0.2f), false, true);
            config.addTweenProperty(tweenProperty);
            config.setEaseType(GoEaseType.QuadOut);
            GoTween endTween = new GoTween(dragHandler.transform, positionTweenDuration, config);
            Go.addTween(endTween);
            endTween.play();

            int slotIndex = slotObjectToIndexMap[slotHit];
            // Dropping a card back into the slot it already occupies only re-centres it; the
            // selection is unchanged.
            if(slotIndexContainsDragHandlerMap.ContainsKey(slotIndex) && ReferenceEquals(slotIndexContainsDragHandlerMap[slotIndex], dragHandler))
            {
                return;
            }

            // When the card comes from another slot, that slot's entries and search selection are
            // cleared without resetting the card, since it now sits in the new slot.
            int previousSlotIndex = -1;
            foreach(var slotDragHandler in slotIndexContainsDragHandlerMap)
            {
                if(ReferenceEquals(slotDragHandler.Value, dragHandler))
                {
                    previousSlotIndex = slotDragHandler.Key;
                    break;
                }
            }
            if(previousSlotIndex >= 0)
            {
                search.RemoveCardFromSelection(slotIndexContainsCardIndexMap[previousSlotIndex]);
                slotIndexContainsCardIndexMap.Remove(previousSlotIndex);
                slotIndexContainsDragHandlerMap.Remove(previousSlotIndex);
            }

            // A card already in the target slot is deselected and sent back through its own drag
            // handler.
            if(slotIndexContainsCardIndexMap.ContainsKey(slotIndex))
            {
                var oldCardInSlot = slotIndexContainsCardIndexMap[slotIndex];
                RemoveCardSelection(slotIndex, oldCardInSlot);
            }

            int cardIndex = dragHandlerElements[dragHandler].GetCardIndex();
            AddCardSelection(slotIndex, cardIndex, dragHandler);
        }

        /// <summary>
        /// Records slot-to-card and slot-to-handler entries, adds the card to the search, then
        /// refreshes the confirm button.
        /// </summary>
        void AddCardSelection(int slotIndex, int cardIndex, DragAndDropHandler dragHandler)
        {
            // set the info on the slot and card
            if(slotIndexContainsCardIndexMap.ContainsKey(slotIndex))
            {
                slotIndexContainsCardIndexMap[slotIndex] = cardIndex;
            }
            else
            {
                slotIndexContainsCardIndexMap.Add(slotIndex, cardIndex);
            }

            search.AddCardToSelection(cardIndex);

            if(slotIndexContainsDragHandlerMap.ContainsKey(slotIndex))
            {
                slotIndexContainsDragHandlerMap[slotIndex] = dragHandler;
            }
            else
            {
                slotIndexContainsDragHandlerMap.Add(slotIndex, dragHandler);
            }

            CheckShowConfirmButton();
        }

        void RemoveCardSelection(int slotIndex, int cardIndex)
        {
            // remove the info from the slot and card
            if(slotIndexContainsCardIndexMap.ContainsKey(slotIndex))
            {
                slotIndexContainsCardIndexMap.Remove(slotIndex);
            }

            search.RemoveCardFromSelection(cardIndex);

            if(slotIndexContainsDragHandlerMap.ContainsKey(slotIndex))
            {
                ResetCardViaDragHandler(slotIndexContainsDragHandlerMap[slotIndex]);
                slotIndexContainsDragHandlerMap.Remove(slotIndex);
            }

            CheckShowConfirmButton();
        }

        /// <summary>
        /// Finds the slot holding this handler; a handler in no slot changes nothing.
        /// </summary>
        void RemoveCardSelection(DragAndDropHandler dragHandler)
        {
            int slotIndex = -1;
            foreach(var slotDragHandler in slotIndexContainsDragHandlerMap)
            {
                if(!ReferenceEquals(slotDragHandler.Value, dragHandler))
                {
                    continue;
                }
                slotIndex = slotDragHandler.Key;
                break;
            }

            if(slotIndex < 0)
            {
                return;
            }

            RemoveCardSelection(slotIndex, slotIndexContainsCardIndexMap[slotIndex]);
        }

        protected override void OnClickedCancel(int unused = -1)
        {
            // Cancel is ignored when cancelling is not allowed; otherwise the manager cancels
            // first, then the base handler runs.
            if(!canBeCanceled)
            {
                return;
            }

            RivalsStackSearchManager.Instance.CancelSelection();
            base.OnClickedCancel();
        }

        protected override void OnClickedConfirm(int unused = -1)
        {
            // Confirm does nothing until the search reports enough cards selected.
            if(!search.AreEnoughCardsSelected())
            {
                return;
            }

            RivalsStackSearchManager.Instance.ConfirmSelection();
            base.OnClickedConfirm();
        }
    }
}
