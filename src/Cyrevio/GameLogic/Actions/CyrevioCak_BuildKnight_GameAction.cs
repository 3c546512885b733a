/*
 * Lets a player buy and place a new knight during their turn. GenerateAll asks CakBuildKnightRule
 * for placement candidates and for the strength setup of a weak knight, and attaches the knight
 * purchase cost from the game state. IsValid gives the rule the whole payload together with the
 * validationBeforeApply flag. Apply places the knight at the selected position with the attached
 * cost and then logs a weak knight as built. The turn context is left afterwards.
 */
using System.Collections.Generic;
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Operations;
using Cyrevio.GameLogic.Rules;
using Common.GameLogic.Actions;
using Common.GameLogic.Model;

namespace Cyrevio.GameLogic.Actions {
	public static class CyrevioCak_BuildKnight_GameAction {

		public static CommonContextId[] ValidContexts() {
			return new CommonContextId[] { CommonContextId.AsCyrevioId(CyrevioGameActionContextId.Base_InTurn) };
		}

		public static void GenerateAll(CommonGameState gameState, int playerId, ref List<CommonGameActionState> actions) {
			CommonGameActionState action = CommonGameActionState.CreateCyrevioAction(CyrevioGameActionId.Cak_BuildKnight);
			action.PlayerId = playerId;
			action.CyrevioGameActionState.AsCandidates = CakBuildKnightRule.CreateCandidates(gameState, playerId);
			// The strength setup is always created for Knight_Weak; no other strength is offered
			// by this action.
			action.CyrevioGameActionState.AsUsingKnight = CakBuildKnightRule.CreateStrenghtSetup(gameState, GamePieceType.Knight_Weak);
			action.CyrevioGameActionState.AsResourceCosts = InventoryOperations.GetBuildCostsForCostType(CyrevioBuildCostType.CaK_BuyKnight, gameState.CyrevioGameState);
			actions.Add(action);
		}

		public static bool IsValid(CommonGameState gameState, CommonGameActionState actionState, bool validationBeforeApply, CommonHintCollection hints = null) {
			return CakBuildKnightRule.IsValid(actionState.PlayerId.Value, gameState.CyrevioGameState, actionState.CyrevioGameActionState, validationBeforeApply);
		}

		public static void Apply(CommonGameState gameState, CommonGameActionState actionState) {
			CakBuildKnightRule.Apply(actionState.PlayerId.Value, actionState.CyrevioGameActionState.AsCandidates.SelectedPosition, gameState.CyrevioGameState, actionState.CyrevioGameActionState.AsResourceCosts);
			// The statistic records Knight_Weak, matching the strength set up in GenerateAll.
			Helper.CyrevioStatisticHelper.SuccessfullBuild(gameState.CyrevioGameState, GamePieceType.Knight_Weak, actionState.PlayerId.Value);
		}

		public static ActionClassDelegate.ActionPlayType PlayType() {
			return ActionClassDelegate.ActionPlayType.Player;
		}

		public static ActionClassDelegate.ContextExitCommands ContextCommandOnExit() {
			return ActionClassDelegate.ContextExitCommands.LeaveContextAfterAction;
		}
	}
}
