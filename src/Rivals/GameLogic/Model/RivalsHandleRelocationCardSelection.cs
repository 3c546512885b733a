/*
 * Runs the card relocation action as drag and drop in the acting player's principality. When the
 * player controller offers the relocation action, the candidate cards are highlighted and made
 * draggable. Starting a drag on one records it as the first selection through
 * BaseActionCardRelocationRule and narrows the highlights to valid partners. Dropping it on a
 * selectable card records the second selection, swaps the two cards in the view and plays the
 * action. The stored action, delayed event, handler list and starting position are shared by these
 * steps. The drag handlers read relocationAction and relocationEvent, so they depend on the
 * relocation offer having arrived first.
 */
using System.Collections.Generic;
using UnityEngine;
using Common.Unity.Animation;
using Rivals.GameLogic.Rules;
using Rivals.DragInput;
using Common.GameLogic.Model;
using Common.GameLogic.Controllers;
using Rivals.GameLogic.View;
using Rivals.GameLogic.Utilities;
using Rivals.Unity;
using Rivals.Unity.Components;
using Common.GameLogic.Unity;
using Common.Unity;

namespace Rivals.GameLogic.Model
{
	/// <summary>
	/// Reachable through the static Instance; it keeps no selection state itself, since the
	/// selections live in the action state and are set through the rule class.
	/// </summary>
	public class RivalsHandleRelocationCardSelection : MonoBehaviour 
    {
        /// <summary>
        /// Assigned in Awake, so if several of these components exist, the one that woke last is
        /// the one stored.
        /// </summary>
        public static RivalsHandleRelocationCardSelection Instance { get; private set; }
        /// <summary>
        /// Handlers enabled for the current relocation offer; the drag callbacks ignore any handler
        /// that is not in this list.
        /// </summary>
        private List<DragAndDropHandler> dragHandlerList = new List<DragAndDropHandler>();

        /// <summary>
        /// Set only when the cancel action is offered; ButtonCancelAction plays whatever was stored
        /// last.
        /// </summary>
        private CommonGameActionState cancelRelocationAction;
        private CommonGameActionState relocationAction;   
        /// <summary>
        /// Kept so the drag callbacks can reach the game state and look up the principality after
        /// the offer callback has returned.
        /// </summary>
        private DelayedControllerEvent relocationEvent;
        /// <summary>
        /// World position of the first dragged card's grid cell, used to animate it back when the
        /// drop is rejected.
        /// </summary>
        private Vector3 startingPos;

        private void Awake()
        {
            // Set in Awake so other components can reach Instance during their own Start.
            Instance = this;
        }

        void Start()
        {
            // Both callbacks are registered with this component as owner, which lets OnDestroy
            // remove them together through RemoveSubscriptions.
            UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsRivalsId(RivalsGameActionId.Base_ActionCardRelocationCancel), this, OnRelocationCancelAvailable);
            UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsRivalsId(RivalsGameActionId.Base_ActionCardRelocation), this, OnRelocationSelectFieldsAvailable);

