/*
 * Takes resources from a player when the robber dice event occurs. GenerateAll asks BaseRobberRule
 * for the fields to be robbed from that player and stores them as targets, and
 * BaseRobberRule.Apply receives the action carrying them. IsValid returns true. Its play type is
 * Automatically, the only one of these actions to use that type.
 */
using System.Collections.Generic;
using Common.GameLogic.Actions;
using Common.GameLogic.Model;
using Rivals.GameLogic.Model;
using Rivals.GameLogic.Rules;

namespace Rivals.GameLogic.Actions
{
	public static class RivalsBase_HandoverResourcesToRobber_GameAction
	{
		public static CommonContextId[] ValidContexts ()
		{
			return new CommonContextId[] {
				CommonContextId.AsRivalsId (RivalsGameActionContextId.Base_DiceEventRobber)
			};
		}
			
		public static void GenerateAll (CommonGameState gameState, int playerID, ref List<CommonGameActionState> actions)
		{
			CommonGameActionState action = CommonGameActionState.CreateRivalsAction (RivalsGameActionId.Base_HandoverResourcesToRobber);
			action.PlayerId = playerID;
			// The target fields are computed once, at generation, from the current state and
			// stored on the action that Apply is handed.
			action.RivalsGameActionState.TargetFields = BaseRobberRule.GetRobbedFieldsForPlayer (gameState.RivalsGameState, playerID);

			actions.Add (action);
		}

		public static bool IsValid (CommonGameState gameState, CommonGameActionState actionState, bool validationBeforeApply, CommonHintCollection hints = null)
		{
			return	true;
		}

		public static void Apply (CommonGameState gameState, CommonGameActionState actionState)
		{
			BaseRobberRule.Apply (gameState.RivalsGameState, actionState);
		}

		public static ActionClassDelegate.ActionPlayType PlayType ()
		{
			return ActionClassDelegate.ActionPlayType.Automatically;
		}

		public static ActionClassDelegate.ContextExitCommands ContextCommandOnExit ()
		{
			return ActionClassDelegate.ContextExitCommands.None;
		}
	}
}
