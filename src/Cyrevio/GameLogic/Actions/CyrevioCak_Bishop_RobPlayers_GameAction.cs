/*
 * Performs the bishop progress card's robbing step for the player who played it. GenerateAll
 * builds the resources-from-players state through CakProgressCardBishopRule, and the rule's
 * IsValide check decides acceptance. Apply hands that state to the rule and then clears the
 * intermediate progress-card state. The action runs automatically and does not leave its context
 * on its own.
 */
using System.Collections.Generic;
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Rules;
using Common.GameLogic.Actions;
using Common.GameLogic.Model;

namespace Cyrevio.GameLogic.Actions {
	public static class CyrevioCak_Bishop_RobPlayers_GameAction {

		public static CommonContextId[] ValidContexts() {
			return new CommonContextId[] { CommonContextId.AsCyrevioId(CyrevioGameActionContextId.Cak_PlayProgressCard_Bishop) };
		}

		public static void GenerateAll(CommonGameState gameState, int playerId, ref List<CommonGameActionState> actions) {
			CommonGameActionState action = CommonGameActionState.CreateCyrevioAction(CyrevioGameActionId.Cak_Bishop_RobPlayers);
			action.PlayerId = playerId;
			// The resources to take are computed at generation time, from the state at that
			// moment.
			action.CyrevioGameActionState.AsResourcesFromPlayers = CakProgressCardBishopRule.CreateRobedResourcesState(gameState, playerId);
			actions.Add(action);
		}

		public static bool IsValid(CommonGameState gameState, CommonGameActionState actionState, bool validationBeforeApply, CommonHintCollection hints = null) {
			return CakProgressCardBishopRule.IsValide(gameState.CyrevioGameState, actionState.PlayerId.Value);
		}

		public static void Apply(CommonGameState gameState, CommonGameActionState actionState) {
			CakProgressCardBishopRule.Apply(gameState.CyrevioGameState, actionState.CyrevioGameActionState.AsResourcesFromPlayers, actionState.PlayerId.Value);
			// Cleared only after the rule has run, the same way the Intrigue action clears it.
			gameState.CyrevioGameState.IntermediateState.ProgressCardState = null;
		}

		public static ActionClassDelegate.ActionPlayType PlayType() {
			return ActionClassDelegate.ActionPlayType.Automatically;
		}

		public static ActionClassDelegate.ContextExitCommands ContextCommandOnExit() {
			return ActionClassDelegate.ContextExitCommands.None;
		}
	}
}
