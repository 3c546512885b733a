/*
 * Produces the automatic defender step that follows a barbarian arrival. GenerateAll appends one
 * action for the player. Only when the stored arrival result marks the barbarians as defeated does
 * it attach that result's list of affected players. IsValid and Apply both go to
 * CakDefenderOfCyrevioRule. The play type is automatic, and the context is not left afterwards.
 */
using System.Collections.Generic;
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Rules;
using Common.GameLogic.Actions;
using Common.GameLogic.Model;

namespace Cyrevio.GameLogic.Actions {
	public static class CyrevioCak_BarbariansDefenderOfCyrevio_GameAction {

		public static CommonContextId[] ValidContexts() {
			return new CommonContextId[] { new CommonContextId() { CyrevioContextId = CyrevioGameActionContextId.Cak_BarbarArrived} };
		}

		public static void GenerateAll(CommonGameState gameState, int playerId, ref List<CommonGameActionState> actions) {
			CommonGameActionState action = CommonGameActionState.CreateCyrevioAction(CyrevioGameActionId.Cak_BarbariansDefenderOfCyrevio);
			action.PlayerId = playerId;

			// Without a defeat, the action is added with no defeated-barbarians state at all.
			if (gameState.CyrevioGameState.IntermediateState.BarbarArrivedResult.BarbariansAreDefeated) {
				action.CyrevioGameActionState.AsDefeatBarbarians = DefeatedBarbarians_GameActionState.CreateEmpty();
				action.CyrevioGameActionState.AsDefeatBarbarians.PlayersAffected = gameState.CyrevioGameState.IntermediateState.BarbarArrivedResult.AffectedPlayers;
			}

			actions.Add(action);
		}

		public static bool IsValid(CommonGameState gameState, CommonGameActionState actionState, bool validationBeforeApply, CommonHintCollection hints = null) {
			return CakDefenderOfCyrevioRule.IsValid(gameState, actionState);
		}

		public static void Apply(CommonGameState gameState, CommonGameActionState actionState) {
			// The affected-players list attached in GenerateAll is not passed on; only the player
			// id reaches the rule.
			CakDefenderOfCyrevioRule.Apply(gameState.CyrevioGameState, actionState.PlayerId.Value);
		}

		public static ActionClassDelegate.ActionPlayType PlayType() {
			return ActionClassDelegate.ActionPlayType.Automatically;
		}

		public static ActionClassDelegate.ContextExitCommands ContextCommandOnExit() {
			return ActionClassDelegate.ContextExitCommands.None;
		}
	}
}
