/*
 * Handles the second step of the arsonist action, where the building already chosen must be
 * dragged onto a draw stack. There is exactly one draggable card: the building stored in the
 * action state. A valid drop animates that card into the touched stack, then records the stack
 * index and plays the action.
 */
using Common.GameLogic.Controllers;
using Common.GameLogic.Model;
using Common.GameLogic.Unity;
using Rivals.GameLogic;
using Rivals.GameLogic.Model;
using Rivals.GameLogic.Rules;
using Rivals.Unity;
using Rivals.Unity.Components;
using System.Collections.Generic;
using UnityGameBase;

namespace Rivals.GameLogic.Model
{
    public class RivalsHandleActionCardArsonistSelectDiscardBuilding : RivalsHandleActionDragAndDropBase
    {
        /// <summary>
        /// Static one-slot list that is reused on every call rather than allocated each time; all
        /// instances of this class share it.
        /// </summary>
        private static List<RivalsCardData> draggableCards = new List<RivalsCardData>() { null };

        protected override RivalsGameActionId GetHandledGameActionID()
        {
            return RivalsGameActionId.EOT_ActionCardArsonistDiscardBuilding;
        }

        protected override List<RivalsCardData> GetDraggableCards()
        {
            // Overwrites the single slot with the building picked in the settlement-selection
            // step, so only that card can be dragged.
            draggableCards[0] = handledAction.RivalsGameActionState.EotArsonistDestroyBuilding.ChosenBuilding;
            return draggableCards;
        }

        protected override void HighlightTargets(RivalsGameCardState draggedCard)
        {
            base.HighlightTargets(draggedCard);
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
                // Only the stack index is set here, because ChosenBuilding was already filled by
                // RivalsHandleActionCardArsonistSelectSettlementBuilding.
                handledAction.RivalsGameActionState.EotArsonistDestroyBuilding.StackIndex = stackComponent.GetDrawStackIndex();
                UnityPlayerController.Instance.PlayAction(handledAction);
            });
        }
    }
}
