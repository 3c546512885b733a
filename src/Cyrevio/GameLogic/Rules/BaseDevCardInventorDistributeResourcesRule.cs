/*
 * Credits resources from the bank to the active player for the Inventor card, once the action
 * carries a distribution and comes from the active player.
 */
using System;
using Cyrevio.GameLogic.Model;
using Common.GameLogic.Model;

namespace Cyrevio.GameLogic.Rules {
    public class BaseDevCardInventorDistributeResourcesRule {
        public BaseDevCardInventorDistributeResourcesRule() {
        }

        public static Boolean IsValid(CyrevioGameState gameState, CommonGameActionState actionState) {

            if (actionState.CyrevioGameActionState.AsResourceDistributionFromBank == null) {
                return false;
            }

            if (gameState.Match.GetActivePlayerId(gameState) != actionState.PlayerId.Value) {
                return false;
            }

            return true;
        }

        public static void Apply(CyrevioGameState gameState, CommonGameActionState actionState) {
            CardBundleModel resources = actionState.CyrevioGameActionState.AsResourceDistributionFromBank.Resources;
            // The bundle goes to the active player as looked up from the match, not to
            // actionState.PlayerId; IsValid makes sure the two are the same.
            gameState.Player[gameState.Match.GetActivePlayerId(gameState)].Inventory.Resources.Add(resources);
        }
    }
}
