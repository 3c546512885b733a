/*
 * Lets a player build a metropolis while the metropolis-building context is active. GenerateAll
 * fills the candidate positions from CakBuildMetropolRule, and IsValidBuild checks the whole
 * payload. Apply builds at the selected position. Unlike the city and knight builds, no resource
 * cost is attached or passed, and no statistic is recorded. The context is left afterwards.
 */
using System.Collections.Generic;
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Rules;
using Common.GameLogic.Actions;
using Common.GameLogic.Model;

namespace Cyrevio.GameLogic.Actions {
	public static class CyrevioCak_BuildMetropol_GameAction {

		public static CommonContextId[] ValidContexts() {
			return new CommonContextId[] { CommonContextId.AsCyrevioId(CyrevioGameActionContextId.Cak_BuildMetropol) };
		}

		public static void GenerateAll(CommonGameState gameState, int playerId, ref List<CommonGameActionState> actions) {
			CommonGameActionState action = CommonGameActionState.CreateCyrevioAction(CyrevioGameActionId.Cak_BuildMetropol);
			action.PlayerId = playerId;
			action.CyrevioGameActionState.AsCandidates = CakBuildMetropolRule.CreateCandidates(gameState, playerId);
			actions.Add(action);
		}

		public static bool IsValid(CommonGameState gameState, CommonGameActionState actionState, bool validationBeforeApply, CommonHintCollection hints = null) {
			// The payload passed here includes the selected position, so the check covers the
			// player's choice as well as the state.
			return CakBuildMetropolRule.IsValidBuild(actionState.PlayerId.Value, gameState.CyrevioGameState, actionState.CyrevioGameActionState);
		}

		public static void Apply(CommonGameState gameState, CommonGameActionState actionState) {
			CakBuildMetropolRule.Apply(actionState.PlayerId.Value, gameState.CyrevioGameState, actionState.CyrevioGameActionState.AsCandidates.SelectedPosition);
		}

		public static ActionClassDelegate.ActionPlayType PlayType() {
			return ActionClassDelegate.ActionPlayType.Player;
		}

		public static ActionClassDelegate.ContextExitCommands ContextCommandOnExit() {
			return ActionClassDelegate.ContextExitCommands.LeaveContextAfterAction;
		}
	}
}
