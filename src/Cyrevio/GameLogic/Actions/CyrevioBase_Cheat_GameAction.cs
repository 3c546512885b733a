/*
 * Offers a cheat action to a player while their turn is in progress or after it has ended.
 * GenerateAll appends one action per call, carrying an empty cheating state whose parameter list
 * is an empty list rather than null. Both the validity check and the effect are handed to
 * CheatRule, and the action leaves its context after it is applied.
 */
using System.Collections.Generic;
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Model.Cheating;
using Cyrevio.GameLogic.Rules.Cheating;
using Common.GameLogic.Actions;
using Common.GameLogic.Model;

namespace Cyrevio.GameLogic.Actions {
	public static class CyrevioBase_Cheat_GameAction {

		public static CommonContextId[] ValidContexts() {
			return new CommonContextId[] { CommonContextId.AsCyrevioId(CyrevioGameActionContextId.Base_TurnEnded), CommonContextId.AsCyrevioId(CyrevioGameActionContextId.Base_InTurn) };
		}

		/// <summary>
		/// No part of gameState is checked, so the action is offered unconditionally in either
		/// valid context.
		/// </summary>
		public static void GenerateAll(CommonGameState gameState, int playerId, ref List<CommonGameActionState> actions) {
			CommonGameActionState action = CommonGameActionState.CreateCyrevioAction(CyrevioGameActionId.Base_Cheat);
			action.PlayerId = playerId;
			action.CyrevioGameActionState.AsCheatingState = CheatingGameActionState.CreateEmpty();
			action.CyrevioGameActionState.AsCheatingState.ParameterList = new List<CheatingParameter>();
			actions.Add(action);
		}

		/// <summary>
		/// Only the Cyrevio state and the player id reach the rule. The payload,
		/// validationBeforeApply and hints are ignored.
		/// </summary>
		public static bool IsValid(CommonGameState gameState, CommonGameActionState actionState, bool validationBeforeApply, CommonHintCollection hints = null) {
			return CheatRule.IsValid(gameState.CyrevioGameState, actionState.PlayerId.Value);
		}

		public static void Apply(CommonGameState gameState, CommonGameActionState actionState) {
			CheatRule.Apply(gameState, actionState);
		}

		public static ActionClassDelegate.ActionPlayType PlayType() {
			return ActionClassDelegate.ActionPlayType.Player;
		}

		public static ActionClassDelegate.ContextExitCommands ContextCommandOnExit() {
			return ActionClassDelegate.ContextExitCommands.LeaveContextAfterAction;
		}
	}
}
