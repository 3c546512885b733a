/*
 * Gives a player hit by a barbarian victory the step of losing a city. GenerateAll always appends
 * one action. It attaches the removable-city candidates and the lose-city state only when the
 * player is among the affected players and the barbarians were not defeated. IsValid and Apply
 * both hand the whole action to CaKBarbarianLoseCityRule, and the context stays in place after
 * applying.
 */
using System.Collections.Generic;
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Rules;
using Common.GameLogic.Actions;
using Common.GameLogic.Model;

namespace Cyrevio.GameLogic.Actions {
	public static class CyrevioCak_BarbariansLoseCity_GameAction {

		public static CommonContextId[] ValidContexts() {
			return new CommonContextId[] { new CommonContextId() { CyrevioContextId = CyrevioGameActionContextId.Cak_BarbarArrived } };
		}

		public static void GenerateAll(CommonGameState gameState, int playerId, ref List<CommonGameActionState> actions) {
			CommonGameActionState action = CommonGameActionState.CreateCyrevioAction(CyrevioGameActionId.Cak_BarbariansLoseCity);
			action.PlayerId = playerId;

			// Both conditions must hold. A player not in AffectedPlayers, or any player after a
			// defeat, gets an action with neither candidates nor lose-city state.
			if (gameState.CyrevioGameState.IntermediateState.BarbarArrivedResult.AffectedPlayers.Contains(playerId)) {
				if (!gameState.CyrevioGameState.IntermediateState.BarbarArrivedResult.BarbariansAreDefeated) {
					action.CyrevioGameActionState.AsCandidates = CaKBarbarianLoseCityRule.CreateRemoveCityCandidates(gameState.CyrevioGameState, playerId);
					action.CyrevioGameActionState.AsLoseCityFromBarbarians = CaKBarbarianLoseCityRule.CreateLoseCity(gameState.CyrevioGameState, playerId);
				}
			}

			actions.Add(action);
		}

		public static bool IsValid(CommonGameState gameState, CommonGameActionState actionState, bool validationBeforeApply, CommonHintCollection hints = null) {
			// Like the knight build, this forwards validationBeforeApply to the rule, so the rule
			// receives both the flag and the full payload.
			return CaKBarbarianLoseCityRule.IsValid(gameState, actionState, validationBeforeApply);
		}

		public static void Apply(CommonGameState gameState, CommonGameActionState actionState) {
			CaKBarbarianLoseCityRule.Apply(gameState.CyrevioGameState, actionState);
		}

		public static ActionClassDelegate.ActionPlayType PlayType() {
			return ActionClassDelegate.ActionPlayType.Player;
		}

		public static ActionClassDelegate.ContextExitCommands ContextCommandOnExit() {
			return ActionClassDelegate.ContextExitCommands.None;
		}
	}
}
