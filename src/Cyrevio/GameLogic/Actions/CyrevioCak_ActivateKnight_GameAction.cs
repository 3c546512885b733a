/*
 * Offers the player, during their turn, the activation of one of their knights for a price.
 * GenerateAll prepares the knight selection through CakKnightActivateRule and attaches the
 * activation cost read from the current game state's cost table. IsValid checks the whole payload
 * through the same rule. Apply passes the chosen knight and the attached cost back to that rule,
 * so the cost charged is the one computed when the action was generated. The turn context is left
 * afterwards.
 */
using System.Collections.Generic;
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Operations;
using Cyrevio.GameLogic.Rules;
using Common.GameLogic.Actions;
using Common.GameLogic.Model;

namespace Cyrevio.GameLogic.Actions {
	public static class CyrevioCak_ActivateKnight_GameAction {

		public static CommonContextId[] ValidContexts() {
			return new CommonContextId[] { CommonContextId.AsCyrevioId(CyrevioGameActionContextId.Base_InTurn) };
		}
		
		public static void GenerateAll(CommonGameState gameState, int playerId, ref List<CommonGameActionState> actions) {
			CommonGameActionState action = CommonGameActionState.CreateCyrevioAction(CyrevioGameActionId.Cak_ActivateKnight);
			action.PlayerId = playerId;
			action.CyrevioGameActionState.AsUsingKnight = CakKnightActivateRule.CreateKnightState(gameState, playerId);
			// The cost is stored on the action itself and later handed to Apply, rather than being
			// looked up again at apply time.
			action.CyrevioGameActionState.AsResourceCosts = InventoryOperations.GetBuildCostsForCostType(CyrevioBuildCostType.CaK_ActivateKnight, gameState.CyrevioGameState);
			actions.Add(action);
		}

		public static bool IsValid(CommonGameState gameState, CommonGameActionState actionState, bool validationBeforeApply, CommonHintCollection hints = null) {
			return CakKnightActivateRule.IsValid(actionState.PlayerId.Value, gameState.CyrevioGameState, actionState.CyrevioGameActionState);
		}

		public static void Apply(CommonGameState gameState, CommonGameActionState actionState) {
			// SelectedKnight is read from the knight state that GenerateAll built with
			// CakKnightActivateRule.CreateKnightState.
			CakKnightActivateRule.Apply(actionState.PlayerId.Value, actionState.CyrevioGameActionState.AsUsingKnight.SelectedKnight, gameState.CyrevioGameState, actionState.CyrevioGameActionState.AsResourceCosts);
		}

		public static ActionClassDelegate.ActionPlayType PlayType() {
			return ActionClassDelegate.ActionPlayType.Player;
		}

		public static ActionClassDelegate.ContextExitCommands ContextCommandOnExit() {
			return ActionClassDelegate.ContextExitCommands.LeaveContextAfterAction;
		}
	}
}
