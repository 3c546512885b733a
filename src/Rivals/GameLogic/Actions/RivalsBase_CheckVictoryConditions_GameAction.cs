/*
 * Evaluates the victory conditions as a system step in its own context. GenerateAll resets
 * IntermediateState.VictoriousPlayer to null on the live game state. Apply then lets
 * BaseVictoryRule.ApplyCheckVictoryConditions decide the outcome. IsValid returns true, and no
 * player id is set.
 */
using System.Collections.Generic;
using Common.GameLogic.Actions;
using Common.GameLogic.Model;
using Rivals.GameLogic.Model;
using Rivals.GameLogic.Rules;

namespace Rivals.GameLogic.Actions
{
	public static class RivalsBase_CheckVictoryConditions_GameAction
	{
		public static CommonContextId[] ValidContexts ()
		{
			return new CommonContextId[] {
				CommonContextId.AsRivalsId(RivalsGameActionContextId.Base_CheckVictoryConditions)
			};
		}

		public static void GenerateAll (CommonGameState gameState, int playerID, ref List<CommonGameActionState> actions)
		{
			CommonGameActionState action = CommonGameActionState.CreateRivalsAction (RivalsGameActionId.Base_CheckVictoryConditions);

			// Generating the action, not applying it, clears the previous winner, so no earlier
			// result is left in place when the check runs.
			gameState.RivalsGameState.IntermediateState.VictoriousPlayer = null;

			actions.Add (action);
		}

		public static bool IsValid (CommonGameState gameState, CommonGameActionState actionState, bool validationBeforeApply, CommonHintCollection hints = null)
		{
			return	true;
		}

		public static void Apply (CommonGameState gameState, CommonGameActionState actionState)
		{
			BaseVictoryRule.ApplyCheckVictoryConditions(gameState.RivalsGameState, actionState.RivalsGameActionState);
		}

		public static ActionClassDelegate.ActionPlayType PlayType ()
		{
			return ActionClassDelegate.ActionPlayType.System;
		}

		public static ActionClassDelegate.ContextExitCommands ContextCommandOnExit ()
		{
			return ActionClassDelegate.ContextExitCommands.LeaveContextAfterAction;
		}

	}
}
