/*
 * Lets the player resolve the archer end-of-turn action by dragging one of the offered units onto
 * a draw stack. The drag-and-drop base class runs the gesture. This subclass supplies the
 * draggable units, adds draw-stack highlights and checks the drop. On a valid drop it animates the
 * card into the touched stack, then writes the chosen unit and stack index into the action and
 * plays it.
 */
using Common.GameLogic.Controllers;
using Common.GameLogic.Model;
using Common.GameLogic.Unity;
using Rivals.GameLogic.Model;
using Rivals.GameLogic.Rules;
using Rivals.Unity.Components;
using System.Collections.Generic;
using UnityGameBase;

namespace Rivals.GameLogic.Model
{
    public class RivalsHandleActionCardArcher : RivalsHandleActionDragAndDropBase
    {
        protected override RivalsGameActionId GetHandledGameActionID()
        {
            return RivalsGameActionId.EOT_ActionCardArcherDiscardUnit;
        }

        protected override List<RivalsCardData> GetDraggableCards()
        {
            // Only units in the action's PossibleUnits list can be picked up.
            return handledAction.RivalsGameActionState.EotArcherDestroyUnit.PossibleUnits;
        }

        protected override void HighlightTargets(RivalsGameCardState draggedCard)
        {
            base.HighlightTargets(draggedCard);
            // The base highlights come first, then the draw stacks that can accept this card.
            HighlightPossibleDrawStacksForDraggedCard(draggedCard);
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
                // The choice is stored only in the animation's completion callback, so the action
                // is played after the card has visibly landed.
                handledAction.RivalsGameActionState.EotArcherDestroyUnit.ChosenUnit = draggedCardCompo.currentState.CardData;
                handledAction.RivalsGameActionState.EotArcherDestroyUnit.StackIndex = stackComponent.GetDrawStackIndex();
                UnityPlayerController.Instance.PlayAction(handledAction);
            });
        }
    }
}
