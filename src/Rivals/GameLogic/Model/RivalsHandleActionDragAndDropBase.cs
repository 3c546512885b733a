/*
 * Runs drag-and-drop of cards for a handled action. When the action becomes available it looks up
 * the acting player's principality view, highlights the cards the subclass lists as draggable,
 * enables dragging on them and subscribes to the drag manager's start event. On start it
 * highlights targets, records where the card came from, and swaps the start subscription for the
 * stop subscription, so one drag is followed at a time. On stop, a subclass check decides between
 * executing the drop and resetting, or animating the card back and offering the drag again. Shared
 * helpers validate and highlight drops onto draw stacks or open build stacks.
 */
using System.Collections.Generic;
using Common.GameLogic.Controllers;
using Common.GameLogic.Model;
using Rivals.DragInput;
using Rivals.GameLogic.Utilities;
using Rivals.Unity;
using Rivals.Unity.Components;
using UnityEngine;
using Common.Unity.Animation;

namespace Rivals.GameLogic.Model
{
    public abstract class RivalsHandleActionDragAndDropBase : RivalsHandleActionBase
    {
        /// <summary>
        /// Null while no drag is in progress; ReturnCard refuses to animate without it.
        /// </summary>
        private Vector3? dragStartPosition;
        protected RivalsPrincipalityView principalityView;

        /// <summary>
        /// Called for highlighting, for enabling and disabling, and again in every drag callback,
        /// so it should return the same cards for as long as the action is active.
        /// </summary>
        protected abstract List<RivalsCardData> GetDraggableCards();

        protected abstract bool IsValidDragEnd(RivalsGameCardState draggedCard);

        protected abstract void ExecuteSuccessfulDragEnd(RivalsGameCardComponent draggedCardCompo);

        /// <summary>
        /// The default only clears highlights; overrides draw the drop targets for the dragged
        /// card.
        /// </summary>
        protected virtual void HighlightTargets(RivalsGameCardState draggedCard)
        {
            RivalsPrincipalitysComponent.Instance.HideAllHighlights();
        }

        protected override void OnHandledActionAvailable(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            base.OnHandledActionAvailable(action, delayedEvent);

            // Must be set before DragStartAvailable, because highlighting and SetCardsDraggable
            // read cards from this view.
            this.principalityView = RivalsPrincipalitysComponent.Instance.GetPrincipalityForPlayerId(handledEvent.RivalsGameState, handledAction.PlayerId.Value);
            DragStartAvailable();
        }

        /// <summary>
        /// Height handed to the drag handler when a drag starts.
        /// </summary>
        protected virtual float GetTargetY()
        {
            return 0.3f;
        }

        protected virtual RivalsHighlightType GetDraggableCardHighlightType()
        {
            return RivalsHighlightType.Discard;
        }

        protected virtual void DragStartAvailable()
        {
            HighlightDraggableCards();

            SetCardsDraggable(true);
            this.dragStartPosition = null;
            // Removing before adding keeps a single subscription when this runs again after a card
            // is returned.
            RivalsDragInputManager.Instance.StartDraggingEvent -= OnStartDrag;
            RivalsDragInputManager.Instance.StartDraggingEvent += OnStartDrag;
        }

        protected void DeactivateDrag()
        {
            RivalsPrincipalitysComponent.Instance.HideAllHighlights();
            RivalsDragInputManager.Instance.StartDraggingEvent -= OnStartDrag;
            RivalsDragInputManager.Instance.StopDraggingEvent -= OnEndDrag;
            // Relies on principalityView still being set, which is why Reset calls this before
            // clearing it.
            SetCardsDraggable(false);
            this.dragStartPosition = null;
        }

        private void HighlightDraggableCards()
        {
            RivalsPrincipalitysComponent.Instance.HideAllHighlights();
            foreach (RivalsCardData card in GetDraggableCards())
            {
                this.principalityView.HighlightCardAtPosition(card.GridPosition, GetDraggableCardHighlightType());
            }
        }

        private void SetCardsDraggable(bool isDraggable)
        {
            foreach (RivalsCardData card in GetDraggableCards())
            {
                // Expects a card component with a DragAndDropHandler at every draggable card's
                // grid position; neither lookup is null-checked.
                RivalsGameCardComponent component = principalityView.GetCardComponentAtPosition(card.GridPosition);
                DragAndDropHandler handler = component.GetComponent<DragAndDropHandler>();
                handler.isDraggable = isDraggable;
            }
        }

        private void OnStartDrag(DragAndDropHandler dragAndDropHandler)
        {
            // Drags of cards outside GetDraggableCards are ignored here.
            if (!ShouldHandleDrag(dragAndDropHandler))
            {
                return;
            }

            RivalsGameCardComponent cardCompo = dragAndDropHandler.GetComponent<RivalsGameCardComponent>();
            HighlightTargets(cardCompo.currentState);

            dragAndDropHandler.SetNewTargetY(GetTargetY());
            QuadGridAlignedGameComponent gridAlignedCompo = dragAndDropHandler.GetComponent<QuadGridAlignedGameComponent>();
            // A grid-aligned card's return target is its grid slot's world position rather than
            // its current transform.
            if (gridAlignedCompo != null)
            {
                this.dragStartPosition = QuadGridWorldSpace.GetWorldPosition(gridAlignedCompo.PositionOnGrid, gridAlignedCompo.GetSpacing());
            }
            else
            {
                this.dragStartPosition = dragAndDropHandler.transform.localPosition;
            }
            // Stop listening for new drags while this one is active, then subscribe to the stop
            // event with remove-then-add to avoid duplicates.
            RivalsDragInputManager.Instance.StartDraggingEvent -= OnStartDrag;
            RivalsDragInputManager.Instance.StopDraggingEvent -= OnEndDrag;
            RivalsDragInputManager.Instance.StopDraggingEvent += OnEndDrag;
        }