            // Removing before adding keeps at most one subscription of each method on the drag
            // manager's events.
            RivalsDragInputManager.Instance.StartDraggingEvent -= CheckHandleDragStart;
            RivalsDragInputManager.Instance.StartDraggingEvent += CheckHandleDragStart;
            RivalsDragInputManager.Instance.StopDraggingEvent -= CheckHandleDragStop;
            RivalsDragInputManager.Instance.StopDraggingEvent += CheckHandleDragStop;
        }

        private void OnDestroy()
        {
            // The controller is only asked to remove subscriptions while playing and while it
            // still exists.
            if (Application.isPlaying && UnityPlayerController.Instance != null)
                UnityPlayerController.Instance.RemoveSubscriptions(this);

            RivalsDragInputManager.Instance.StartDraggingEvent -= CheckHandleDragStart;
            RivalsDragInputManager.Instance.StopDraggingEvent -= CheckHandleDragStop;
        }

        private void OnRelocationCancelAvailable(CommonGameActionState action, DelayedControllerEvent delayedEvent)
		{
            cancelRelocationAction = action;
        }

        /// <summary>
        /// The UI is cleared before the cancel action is played.
        /// </summary>
        private void ButtonCancelAction()
        {
            ResetRelocationUI();

            UnityPlayerController.Instance.PlayAction(cancelRelocationAction);
        }

        private void ResetRelocationUI()
        {
            // Drag is disabled on every placed card, not only on the listed ones, and the list is
            // emptied so later drag events are ignored.
            RivalsPrincipalitysComponent.Instance.HideAllHighlights();
            RivalsPrincipalitysComponent.Instance.DisableDragForAllPlacedCards();
            dragHandlerList.Clear();
        }

        /// <summary>
        /// Each offer rebuilds the draggable set from scratch; clearing first drops handlers left
        /// over from an earlier offer.
        /// </summary>
        private void OnRelocationSelectFieldsAvailable(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            relocationAction = action;
            relocationEvent = delayedEvent;
            dragHandlerList.Clear();

            RivalsPrincipalityView principalityView = RivalsPrincipalitysComponent.Instance.GetPrincipalityForPlayerId(delayedEvent.RivalsGameState, action.PlayerId.Value);

            // Non-region and region candidates get the same treatment: a start highlight, drag
            // enabled and an entry in the handler list.
            foreach (var item in action.RivalsGameActionState.CardExchange.CandidatesNonRegions)
            {
                principalityView.HighlightCardAtPosition(item, RivalsHighlightType.RelocationStart, true);
                DragAndDropHandler dragHandler = principalityView.GetCardComponentAtPosition(item).GetComponent<DragAndDropHandler>();                
                dragHandler.isDraggable = true;
                dragHandlerList.Add(dragHandler);
            }
            
            foreach (var item in action.RivalsGameActionState.CardExchange.CandidatesRegions)
            {
                principalityView.HighlightCardAtPosition(item, RivalsHighlightType.RelocationStart, true);
                DragAndDropHandler dragHandler = principalityView.GetCardComponentAtPosition(item).GetComponent<DragAndDropHandler>();
                dragHandler.isDraggable = true;
                dragHandlerList.Add(dragHandler);
            }
		}

        /// <summary>
        /// Only cards enabled for this relocation start the first-selection step.
        /// </summary>
        private void CheckHandleDragStart(DragAndDropHandler dragHandler)
        {
            if (!dragHandlerList.Contains(dragHandler))
                return;
            HandleTouchForRelocationFirstCardSelected(dragHandler);
        }


        /// <summary>
        /// Only a listed handler can complete the swap; a drop from any other card is ignored.
        /// </summary>
        private void CheckHandleDragStop(DragAndDropHandler dragHandler)
        {
            if (!dragHandlerList.Contains(dragHandler))
                return;
            HandleTouchForRelocationSecondCardSelected(dragHandler);
        }

        private void ConfirmRelocationPlayAction()
        {
            ResetRelocationUI();

            UnityPlayerController.Instance.PlayAction(relocationAction);
        }



        /// <summary>
        /// The drag continues even if this step returns early, because neither early return changes
        /// any handler.
        /// </summary>
        private void HandleTouchForRelocationFirstCardSelected(DragAndDropHandler dragHandler)
        {
            RivalsGameCardComponent component = dragHandler.GetComponent<RivalsGameCardComponent>();

			if (component == null)
            {
				return;
            }
			
			RivalsGameCardState card = component.currentState;

            QuadGridAlignedGameComponent gridAlignedComponent = dragHandler.GetComponent<QuadGridAlignedGameComponent>();
            // The start position is taken before the rule check, so a later reset always animates
            // back to the cell of the most recently touched card.
            startingPos = QuadGridWorldSpace.GetWorldPosition(gridAlignedComponent.PositionOnGrid, gridAlignedComponent.GetSpacing());

		    // If the rule rejects the card, the start highlights and the other handlers are left
		    // unchanged.
		    if (!BaseActionCardRelocationRule.SelectCardForRelocation(relocationEvent.GameState, relocationAction.RivalsGameActionState, card))
            { 
                return; 
            }

            RivalsPrincipalityView principalityView = RivalsPrincipalitysComponent.Instance.GetPrincipalityForPlayerId(relocationEvent.RivalsGameState, relocationAction.PlayerId.Value);
            principalityView.HideAllHighlights();

            // Locks out every other candidate so only the card already chosen can be dragged to
            // its partner.
            foreach (DragAndDropHandler h in dragHandlerList)
            {
                if (h != dragHandler)
                    h.isDraggable = false;
            }

            HighlightSelectableCards(principalityView, RivalsHighlightType.RelocationEnd);
		}
		
        /// <summary>
        /// Each failure path goes through ResetOnDragRelease, which undoes the first selection and
        /// restores the start state.
        /// </summary>
        private void HandleTouchForRelocationSecondCardSelected(DragAndDropHandler dragHandler)
        {
            // A drop without a recorded first card, for example after the first-selection step
            // returned early, is rolled back.
            if (!BaseActionCardRelocationRule.FirstCardSet(relocationAction.RivalsGameActionState))
            {
                ResetOnDragRelease(dragHandler);
                return;
            }
            
            // Finds the card under the dropped object, not the dragged card itself.
            RivalsGameCardComponent component = RivalsCardClick.Instance.GetTouchedCard(dragHandler.gameObject);
            if (component == null)
            {
                ResetOnDragRelease(dragHandler);
                return;
            }
			
			RivalsGameCardState card = component.currentState;

            // The target must pass both IsCardSelectable and the rule's own selection; a failure
            // in either rolls back.
            if (!BaseActionCardRelocationRule.IsCardSelectable(relocationEvent.GameState.RivalsGameState, relocationAction.RivalsGameActionState, card))
            {
                ResetOnDragRelease(dragHandler);
                return;
            }
		    if (!BaseActionCardRelocationRule.SelectCardForRelocation(relocationEvent.GameState, relocationAction.RivalsGameActionState, card))
            {
                ResetOnDragRelease(dragHandler);
                return;
            }
            
            RivalsPrincipalityView principalityView = RivalsPrincipalitysComponent.Instance.GetPrincipalityForPlayerId(relocationEvent.RivalsGameState, relocationAction.PlayerId.Value);
		    
            // Once the second selection has been accepted, the action state holds both grid
            // positions.
            CardGridPosition position1 = relocationAction.RivalsGameActionState.CardExchange.SelectedFirst;
            CardGridPosition position2 = relocationAction.RivalsGameActionState.CardExchange.SelectedSecond;
            // The view is swapped and the sound is played before ConfirmRelocationPlayAction
            // clears the UI and submits the action.
            principalityView.SwapCardsAtPositions(position1, position2);
            RivalsHandleAudio.Instance.OnCardPositionSwapped();
            ConfirmRelocationPlayAction();
        }

		/// <summary>
		/// Highlights only the candidates that IsCardSelectable accepts for the current first
		/// selection, regions first and then non-regions.
		/// </summary>
		private void HighlightSelectableCards(RivalsPrincipalityView principalityView, RivalsHighlightType highlightType)
		{
			RivalsPrincipalityState principalityState = relocationEvent.RivalsGameState.GetPrincipalityStateForPlayer(relocationAction.PlayerId.Value);
			
			// Highlight all placeable regions
			foreach (CardGridPosition position in relocationAction.RivalsGameActionState.CardExchange.CandidatesRegions)
			{
				// Cards are read from the principality state, not from the view, so the check uses
				// the game model.
				RivalsGameCardState cardToPlace = RivalsPrincipalityManager.cards.GetCardAtPosition(principalityState, position);
				if (BaseActionCardRelocationRule.IsCardSelectable(relocationEvent.RivalsGameState, relocationAction.RivalsGameActionState, cardToPlace))
				{
					principalityView.HighlightCardAtPosition(position, highlightType, true);
				}
			}
			
			// Highlight non-regions cards
			foreach (CardGridPosition position in relocationAction.RivalsGameActionState.CardExchange.CandidatesNonRegions)
			{
				RivalsGameCardState cardToPlace = RivalsPrincipalityManager.cards.GetCardAtPosition(principalityState, position);
				if (BaseActionCardRelocationRule.IsCardSelectable(relocationEvent.RivalsGameState, relocationAction.RivalsGameActionState, cardToPlace))
				{
					principalityView.HighlightCardAtPosition(position, highlightType, true);
				}
			}
		}

        private void ResetOnDragRelease(DragAndDropHandler dragHandler)
        {
            // Clearing the first selection lets the next drag start a fresh choice.
            BaseActionCardRelocationRule.ClearFirstSelected(relocationAction.RivalsGameActionState);
            CyrevioGameCardAnimator animator = dragHandler.GetComponent<CyrevioGameCardAnimator>();
            if (animator != null)
            {
                // Animates over 0.5 seconds back to the cell recorded when the drag began.
                animator.AnimateTo(startingPos, null, 0.5f, true);
            }

            RivalsPrincipalityView principalityView = RivalsPrincipalitysComponent.Instance.GetPrincipalityForPlayerId(relocationEvent.RivalsGameState, relocationAction.PlayerId.Value);
            // Brings back the start highlights on the candidates that are still selectable.
            HighlightSelectableCards(principalityView, RivalsHighlightType.RelocationStart);

            // Makes the other candidates draggable again; the dragged handler's flag is left as it
            // is.
            foreach (DragAndDropHandler h in dragHandlerList)
            {
                if (h != dragHandler)
                    h.isDraggable = true;
            }
            
        }
	}
}
