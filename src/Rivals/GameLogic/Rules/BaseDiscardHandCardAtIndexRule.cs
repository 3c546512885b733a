/*
 * Discards the hand card at HandCardIndex straight to the shared discard stack for the active
 * player, with no theme-set or hand-limit check.
 */
using System.Linq;
using UnityEngine;
using Rivals.GameLogic.Model;

namespace Rivals.GameLogic.Rules
{
	public static class BaseDiscardHandCardAtIndexRule
	{
        public static void Apply(RivalsGameState gameState, RivalsGameActionState action, int playerID)
        {
            // Value requires a set index; IsActionSetupOkay guards this only when validation runs.
            var indexInHand = action.HandCardIndex.Value;

            // The card is read before RemoveAt, so the index still points at it.
            var handCard = gameState.PlayerState[playerID].HandCards[indexInHand];

            //add to discard stack
            gameState.DiscardStack.Cards.Add(handCard);

            //remove from hand
            gameState.PlayerState[playerID].HandCards.RemoveAt(indexInHand);
        }

        public static bool IsActionSetupOkay(RivalsGameActionState action, RivalsGameState gameState, int playerID)
        {
            if(action.HandCardIndex == null)
            {
                return false;
            }

            // Valid indices run from 0 to the hand count minus one.
            if(action.HandCardIndex.Value < 0 || action.HandCardIndex.Value >= gameState.PlayerState[playerID].HandCards.Count)
            {
                return false;
            }

            return true;
        }

        public static bool IsValid(RivalsGameActionState action, bool validationBeforeApply, RivalsGameState gameState, int playerID)
        {
            //Endphase?
            if (gameState.MatchState.GetActivePlayerId(gameState) != playerID) { return false; }

            // Without validationBeforeApply only the active-player check applies; index checks run
            // just before apply.
            if(validationBeforeApply && !IsActionSetupOkay(action, gameState, playerID)) { return false; }

            return true;
        }
    }
}
