/*
 * Offers the end-of-turn move in the Base_InTurn context. GenerateAll emits one action for the
 * given player and marks it as an auto-bot action. IsValid asks BaseEndTurnRule whether that
 * player may end the turn, and Apply ends it through BaseEndTurnRule.EndTurnByPlayer. Afterwards
 * the context is left.
 */
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Rules;
using Common.GameLogic.Actions;
using Common.GameLogic.Model;
using System.Collections.Generic;

namespace Cyrevio.GameLogic.Actions
{
	public static class CyrevioBase_EndTurn_GameAction
	{
		//+++APIBEGIN
		public static CommonContextId[] ValidContexts()
		{
			return new CommonContextId[]{
                CommonContextId.AsCyrevioId(CyrevioGameActionContextId.Base_InTurn)
			};
		}
		//+++APIEND

		// IN
		// none
		// OUT
		// none

		public static void GenerateAll(CommonGameState gameState, int playerId, ref List<CommonGameActionState> actions) 
		{
			var action = CommonGameActionState.CreateCyrevioAction (CyrevioGameActionId.Base_EndTurn);
            action.PlayerId = playerId;
		    // Sets the auto-bot flag on this action, as the dice roll action also does; PlayType
		    // still reports it as a Player action.
		    action.CyrevioGameActionState.IsAutoBotAction = true;
            actions.Add (action);
		}

	
		public static bool IsValid(CommonGameState gameState, CommonGameActionState actionState, bool validationBeforeApply, CommonHintCollection hints = null) {
			return BaseEndTurnRule.IsPlayerAllowedToEndTurn (actionState.PlayerId.Value , gameState.CyrevioGameState);
		}

		/// <summary>
		/// Apply the specified cyrevioState and actionState.
		/// </summary>
		/// <param name="cyrevioState">Cyrevio state.</param>
		/// <param name="actionState">Action state.</param>
		public static void Apply(CommonGameState gameState, CommonGameActionState actionState) {
			BaseEndTurnRule.EndTurnByPlayer (gameState.CyrevioGameState);
		}

		public static ActionClassDelegate.ActionPlayType PlayType() {
			return ActionClassDelegate.ActionPlayType.Player;
		}

		public static ActionClassDelegate.ContextExitCommands ContextCommandOnExit() {
			// After the action is applied, the engine is told to leave the in-turn context.
			return ActionClassDelegate.ContextExitCommands.LeaveContextAfterAction;
		}
	}
}
