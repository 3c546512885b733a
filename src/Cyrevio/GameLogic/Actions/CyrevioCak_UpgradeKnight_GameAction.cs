/*
 * Offers, checks and performs upgrading a knight during the player's turn. GenerateAll attaches
 * the knight state from CakKnightUpgradeRule, an empty candidate selection and the resource costs
 * of the upgrade. IsValid also passes the action's own state to the rule, so what the action
 * carries can take part in validation. Apply hands the whole action state to the rule.
 */
using Cyrevio.GameLogic.Model;
using System.Collections.Generic;
using Common.GameLogic.Model;
using Cyrevio.GameLogic.Operations;
using Common.GameLogic.Actions;
using Cyrevio.GameLogic.Rules;

namespace Cyrevio.GameLogic.Actions {
    public static class CyrevioCak_UpgradeKnight_GameAction {

		public static CommonContextId[] ValidContexts() {
			return new CommonContextId[] { CommonContextId.AsCyrevioId(CyrevioGameActionContextId.Base_InTurn) };
		}

        public static void GenerateAll(CommonGameState gameState, int playerId, ref List<CommonGameActionState> actions) {
            var action = CommonGameActionState.CreateCyrevioAction(CyrevioGameActionId.Cak_UpgradeKnight);
            action.PlayerId = playerId;
            action.CyrevioGameActionState.AsUsingKnight = CakKnightUpgradeRule.CreateKnightState(gameState.CyrevioGameState, playerId);
            action.CyrevioGameActionState.AsCandidates = CandidateSelection_GameActionState.CreateEmpty();
            // Costs are looked up for the CaK_UpgradeKnight build cost type from the current game
            // state at generation time. They therefore reflect the state when the action was
            // offered.
            action.CyrevioGameActionState.AsResourceCosts = InventoryOperations.GetBuildCostsForCostType(CyrevioBuildCostType.CaK_UpgradeKnight, gameState.CyrevioGameState);
            actions.Add(action);
        }

        public static bool IsValid(CommonGameState gameState, CommonGameActionState actionState, bool validationBeforeApply, CommonHintCollection hints = null) {
            var isValid = CakKnightUpgradeRule.IsValid(actionState.PlayerId.Value, gameState.CyrevioGameState, actionState.CyrevioGameActionState);
            return isValid;

        }

        /// <summary>
        /// The rule receives the full action state rather than only the player id, so it can read
        /// the player, the knight state and the costs together.
        /// </summary>
        public static void Apply(CommonGameState gameState, CommonGameActionState actionState) {
            CakKnightUpgradeRule.Apply(actionState, gameState.CyrevioGameState);
        }

        public static ActionClassDelegate.ActionPlayType PlayType() {
            return ActionClassDelegate.ActionPlayType.Player;
        }

        public static ActionClassDelegate.ContextExitCommands ContextCommandOnExit() {
            return ActionClassDelegate.ContextExitCommands.LeaveContextAfterAction;
        }
    }

}
