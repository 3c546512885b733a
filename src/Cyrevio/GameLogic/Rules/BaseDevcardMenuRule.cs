/*
 * Opens the development-card purchase menu for the active player, provided they can afford a
 * development card at its cost after modifiers. Apply always starts a new DevCardState, discarding
 * any earlier choices, and sets ShowPurchaseMenu.
 */
using System;
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Operations;

namespace Cyrevio.GameLogic.Rules {
    public static class BaseDevcardMenuRule {

        public static Boolean IsValid(int playerId, CyrevioGameState gameState) {

            if (gameState.Match.GetActivePlayerId(gameState) != playerId)
                return false;

            if (!InventoryOperations.HasBuildResources(CyrevioBuildCostType.Base_DevelopmentCard, playerId, gameState))
                return false;

            return true;
        }

        public static void Apply(int playerId, CyrevioGameActionState action, CyrevioGameState gameState) {
            gameState.IntermediateState.DevCardState = IntermediateDevCardState.CreateEmpty();

            gameState.IntermediateState.DevCardState.ShowPurchaseMenu = true;
        }
    }
}
