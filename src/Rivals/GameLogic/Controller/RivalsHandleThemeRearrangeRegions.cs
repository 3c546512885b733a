/*
 * Lets the acting player rearrange their region cards by dragging one onto another when the theme
 * rearrange-regions action becomes available. On that signal it highlights every region card,
 * special ones included, makes each draggable, and pairs each drag handler with its card component
 * in dragHandlers. Drag start and stop events are ignored unless they come from one of those
 * handlers. A valid drop swaps two regions in the view, and any other drop tweens the card back.
 * Confirming copies every tracked card's current state into the action, plays it, and clears the
 * view. Until RearrangeRegionsAvailable has run, dragHandlers is empty, so the drag callbacks do
 * nothing.
 */
using UnityEngine;
using Common.Unity.Animation;
using System.Collections.Generic;
using Rivals.GameLogic.Model;
using Rivals.Unity;
using Rivals.DragInput;
using Common.GameLogic.Controllers;
using Common.GameLogic.Model;
using Common.GameLogic.Unity;
using Rivals.Unity.Components;
using Rivals.GameLogic.Utilities;

namespace Rivals.GameLogic.Controller {

    public class RivalsHandleThemeRearrangeRegions : MonoBehaviour {	
		
		private CommonGameActionState rearrangeRegionsAction;
		private RivalsPrincipalityView principalityView;
		/// <summary>
		/// Both drag callbacks check membership here first, so only the cards added in
		/// RearrangeRegionsAvailable can be dragged or used as drop targets.
		/// </summary>
		private Dictionary<DragAndDropHandler, RivalsGameCardComponent> dragHandlers = new Dictionary<DragAndDropHandler, RivalsGameCardComponent>();
		/// <summary>
		/// Filled at drag start from the dragged card's grid cell, so ResetOnDragRelease knows
		/// where to tween the card back after a rejected drop.
		/// </summary>
		private Vector3 startingPos;

        private void Start() {
			UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsRivalsId(RivalsGameActionId.Theme_RearrangeRegions),	this, RearrangeRegionsAvailable);

			// Removing before adding means the handler is never subscribed twice to the same
			// event.
			RivalsDragInputManager.Instance.StartDraggingEvent -= CheckHandleDragStart;
			RivalsDragInputManager.Instance.StartDraggingEvent += CheckHandleDragStart;
			
			RivalsDragInputManager.Instance.StopDraggingEvent -= CheckHandleDragStop;
			RivalsDragInputManager.Instance.StopDraggingEvent += CheckHandleDragStop;
        }
		
		private void OnDestroy() {

            if (Application.isPlaying && UnityPlayerController.Instance != null) {
                UnityPlayerController.Instance.RemoveSubscriptions(this);
            }

            RivalsDragInputManager.Instance.StartDraggingEvent -= CheckHandleDragStart;
			RivalsDragInputManager.Instance.StopDraggingEvent -= CheckHandleDragStop;
		}

		private void RearrangeRegionsAvailable(CommonGameActionState action, DelayedControllerEvent delayedEvent) {
			rearrangeRegionsAction = action;
			// Entries from an earlier offer are dropped first, because Dictionary.Add below throws
			// on a key that is already present.
			dragHandlers.Clear();

			int playerId = action.PlayerId.Value;
			principalityView = RivalsPrincipalitysComponent.Instance.GetPrincipalityForPlayerId(delayedEvent.RivalsGameState, playerId);
			RivalsPrincipalityState principalityState = delayedEvent.RivalsGameState.GetPrincipalityStateForPlayer(playerId);
			List<RivalsCardData> regions = RivalsPrincipalityManager.regions.GetRegionCardsIncludingSpecial(principalityState);

			foreach(var region in regions) {
				principalityView.HighlightCardAtPosition(region.GridPosition, RivalsHighlightType.RelocationStart, true);
				RivalsGameCardComponent handler = principalityView.GetCardComponentAtPosition(region.GridPosition);
				DragAndDropHandler drag = handler.GetComponent<DragAndDropHandler>();
				drag.isDraggable = true;
				dragHandlers.Add(drag, handler);
			}

			RivalsActionButton.Instance.SetButtonState(RivalsActionButtonStates.Confirm, PlayActionAndReset);
		}

