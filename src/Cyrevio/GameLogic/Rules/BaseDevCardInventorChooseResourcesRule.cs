/*
 * Stores the resources the active player picked for the Inventor development card. IsValid
 * requires the action to carry a resource choice and to come from the active player. Apply creates
 * the intermediate DevCardState when it is missing, then saves ChosenResources into it, replacing
 * any earlier pick.
 */
using System;
using Cyrevio.GameLogic.Model;
using Common.GameLogic.Model;

namespace Cyrevio.GameLogic.Rules {
    public class BaseDevCardInventorChooseResourcesRule {
        public BaseDevCardInventorChooseResourcesRule() {
        }

        public static Boolean IsValid(CyrevioGameState gameState, CommonGameActionState actionState) {
            if (actionState.CyrevioGameActionState.AsResourcesToChoose == null) {
                return false ;
            }

            // PlayerId is nullable, so .Value requires the action to name a player.
            if (gameState.Match.GetActivePlayerId(gameState) != actionState.PlayerId.Value) {
                return false;
            }

            return true;
        }

        public static void Apply(CyrevioGameState gameState, CommonGameActionState actionState) {
            if (gameState.IntermediateState.DevCardState == null) {
                gameState.IntermediateState.DevCardState = IntermediateDevCardState.CreateEmpty();
            }
            gameState.IntermediateState.DevCardState.ChosenResources = actionState.CyrevioGameActionState.AsResourcesToChoose.ChosenResources;

        }
    }
}
