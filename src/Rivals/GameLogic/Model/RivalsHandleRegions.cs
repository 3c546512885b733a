/*
 * Lets the local player rearrange the candidate region cards of a region build before confirming
 * it. When the region-build action becomes available for the player of the delayed event, it
 * creates the candidate region cards in that player's principality, makes them draggable and
 * highlights them, then switches the action button to confirm. Starting a drag locks every other
 * region; releasing it either animates the card back to its start or, when dropped on another
 * region, swaps the first two candidate positions in both the action state and the view.
 * Confirming plays the stored action and clears all tracked handlers, cards and highlights.
 */
using System.Collections.Generic;
using Common.GameLogic.Controllers;
using Common.GameLogic.Model;
using Common.GameLogic.Unity;
using Rivals.GameLogic.Utilities;
using Rivals.Unity;
using Rivals.Unity.Components;
using Rivals.DragInput;
using UnityEngine;
using Common.Unity.Animation;
using Rivals.Unity.UI;
using UnityGameBase;

namespace Rivals.GameLogic.Model
{
    public class RivalsHandleRegions : GameComponent<GameRoot>
    {
        /// <summary>
        /// World position of the grid cell the dragged region started on, used as the snap-back
        /// target in ResetOnDragRelease.
        /// </summary>
        private Vector3 startingPos;
        /// <summary>
        /// Set only when the action belongs to the event's player; the swap and confirm read it,
        /// and Reset sets it to null.
        /// </summary>
        private CommonGameActionState currentAction;
        private DelayedControllerEvent currentEvent;
        /// <summary>
        /// Handlers of the region cards created here; membership filters out drag events from other
        /// cards raised by the shared drag input manager.
        /// </summary>
        private List<DragAndDropHandler> dragHandlerList = new List<DragAndDropHandler>();
        private List<RivalsGameCardComponent> regions = new List<RivalsGameCardComponent>();

        public static RivalsHandleRegions Instance { get; private set; }
      
        private void Awake()
        {
            Instance = this;
        }