		private void PlayActionAndReset() {
			// A fresh list on each confirm keeps region states from an earlier confirm out of the
			// action.
			rearrangeRegionsAction.RivalsGameActionState.ThemeRearrangeRegions.Regions = new List<RivalsGameCardState>();
			foreach (var dragger in dragHandlers) {
				RivalsGameCardState state = dragger.Value.currentState;
				rearrangeRegionsAction.RivalsGameActionState.ThemeRearrangeRegions.Regions.Add(state);
			}

			UnityPlayerController.Instance.PlayAction(rearrangeRegionsAction);
			RivalsActionButton.Instance.SetButtonState(RivalsActionButtonStates.Deactivated, null);
			ResetView();
		}

		private void CheckHandleDragStart(DragAndDropHandler dragHandler) {
			if(!dragHandlers.ContainsKey(dragHandler)) {
				return;
			}

			RivalsGameCardComponent card = dragHandler.GetComponent<RivalsGameCardComponent>();
			if(card == null) {
				return;
			}

			// The return point comes from the card's grid cell and spacing rather than from where
			// the drag began.
			var drag = dragHandler.GetComponent<QuadGridAlignedGameComponent>();
			startingPos = QuadGridWorldSpace.GetWorldPosition(drag.PositionOnGrid, drag.GetSpacing());

			principalityView.HideAllHighlights();
			foreach (var dragger in dragHandlers) {
				if(dragger.Key == dragHandler) {
					continue;
				}
				// Only the dragged card stays draggable, and every other region is highlighted as
				// a possible drop target.
				dragger.Key.isDraggable = false;
				principalityView.HighlightCardAtPosition(dragger.Value.currentState.CardData.GridPosition, RivalsHighlightType.RelocationEnd, true);
			}

		}

		private void CheckHandleDragStop(DragAndDropHandler dragHandler) {
			if(!dragHandlers.ContainsKey(dragHandler)) {
				return;
			}

			// The dragged object is excluded from the raycast, so the hit is the card underneath
			// it.
			RivalsGameCardComponent targetCard = RivalsCardClick.Instance.GetTouchedCard(dragHandler.gameObject);

			// Dropping on empty space or back onto itself counts as a cancelled move.
			if (targetCard == null || targetCard.Equals(dragHandlers[dragHandler])) {
				ResetOnDragRelease(dragHandler);
				return;
			}
				
			DragAndDropHandler targetHandler = targetCard.GetComponent<DragAndDropHandler>();
			// The target must be another tracked region. Any other card rejects the drop.
			if (targetHandler == null || !dragHandlers.ContainsKey(targetHandler)) {
				ResetOnDragRelease(dragHandler);
				return;
			}

			// After the swap, RestoreViewToDraggableState makes every region draggable and
			// highlighted again for the next move.
			principalityView.SwapCardsAtPositions(dragHandlers[dragHandler].currentState.CardData.GridPosition, targetCard.currentState.CardData.GridPosition);
			RivalsHandleAudio.Instance.OnCardPositionSwapped();
			RestoreViewToDraggableState(dragHandler);
		}

		private void ResetOnDragRelease(DragAndDropHandler dragHandler) {
			CyrevioGameCardAnimator tween = dragHandler.GetComponent<CyrevioGameCardAnimator>();
			if(tween != null) {
				// Returns the card to startingPos over 0.5 seconds.
				tween.AnimateTo(startingPos, null, 0.5f, true, null);
			}
			RestoreViewToDraggableState(dragHandler);
		}

		private void RestoreViewToDraggableState(DragAndDropHandler dragHandler) {
			principalityView.HideAllHighlights();
			foreach (var dragger in dragHandlers) {
				dragger.Key.isDraggable = true;
				principalityView.HighlightCardAtPosition(dragger.Value.currentState.CardData.GridPosition, RivalsHighlightType.RelocationStart, true);
			}
		}
			
		private void ResetView() {
			RivalsPrincipalitysComponent.Instance.HideAllHighlights();
			rearrangeRegionsAction = null;
			principalityView = null;
			// Drag is turned off for all placed cards here, not only the regions tracked in
			// dragHandlers.
			RivalsPrincipalitysComponent.Instance.DisableDragForAllPlacedCards();
			dragHandlers.Clear();
		}
	}
}
