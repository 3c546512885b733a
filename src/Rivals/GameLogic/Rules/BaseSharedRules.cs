/*
 * Small helpers used by several action rules: a check that the acting player is the active one,
 * storing the hand card index of a played action card, and recording that card as AI data.
 */
using Rivals.GameLogic.Model;
using Cyrevio.GameLogic.Utilities;
using Common.GameLogic.Model;

namespace Rivals.GameLogic.Rules
{
        public static class BaseSharedRules
    {
        public static bool IsValidPlayerIsActive(CommonGameActionState action, CommonGameState commonGameState, bool validationBeforeApply) {
            var gameState = commonGameState.RivalsGameState;
            // Only the acting player's ID is compared; the action must carry a player ID, or Value
            // throws.
            if(action.PlayerId.Value != gameState.MatchState.GetActivePlayerId(gameState)) {
                return false;
            }

            return true;
        }

        public static void ApplySimpleActionCardEnter(CommonGameState commonGameState, RivalsGameActionState action, int playerID) {
            commonGameState.RivalsGameState.IntermediateState.BuildCardHandIndex = action.HandCardIndex;
        }

        public static void MarkPlayActionCard(RivalsGameState gameState, RivalsGameActionState action, int playerID) {
            int handCardIndex = action.HandCardIndex.Value;
            RivalsGameCardState gameCardState = gameState.PlayerState[playerID].HandCards[handCardIndex];

            // Any earlier AiData on the action is replaced by a new one that holds only the played
            // card.
            action.AiData = AIData.CreateEmpty();
            action.AiData.PlayedActionCard = gameCardState.CardData;
        }
    }
}
