/*
 * First step of the feud event: the player with the strength advantage picks a subset of the other
 * player's buildings. GenerateAll fills Candidates from GetDestroyableBuildings for the weaker
 * player. Apply stores the chosen SelectedCandidates in IntermediateState.SelectedCardsData. The
 * select-building action reads that shared list and later sets it to null. Both steps ask
 * GetPlayerWithStrengthAdvantage who is stronger, so they agree on who acts.
 */
using System.Collections.Generic;
using Common.GameLogic.Actions;
using Common.GameLogic.Model;
using Rivals.GameLogic.Model;
using Rivals.GameLogic.Rules;
using UnityEngine;

namespace Rivals.GameLogic.Actions
{
    public static class RivalsBase_EventCardFeudSelectPossibleBuildings_GameAction
    {
        public static CommonContextId [] ValidContexts()
        {
            return new [] { CommonContextId.AsRivalsId(RivalsGameActionContextId.Base_EventCardFeudSelectPossibleBuildings) };
        }
        
        public static void GenerateAll(CommonGameState gameState, int playerId, ref List<CommonGameActionState> actions)
        {
            var action = CommonGameActionState.CreateRivalsAction(RivalsGameActionId.Base_EventCardFeudSelectPossibleBuildings);
            action.RivalsGameActionState.AsFeud = BaseFeudCard.CreateEmpty();
            // Both lists start empty, so when no player has the advantage the action still carries
            // non-null lists rather than null.
            action.RivalsGameActionState.AsFeud.Candidates = new List<RivalsCardData>();
            action.RivalsGameActionState.AsFeud.SelectedCandidates = new List<RivalsCardData>();
            var playerWithAdvantage = BaseDiceEventCardFeudRule.GetPlayerWithStrengthAdvantage(gameState.RivalsGameState);
            action.PlayerId = playerId;
            if (playerWithAdvantage != null)
            {
                // Same 0/1 flip as in the select-building step: an advantage of 0 targets player
                // 1's buildings, and any other id targets player 0.
                var weakerPlayerId = playerWithAdvantage.Value == 0 ? 1 : 0;
                action.RivalsGameActionState.AsFeud.Candidates = BaseDiceEventCardFeudRule.GetDestroyableBuildings(gameState.RivalsGameState, weakerPlayerId);
            }
            actions.Add(action);
        }

        public static bool IsValid(CommonGameState gameState, CommonGameActionState actionState, bool validationBeforeApply, CommonHintCollection hints = null)
        {
            var playerWithAdvantage = BaseDiceEventCardFeudRule.GetPlayerWithStrengthAdvantage(gameState.RivalsGameState);
            var isFeudPlayable = BaseDiceEventCardFeudRule.IsFeudPlayable(gameState);
            // Both sides are nullable ints, so the comparison is false when either is null, and
            // only the advantaged player can pass.
            var isTargetValid = playerWithAdvantage != null && actionState.PlayerId == playerWithAdvantage;
            // If any player is protected against events, the feud is rejected before playability
            // or the target is considered.
            if (BaseSharedEventCardRule.IsAnyPlayerProtectedAgainstEvent(gameState))
            {
                return false;
            }
            return isFeudPlayable && isTargetValid;
        }

        public static void Apply(CommonGameState gameState, CommonGameActionState actionState)
        {
            // The list is stored as a reference, not a copy, so the next step works on this
            // action's own SelectedCandidates.
            gameState.RivalsGameState.IntermediateState.SelectedCardsData = actionState.RivalsGameActionState.AsFeud.SelectedCandidates;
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
