/*
 * Handles the feud step where the player drags a building onto a draw stack. The draggable cards
 * come from the intermediate selection in the event's game state, and draw stacks are highlighted
 * in addition to the base targets. On a valid drop, the card is animated onto the touched stack.
 * Only after that animation completes are the card and the stack index written into the feud state
 * and the action played.
 */
using Common.GameLogic.Unity;
using Rivals.Unity;
using System.Collections.Generic;

namespace Rivals.GameLogic.Model
{
    public class RivalsHandleEventCardFeudDiscardBuilding : RivalsHandleActionDragAndDropBase
    {
        protected override RivalsGameActionId GetHandledGameActionID()
        { return RivalsGameActionId.Base_EventCardFeudSelectBuilding; }

        protected override List<RivalsCardData> GetDraggableCards()
        { return handledEvent.RivalsGameState.IntermediateState.SelectedCardsData; }

        protected override void HighlightTargets(RivalsGameCardState draggedCard)
        {
            base.HighlightTargets(draggedCard);
            HighlightPossibleDrawStacksForDraggedCard(draggedCard);
        }

        protected override bool IsValidDragEnd(RivalsGameCardState draggedCard)
        { return IsValidDragEndDiscardToDrawStackOrOpenBuildStack(draggedCard); }

        protected override void ExecuteSuccessfulDragEnd(RivalsGameCardComponent draggedCardCompo)
        {
            // The target stack is read from the touch at drop time, so it matches the stack the
            // card was released on.
            var stackComponent = RivalsCardClick.Instance.GetTouchedDrawStack(false, false);
            
            Rivals.Unity.Components.RivalsGameStackComponent.AnimateDropCardObjectToStack(draggedCardCompo.gameObject, stackComponent.transform,
                (tween) =>
                {
                    // This runs in the tween's completion callback, so the action is sent only
                    // after the drop animation has finished.
                    handledAction.RivalsGameActionState.AsFeud.SelectedCard = draggedCardCompo.currentState.CardData;
                    handledAction.RivalsGameActionState.AsFeud.StackIndex = stackComponent.GetDrawStackIndex();
                    UnityPlayerController.Instance.PlayAction(handledAction);
                });
        }
    }
}