        private void Start()
        {
            UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsRivalsId(RivalsGameActionId.Base_BuildRegions), this, BuildRegionsAvailable);
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsRivalsId(RivalsGameActionId.Base_BuildRegions), this, RestoreActionButton);
            // Removing before adding leaves exactly one subscription even if this handler was
            // already attached.
            RivalsDragInputManager.Instance.StartDraggingEvent -= CheckHandleDragStart;
            RivalsDragInputManager.Instance.StartDraggingEvent += CheckHandleDragStart;
            RivalsDragInputManager.Instance.StopDraggingEvent -= CheckHandleDragStop;
            RivalsDragInputManager.Instance.StopDraggingEvent += CheckHandleDragStop;
        }

        private void OnDestroy()
        {
            if (Application.isPlaying && UnityPlayerController.Instance != null)
            {
                UnityPlayerController.Instance.RemoveSubscriptions(this);
            }
            RivalsDragInputManager.Instance.StartDraggingEvent -= CheckHandleDragStart;
            RivalsDragInputManager.Instance.StopDraggingEvent -= CheckHandleDragStop;
        }

        private void BuildRegionsAvailable(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            // Actions for another player are ignored and leave the stored state untouched.
            if (action.PlayerId.Value == delayedEvent.PlayerId)
            {
                currentAction = action;
                currentEvent = delayedEvent;
                RivalsPrincipalityView principality = RivalsPrincipalitysComponent.Instance.GetPrincipalityForPlayerId(delayedEvent.RivalsGameState, action.PlayerId.Value);
                CreateRegions(action.RivalsGameActionState.RegionSelection, principality);

                RivalsActionButton.Instance.SetButtonState(RivalsActionButtonStates.Confirm, OnConfirmRegionBuild);
            }
        }

        /// <summary>
        /// Runs once the region-build action has been played and turns the button off again.
        /// </summary>
        private void RestoreActionButton(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            RivalsActionButton.Instance.SetButtonState(RivalsActionButtonStates.Deactivated, null);
        }

        private void CreateRegions(BaseBuildRegions regionSelection, RivalsPrincipalityView principality)
        {
            // Candidates and Regions are paired by index, so Regions needs at least as many
            // entries as Candidates.
            for (var i = 0; i < regionSelection.Candidates.Count; i++)
            {
                principality.CreateCard(regionSelection.Regions[i], principality.PlayerId, regionSelection.Candidates[i]);
                RivalsGameCardComponent regionCardComponent = principality.GetCardComponentAtPosition(regionSelection.Candidates[i]);
                regions.Add(regionCardComponent);
                DragAndDropHandler dragHandler = regionCardComponent.GetComponent<DragAndDropHandler>();
                dragHandler.isDraggable = true;
                dragHandlerList.Add(dragHandler);
                principality.HighlightCardAtPosition(regionSelection.Candidates[i], RivalsHighlightType.PlaceRegion, true);
            }
            // The region stack is lowered by a fixed two, whatever the candidate count.
            RivalsBuildMenu.Instance.GetRegionStack().ChangeCardsCountByAmount(-2);
        }

        private void CheckHandleDragStart(DragAndDropHandler dragHandler)
        {
            if (!dragHandlerList.Contains(dragHandler)) return;
            QuadGridAlignedGameComponent component = dragHandler.GetComponent<QuadGridAlignedGameComponent>();
            // Taken from the grid position rather than the moving transform, so it stays the
            // cell's position during the drag.
            startingPos = QuadGridWorldSpace.GetWorldPosition(component.PositionOnGrid, component.GetSpacing());
            // Only the dragged region stays movable until the drop handler unlocks all of them.
            foreach (DragAndDropHandler dragAndDropHandler in dragHandlerList)
            {
                if (dragAndDropHandler != dragHandler)
                {
                    dragAndDropHandler.isDraggable = false;
                }
            }
        }    

        private void CheckHandleDragStop(DragAndDropHandler dragHandler)
        {
           if (!dragHandlerList.Contains(dragHandler)) return;
            // Null means the card was released over no card.
            RivalsGameCardComponent component = RivalsCardClick.Instance.GetTouchedCard(dragHandler.gameObject);
            if (component == null)
            {
                ResetOnDragRelease(dragHandler);
                return;
            }
            DragAndDropHandler otherDrag = component.GetComponent<DragAndDropHandler>();
            // A drop onto a card that is not one of these regions counts as a failed drop.
            if (!dragHandlerList.Contains(otherDrag))
            {
                ResetOnDragRelease(dragHandler);
                return;
            }
            foreach(DragAndDropHandler dragAndDropHandler in dragHandlerList)
            {
                dragAndDropHandler.isDraggable = true;
            }

            // The swap edits the action's own candidate list, so the action played on confirm
            // carries the new order, e.g. [A, B] becomes [B, A]; the Regions list keeps its order.
            List<CardGridPosition> positions = currentAction.RivalsGameActionState.RegionSelection.Candidates;
            CardGridPosition temp = positions[0];
            positions[0] = positions[1];
            positions[1] = temp;
            RivalsPrincipalityView principality = RivalsPrincipalitysComponent.Instance.GetPrincipalityForPlayerId(currentEvent.RivalsGameState, currentAction.PlayerId.GetValueOrDefault());
            // After the list swap positions[0] and positions[1] are exchanged, but swapping two
            // cells is symmetric, so the view matches the new order.
            principality.SwapCardsAtPositions(positions[0], positions[1]);
            RivalsHandleAudio.Instance.OnCardPositionSwapped();   
        }

        private void ResetOnDragRelease(DragAndDropHandler dragHandler)
        {
            CyrevioGameCardAnimator anim = dragHandler.GetComponent<CyrevioGameCardAnimator>();
            // Without an animator the card is not moved back, but dragging is still re-enabled
            // below.
            if (anim != null)
            {
                anim.AnimateTo(startingPos, null, 0.5f, true);
            }
            foreach(DragAndDropHandler component in dragHandlerList)
            {
                component.isDraggable = true;
            }
        }

        private void OnConfirmRegionBuild()
        {
            // The action is played before Reset because Reset sets currentAction to null.
            UnityPlayerController.Instance.PlayAction(currentAction);
            Reset();
        }

        private void Reset()
        {
            // Handlers are locked before the list is cleared so no region stays draggable after it
            // is no longer tracked.
            foreach(DragAndDropHandler component in dragHandlerList)
            {
                component.isDraggable = false;
            }
            dragHandlerList.Clear();
            currentEvent = null;
            currentAction = null;
            regions.Clear();
            RivalsPrincipalitysComponent.Instance.HideAllHighlights();
        }
    }
}
