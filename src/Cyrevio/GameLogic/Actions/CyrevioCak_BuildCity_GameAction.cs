/*
 * Lets a player upgrade to a city during their turn. GenerateAll fills an empty candidate
 * selection with the positions CakBuildCityRule reports as valid and attaches the base city cost
 * from the game state. IsValid checks only the player and the state, not the selected position.
 * Apply builds at the chosen position with the attached cost and then records a successful city
 * build in the statistics. The turn context is left afterwards.
 */
using System.Collections.Generic;
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Operations;
using Cyrevio.GameLogic.Rules;
using Common.GameLogic.Actions;
using Common.GameLogic.Model;

namespace Cyrevio.GameLogic.Actions {
	public static class CyrevioCak_BuildCity_GameAction {

		public static CommonContextId[] ValidContexts() {
			return new CommonContextId[] { new CommonContextId() { CyrevioContextId = CyrevioGameActionContextId.Base_InTurn } }; ;
		}

		public static void GenerateAll(CommonGameState gameState, int playerId, ref List<CommonGameActionState> actions) {
			CommonGameActionState action = CommonGameActionState.CreateCyrevioAction(CyrevioGameActionId.Cak_BuildCity);
			action.PlayerId = playerId;
			action.CyrevioGameActionState.AsCandidates = CandidateSelection_GameActionState.CreateEmpty();
			action.CyrevioGameActionState.AsCandidates.ValidPositions = CakBuildCityRule.GetValidLocations(playerId, gameState.CyrevioGameState);
			action.CyrevioGameActionState.AsResourceCosts = InventoryOperations.GetBuildCostsForCostType(CyrevioBuildCostType.Base_City, gameState.CyrevioGameState);
			actions.Add(action);
		}

		/// <summary>
		/// Unlike the other actions here, hints has no default value, so every caller must pass it
		/// explicitly.
		/// </summary>
		public static bool IsValid(CommonGameState gameState, CommonGameActionState actionState, bool validationBeforeApply, CommonHintCollection hints) {
			return CakBuildCityRule.IsValid(actionState.PlayerId.Value, gameState.CyrevioGameState);
		}
		public static void Apply(CommonGameState gameState, CommonGameActionState actionState) {
			CakBuildCityRule.Apply(actionState.PlayerId.Value, actionState.CyrevioGameActionState.AsCandidates.SelectedPosition, gameState.CyrevioGameState, actionState.CyrevioGameActionState.AsResourceCosts);
			// The statistic is recorded only after the build call returns, so an exception thrown
			// by the build skips it.
			Helper.CyrevioStatisticHelper.SuccessfullBuild(gameState.CyrevioGameState, GamePieceType.City, actionState.PlayerId.Value);
		}

		public static ActionClassDelegate.ActionPlayType PlayType() {
			return ActionClassDelegate.ActionPlayType.Player;
		}

		public static ActionClassDelegate.ContextExitCommands ContextCommandOnExit() {
			return ActionClassDelegate.ContextExitCommands.LeaveContextAfterAction;
		}
	}
}
