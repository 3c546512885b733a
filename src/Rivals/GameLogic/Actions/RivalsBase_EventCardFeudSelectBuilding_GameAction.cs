/*
 * Second step of the feud event: the player without the strength advantage chooses a building, and
 * Apply calls DestroyBuilding with the action's feud payload. The list being chosen from is the
 * one the possible-buildings action stored in IntermediateState.SelectedCardsData. GenerateAll
 * offers one empty feud action to whichever player it is asked for, and IsValid then limits play
 * to the weaker player.
 */
using System.Collections.Generic;
using Common.GameLogic.Actions;
using Common.GameLogic.Model;
using Rivals.GameLogic.Model;
using Rivals.GameLogic.Rules;
using UnityEngine;

namespace Rivals.GameLogic.Actions
{
    public static class RivalsBase_EventCardFeudSelectBuilding_GameAction
    {
        public static CommonContextId[] ValidContexts()
        {
            return new[] { CommonContextId.AsRivalsId(RivalsGameActionContextId.Base_EventCardFeudSelectBuilding) };
        }

        public static void GenerateAll (CommonGameState gameState, int playerId, ref List<CommonGameActionState> actions)
        {
            var action = CommonGameActionState.CreateRivalsAction(RivalsGameActionId.Base_EventCardFeudSelectBuilding);
            // The payload starts empty, so whatever DestroyBuilding acts on has to be filled into
            // it after generation.
            action.RivalsGameActionState.AsFeud = BaseFeudCard.CreateEmpty();
            action.PlayerId = playerId;
            actions.Add(action);
        }

        public static bool IsValid(CommonGameState gameState, CommonGameActionState actionState, bool validationBeforeApply, CommonHintCollection hints = null)
        {
            var playerWithAdvantage = BaseDiceEventCardFeudRule.GetPlayerWithStrengthAdvantage(gameState.RivalsGameState);
            // The valid player is the opposite of the advantaged one. An advantage of 0 gives 1,
            // and any other id gives 0, so only ids 0 and 1 map back and forth.
            var validPlayerId = playerWithAdvantage.Value == 0 ? 1 : 0;
            return actionState.PlayerId == validPlayerId;
        }

        public static void Apply(CommonGameState gameState, CommonGameActionState actionState)
        {
            BaseDiceEventCardFeudRule.DestroyBuilding(gameState, actionState.RivalsGameActionState);
            // The shared selection is cleared only after the destroy call, so it stays available
            // while that call runs and no stale list is left behind for a later feud.
            gameState.RivalsGameState.IntermediateState.SelectedCardsData = null;
        }

        public static ActionClassDelegate.ActionPlayType PlayType()
        {
            return ActionClassDelegate.ActionPlayType.Player;
        }
        
        public static ActionClassDelegate.ContextExitCommands ContextCommandOnExit()
        {
            return ActionClassDelegate.ContextExitCommands.LeaveContextAfterAction;
        }
    }
}
