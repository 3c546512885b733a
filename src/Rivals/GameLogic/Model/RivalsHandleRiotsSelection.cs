/*
 * Resolves the riots event, which can be paid in two ways. Through the drag-and-drop base, a
 * discardable unit can be dragged onto a draw stack; the drop animates it there and plays the
 * action with the unit and stack index. Alternatively, tapping a highlighted gold region adds it
 * to ChosenGoldPayRegions, disables dragging and animates the field turning down. After that
 * animation, EOTEventCardRiotsRule decides whether enough gold is paid, and if so the action is
 * played and the tap handler is removed. The isAnimating flag blocks taps while a turn-down
 * animation runs.
 */
using Common.GameLogic.Model;
using Common.GameLogic.Unity;
using Rivals.GameLogic;
using Rivals.GameLogic.Model;
using Rivals.GameLogic.Rules;
using Rivals.GameLogic.View;
using Rivals.Unity;
using Rivals.Unity.Components;
using System.Collections.Generic;
using UnityGameBase;
using UnityGameBase.Core.Input.TouchDetection;

namespace Rivals.GameLogic.Model
{
    public class RivalsHandleRiotsSelection : RivalsHandleActionDragAndDropBase
    {
        /// <summary>
        /// True from a gold tap until its turn-down animation completes, so a second tap cannot add
        /// a region mid-animation.
        /// </summary>
        private bool isAnimating;

        protected override RivalsGameActionId GetHandledGameActionID()
        {
            return RivalsGameActionId.EOT_EventCardRiots;
        }

        protected override List<RivalsCardData> GetDraggableCards()
        {
            return handledAction.RivalsGameActionState.EotRiotsPayRegions.DiscardableUnits;
        }

        protected override void HighlightTargets(RivalsGameCardState draggedCard)
        {
            base.HighlightTargets(draggedCard);
            HighlightPossibleDrawStacksForDraggedCard(draggedCard);
        }

        protected override RivalsHighlightType GetDraggableCardHighlightType()
        {
            // Draggable units use a different highlight type than the base default.
            return RivalsHighlightType.FeudCandidateSelected;
        }

        protected override bool IsValidDragEnd(RivalsGameCardState draggedCard)
        {
            return IsValidDragEndDiscardToDrawStackOrOpenBuildStack(draggedCard);
        }

        protected override void ExecuteSuccessfulDragEnd(Rivals.Unity.RivalsGameCardComponent draggedCardCompo)
        {
            RivalsGameStackComponent stackComponent = Rivals.Unity.RivalsCardClick.Instance.GetTouchedDrawStack(false, false);
            RivalsGameStackComponent.AnimateDropCardObjectToStack(draggedCardCompo.gameObject, stackComponent.transform, (tween) =>
            {
                handledAction.RivalsGameActionState.EotRiotsPayRegions.ChosenUnit = draggedCardCompo.currentState.CardData;
                handledAction.RivalsGameActionState.EotRiotsPayRegions.DropStackIndex = stackComponent.GetDrawStackIndex();
                UnityPlayerController.Instance.PlayAction(handledAction);
            });
        }

        protected override void DragStartAvailable()
        {
            base.DragStartAvailable();
            // Gold regions are highlighted alongside the draggable units whenever dragging becomes
            // available.
            HighlightPossibleGoldRegions();
        }

        private void HighlightPossibleGoldRegions()
        {
            foreach (RivalsCardData cardData in handledAction.RivalsGameActionState.EotRiotsPayRegions.PossibleGoldPayRegions)
            {
                RivalsGameCardComponent card = principalityView.GetCardComponentAtPosition(cardData.GridPosition);
                // Only regions with a total rotation-based attribute amount above zero get the pay
                // highlight; an empty field stays unhighlighted.
                if (card.currentState.GetTotalAttributeAmountFromRotation() > 0)
                {
                    card.ShowHighlight(RivalsHighlightType.PayResources);
                }
            }
        }

        protected override void OnHandledActionAvailable(CommonGameActionState action, Common.GameLogic.Controllers.DelayedControllerEvent delayedEvent)
        {
            base.OnHandledActionAvailable(action, delayedEvent);

            // Deregistering first keeps the handler from being registered twice if the action
            // becomes available again.
            RivalsCardClick.Instance.DeregisterCardClick(HandleTouchForGoldPaid);
            RivalsCardClick.Instance.RegisterCardClick(HandleTouchForGoldPaid);
        }


        private void HandleTouchForGoldPaid(TouchInformation touchInfo)
        {
            if (isAnimating)
            {
                return;
            }

            RivalsGameCardComponent card = RivalsCardClick.Instance.GetTouchedCard();
            if (card == null)
            {
                return;
            }
            // The tapped card must be one of the action's possible gold-pay regions.
            if (!handledAction.RivalsGameActionState.EotRiotsPayRegions.PossibleGoldPayRegions.Contains(card.currentState.CardData))
            {
                return;
            }
            // A field with an amount of zero or less cannot pay, matching the highlight rule
            // above.
            if (card.currentState.GetTotalAttributeAmountFromRotation() <= 0)
            {
                return;
            }

            RivalsGameCardState cardState = card.currentState;

            // Each accepted tap adds one region, so the paid count equals the number of chosen
            // regions.
            handledAction.RivalsGameActionState.EotRiotsPayRegions.ChosenGoldPayRegions.Add(cardState.CardData);
            // Once gold payment starts, dragging is switched off and the highlights are reapplied.
            DeactivateDrag();
            HighlightPossibleGoldRegions();

            isAnimating = true;
            RivalsHandleResourcePayment.ViewTurnResourceFieldDown(card, (tween) =>
            {
                isAnimating = false;
                // The count is read after the animation, so it includes the region just added.
                int chosenAmount = handledAction.RivalsGameActionState.EotRiotsPayRegions.ChosenGoldPayRegions.Count;
                CheckIfEnoughGoldPaid(chosenAmount);
            }, 1);
        }

        private void CheckIfEnoughGoldPaid(int amount)
        {
            // The rule reads the chosen regions from the action itself; until it reports enough
            // gold, the handler stays registered for more taps.
            if (!EOTEventCardRiotsRule.CheckEnoughGoldPaid(handledAction))
            {
                return;
            }
            UnityPlayerController.Instance.PlayAction(handledAction);
            // Reset also deregisters the tap handler, so no further gold taps are taken after the
            // action is played.
            Reset();
        }

        protected override void Reset()
        {
            base.Reset();
            // Removes the tap handler that OnHandledActionAvailable registered.
            RivalsCardClick.Instance.DeregisterCardClick(HandleTouchForGoldPaid);
        }
    }
}
