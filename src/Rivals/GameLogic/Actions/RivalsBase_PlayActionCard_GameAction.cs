/*
 * Defines the action for playing an action card. ValidContexts names no context, IsValid returns
 * false for every input and Apply changes nothing, so an action generated here never passes
 * validation. GenerateAll still builds one action with the player id. The play type and exit
 * command match the other player actions.
 */
using System.Collections.Generic;
using Common.GameLogic.Actions;
using Common.GameLogic.Model;
using Rivals.GameLogic.Model;

namespace Rivals.GameLogic.Actions
{
	public static class RivalsBase_PlayActionCard_GameAction
	{
		public static CommonContextId[] ValidContexts ()
		{
			return new CommonContextId[] {
			};
		}

		public static void GenerateAll (CommonGameState gameState, int playerID, ref List<CommonGameActionState> actions)
		{
			CommonGameActionState action = CommonGameActionState.CreateRivalsAction (RivalsGameActionId.Base_PlayActionCard);
			action.PlayerId = playerID;


			actions.Add (action);
		}

		public static bool IsValid (CommonGameState gameState, CommonGameActionState actionState, bool validationBeforeApply, CommonHintCollection hints = null)
		{
			return	false;
		}

		public static void Apply (CommonGameState gameState, CommonGameActionState actionState)
		{
		}

		public static ActionClassDelegate.ActionPlayType PlayType ()
		{
			return ActionClassDelegate.ActionPlayType.Player;
		}

		public static ActionClassDelegate.ContextExitCommands ContextCommandOnExit ()
		{
			return ActionClassDelegate.ContextExitCommands.LeaveContextAfterAction;
		}

	}
}
