/*
 * Records the resource type the active player names for the Monopoly development card, keeping it
 * in the intermediate DevCardState, which Apply creates when absent. IsValid requires a chosen
 * type on the action and that the action comes from the active player.
 */
using System;
using Cyrevio.GameLogic.Model;
using Common.GameLogic.Model;

namespace Cyrevio.GameLogic.Rules {
    public class BaseDevCardMonopolyChooseResTypeRule {
        public BaseDevCardMonopolyChooseResTypeRule() {
        }

        public static Boolean IsValid(CyrevioGameState gameState, CommonGameActionState actionState) {
            if (actionState.CyrevioGameActionState.AsResourceTypeToChoose == null) {
                return false;
            }

            if (gameState.Match.GetActivePlayerId(gameState) != actionState.PlayerId.Value) {
                return false;
            }

            return true;
        }

        public static void Apply(CyrevioGameState gameState, CommonGameActionState actionState) {
            if (gameState.IntermediateState.DevCardState == null) {
                gameState.IntermediateState.DevCardState = IntermediateDevCardState.CreateEmpty();
            }
            // This overwrites any type chosen earlier in the same card state.
            gameState.IntermediateState.DevCardState.ChosenResourceType = actionState.CyrevioGameActionState.AsResourceTypeToChoose.ChosenResourceType;

        }
    }
}
