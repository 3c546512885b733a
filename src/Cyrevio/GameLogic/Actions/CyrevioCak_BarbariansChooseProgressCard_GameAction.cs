/*
 * Handles a player's progress-card pick after the barbarians have arrived. GenerateAll always
 * appends one action for the player. It fills in the defeated-barbarians state and the card
 * choices only when the stored arrival result says the barbarians were defeated; otherwise both
 * stay unset. Validation and the effect are delegated to CakBarbariansChooseProgressCardRule, and
 * the context is left after applying.
 */
using System.Collections.Generic;
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Rules;
using Common.GameLogic.Actions;
using Common.GameLogic.Model;

namespace Cyrevio.GameLogic.Actions {
	public static class CyrevioCak_BarbariansChooseProgressCard_GameAction {

		public static CommonContextId[] ValidContexts() {
			return new CommonContextId[] { new CommonContextId() { CyrevioContextId = CyrevioGameActionContextId.Cak_BarbarArrived} };
		}

		public static void GenerateAll(CommonGameState gameState, int playerId, ref List<CommonGameActionState> actions) {
			CommonGameActionState action = CommonGameActionState.CreateCyrevioAction(CyrevioGameActionId.Cak_BarbariansChooseProgressCard);
			action.PlayerId = playerId;

			// BarbarArrivedResult is read without a null check, so it must be set while this
			// context is active. The reset action in this set clears it.
			if (gameState.CyrevioGameState.IntermediateState.BarbarArrivedResult.BarbariansAreDefeated) {
				action.CyrevioGameActionState.AsDefeatBarbarians = CakBarbariansChooseProgressCardRule.CreateBarbarState(gameState);
				action.CyrevioGameActionState.AsChooseProgressCard = CakBarbariansChooseProgressCardRule.CreateChooseProgresscardState(gameState);
			}

			// The action is added even after a barbarian win, with no payload, leaving the rule's
			// IsValid to decide whether it is accepted.
			actions.Add(action);
		}

		public static bool IsValid(CommonGameState gameState, CommonGameActionState actionState, bool validationBeforeApply, CommonHintCollection hints = null) {
			return CakBarbariansChooseProgressCardRule.IsValid(gameState, actionState);
		}

		public static void Apply(CommonGameState gameState, CommonGameActionState actionState) {
			CakBarbariansChooseProgressCardRule.Apply(gameState.CyrevioGameState, actionState.CyrevioGameActionState, actionState.PlayerId.Value);
		}

		public static ActionClassDelegate.ActionPlayType PlayType() {
			return ActionClassDelegate.ActionPlayType.Player;
		}

		public static ActionClassDelegate.ContextExitCommands ContextCommandOnExit() {
			return ActionClassDelegate.ContextExitCommands.LeaveContextAfterAction;
		}
	}
}