        private void OnEndDrag(DragAndDropHandler dragAndDropHandler)
        {
            if (!ShouldHandleDrag(dragAndDropHandler))
            {
                return;
            }

            // Unsubscribing and disabling the cards first means no new drag can begin while the
            // drop executes or the card animates back.
            RivalsDragInputManager.Instance.StopDraggingEvent -= OnEndDrag;
            SetCardsDraggable(false);
            RivalsGameCardComponent draggedCardCompo = dragAndDropHandler.GetComponent<RivalsGameCardComponent>();
            // A valid drop runs the subclass action and then Reset; an invalid one goes to
            // ReturnCard, whose completion callback re-enables dragging.
            if (IsValidDragEnd(draggedCardCompo.currentState))
            {
                ExecuteSuccessfulDragEnd(draggedCardCompo);
                Reset();
            }
            else
            {
                ReturnCard(dragAndDropHandler);
            }
        }

        private bool ShouldHandleDrag(DragAndDropHandler dragAndDropHandler)
        {
            // Cards are matched by CardData equality against the current draggable list.
            RivalsCardData droppedCard = dragAndDropHandler.GetComponent<RivalsGameCardComponent>().currentState.CardData;
            foreach (RivalsCardData cardData in GetDraggableCards())
            {
                if (cardData.Equals(droppedCard))
                {
                    return true;
                }
            }
            return false;
        }

        protected void ReturnCard(DragAndDropHandler dragAndDropHandler)
        {
            CyrevioGameCardAnimator cardAnimator = dragAndDropHandler.GetComponent<CyrevioGameCardAnimator>();
            // Without an animator or a recorded start position it only logs an error and returns.
            if (cardAnimator == null || !this.dragStartPosition.HasValue)
            {
                Debug.LogErrorFormat("Can't return dragged card. (card animator: '{0}', start position has value: {1})", cardAnimator, this.dragStartPosition.HasValue);
                return;
            }
            // Moves the card back over 0.25 seconds; on completion it clears the start position
            // and DragStartAvailable re-highlights, re-enables and resubscribes.
            cardAnimator.AnimateTo(this.dragStartPosition.Value, null, 0.25f, true, delegate(AbstractGoTween tween) {
                    this.dragStartPosition = null;
                    DragStartAvailable();
            });
        }

        protected virtual void Reset()
        {
            DeactivateDrag();
            principalityView = null;
        }

        /// <summary>
        /// The touched stack must be an open build or draw stack. If the build menu maps the card's
        /// id to a build stack, only that exact stack is accepted; otherwise only a draw stack
        /// whose theme set matches the card's. For example, a card with no build stack dropped on
        /// an open build stack returns false.
        /// </summary>
        protected bool IsValidDragEndDiscardToDrawStackOrOpenBuildStack(RivalsGameCardState draggedCard)
        {
            RivalsGameStackComponent component = RivalsCardClick.Instance.GetTouchedDrawStack(false, false);

            if (component == null)
            {
                return false;
            }

            if (component.stackType != StackType.OpenBuildStack && component.stackType != StackType.DrawStack)
            {
                return false;
            }

            RivalsGameStackComponent openBuildStackComponent = GetTargetOpenBuildStackForDraggedCard(draggedCard);
            if (openBuildStackComponent != null)
            {
                if (!openBuildStackComponent.Equals(component))
                {
                    return false;
                }
            }
            else if (component.stackType == StackType.DrawStack)
            {
                if (draggedCard.CardData.ThemeCardDefinition.ThemeSet != component.themeSet)
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Null when the build menu has no stack for this card id; both validation and highlighting
        /// branch on that.
        /// </summary>
        protected RivalsGameStackComponent GetTargetOpenBuildStackForDraggedCard(RivalsGameCardState draggedCard)
        {
            return RivalsBuildMenu.Instance.GetBuildStackForCardID(draggedCard.CardData.ThemeCardDefinition.Id);
        }

        /// <summary>
        /// Mirrors the validation rule: either the single mapped build stack or all draw stacks of
        /// the card's theme set are highlighted.
        /// </summary>
        protected void HighlightPossibleDrawStacksForDraggedCard(RivalsGameCardState draggedCard)
        {
            RivalsGameStackComponent openBuildStackComponent = GetTargetOpenBuildStackForDraggedCard(draggedCard);
            if (openBuildStackComponent != null)
            {
                openBuildStackComponent.ShowHighlight(RivalsHighlightType.StackHighlightOnHandCardDrag);
            }
            else
            {
                RivalsThemeSetTypes themeSet = draggedCard.CardData.ThemeCardDefinition.ThemeSet;
                RivalsPrincipalitysComponent.Instance.HighlightStacksOfType(StackType.DrawStack, RivalsHighlightType.StackHighlightOnHandCardDrag, themeSet, false);
            }
        }
    }
}
