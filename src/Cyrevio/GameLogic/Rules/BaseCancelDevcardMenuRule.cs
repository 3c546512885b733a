/*
 * Closes the development-card menu: IsValid accepts only the player whose turn it is, and Apply
 * discards the whole intermediate DevCardState, including any choices already stored in it.
 */
using System;
using Cyrevio.GameLogic.Model;

namespace Cyrevio.GameLogic.Rules {

    public static class BaseCancelDevcardMenuRule {


        public static Boolean IsValid(int playerId, CyrevioGameState gameState) {

            if (gameState.Match.GetActivePlayerId(gameState) != playerId)
                return false;

            return true;
        }

        public static void Apply(int playerId, CyrevioGameActionState action, CyrevioGameState gameState) {
            gameState.IntermediateState.DevCardState = null;

        }
    }
}
