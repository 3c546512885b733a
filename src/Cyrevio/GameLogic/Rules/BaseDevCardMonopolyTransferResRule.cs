/*
 * Carries out a Monopoly transfer. For each player listed in the action, the bundle given for that
 * player moves from that player's resources into the active player's resources. The AI sympathy
 * between that player and the active player is also lowered.
 */
using Cyrevio.GameLogic.Model;
using Common.GameLogic.Model;
using System;

namespace Cyrevio.GameLogic.Rules {
    public class BaseDevCardMonopolyTransferResRule {
        public BaseDevCardMonopolyTransferResRule() {
        }

        public static Boolean IsValid(CyrevioGameState gameState, CommonGameActionState actionState) {
            if (actionState.PlayerId.Value != gameState.Match.GetActivePlayerId(gameState)) {
                return false;
            }

            return true;
        }

        public static void Apply(CyrevioGameState gameState, CommonGameActionState actionState) {

            int activePlayerId = gameState.Match.GetActivePlayerId(gameState);
            // The amounts are taken from the action as given, keyed by the id of the player who
            // hands them over.
            foreach (int playerId in actionState.CyrevioGameActionState.AsResourcesFromPlayers.Resources.Keys) {
                CardBundleModel transferRes = actionState.CyrevioGameActionState.AsResourcesFromPlayers.Resources[playerId];
                // Each listed player costs 2 sympathy, whatever amount they hand over.
                Cyrevio.GameLogic.Controllers.AI.Sympathy.Decrease(gameState, playerId, activePlayerId, 2d);
                gameState.Player[activePlayerId].Inventory.Resources.Add(transferRes);
                gameState.Player[playerId].Inventory.Resources.Sub(transferRes);
            }
        }
    }
}
