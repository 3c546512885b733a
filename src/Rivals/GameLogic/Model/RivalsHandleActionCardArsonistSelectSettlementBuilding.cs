/*
 * First step of the arsonist action: the list-selection base class lets the player pick one
 * building from the possible buildings. The pick is stored as ChosenBuilding, which the
 * discard-building handler later offers as its only draggable card.
 */
using Common.GameLogic.Controllers;
using Common.GameLogic.Model;
using Common.GameLogic.Unity;
using Rivals.GameLogic;
using Rivals.GameLogic.Model;
using Rivals.GameLogic.Rules;
using System.Collections.Generic;

namespace Rivals.GameLogic.Model
{
    public class RivalsHandleActionCardArsonistSelectSettlementBuilding : RivalsHandleActionSelectFromListBase
    {
        protected override RivalsGameActionId GetHandledGameActionID()
        {
            return RivalsGameActionId.EOT_ActionCardArsonistSelectSettlementBuilding;
        }

        protected override List<RivalsCardData> GetSelectableCards()
        {
            return handledAction.RivalsGameActionState.EotArsonistDestroyBuilding.PossibleBuildings;
        }

        protected override int GetTargetAmount()
        {
            // Exactly one building must be picked.
            return 1;
        }

        protected override void PlayActionWithSelection(List<RivalsCardData> _selection)
        {
            // Indexing [0] relies on the target amount of 1, so the selection holds exactly one
            // card.
            handledAction.RivalsGameActionState.EotArsonistDestroyBuilding.ChosenBuilding = _selection[0];
            UnityPlayerController.Instance.PlayAction(handledAction);
        }
    }
}
