/*
 * Resolves a played Intrigue progress card within the play-progress-card context. GenerateAll
 * offers the action only when the played card is Intrigue, listing candidate knights from
 * CakProgressCardIntrigueRule and tagging the action with the card type. Apply passes the chosen
 * candidates to the rule and then clears the intermediate progress-card state. The context is left
 * afterwards.
 */
using System.Collections.Generic;
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Rules;
using Common.GameLogic.Actions;
using Common.GameLogic.Model;

namespace Cyrevio.GameLogic.Actions {
	public static class CyrevioCak_PlayProgressCard_Intrigue_GameAction {

		public static CommonContextId[] ValidContexts() {
			return new CommonContextId[] { CommonContextId.AsCyrevioId(CyrevioGameActionContextId.Cak_PlayProgressCard) };
		}
		
		public static void GenerateAll(CommonGameState gameState, int playerId, ref List<CommonGameActionState> actions) {
			// ProgressCardState and its played card are dereferenced without null checks, so both
			// must be set whenever this context is active. Any card type other than Intrigue
			// yields no action.
			if(gameState.CyrevioGameState.IntermediateState.ProgressCardState.PlayedProgressCard.AsProgressCard.CardType == ProgressCardType.Intrigue) {
				CommonGameActionState action = CommonGameActionState.CreateCyrevioAction(CyrevioGameActionId.Cak_PlayProgressCard_Intrigue);
				action.PlayerId = playerId;
				action.CyrevioGameActionState.AsCandidates = CakProgressCardIntrigueRule.CreatePossibleKnights(gameState, playerId);
				action.CyrevioGameActionState.AsProgressCardType = ProgressCardType.Intrigue;
				actions.Add(action);
			}
		}
		
		public static bool IsValid(CommonGameState gameState, CommonGameActionState actionState, bool validationBeforeApply, CommonHintCollection hints = null) {		
			// Only the state and the player id are checked; the knight selection is not passed to
			// this check.
			return CakProgressCardIntrigueRule.IsValid(gameState.CyrevioGameState, actionState.PlayerId.Value);		
		}

		public static void Apply(CommonGameState gameState, CommonGameActionState actionState) {
			CakProgressCardIntrigueRule.Apply(gameState.CyrevioGameState, actionState.CyrevioGameActionState.AsCandidates);
			// Cleared only after the rule has applied the candidates, the same way the bishop
			// action clears it.
			gameState.CyrevioGameState.IntermediateState.ProgressCardState = null;
		}

		public static ActionClassDelegate.ActionPlayType PlayType() {
			return ActionClassDelegate.ActionPlayType.Player;
		}

		public static ActionClassDelegate.ContextExitCommands ContextCommandOnExit() {
			return ActionClassDelegate.ContextExitCommands.LeaveContextAfterAction;
		}
	}
}
