/*
 * Offers the player a resource choice during the celebration dice event. GenerateAll builds one
 * action and hands it to BaseCelebrationRule.SetupCelebrationAction to fill in the choice. IsValid
 * and Apply then defer to the same rule class. Unlike the cancel actions, it returns None as its
 * exit command, so applying it does not itself leave the context.
 */
using System.Collections.Generic;
using Common.GameLogic.Actions;
using Common.GameLogic.Model;
using Rivals.GameLogic.Model;
using Rivals.GameLogic.Rules;

namespace Rivals.GameLogic.Actions
{
	public static class RivalsBase_CelebrationResourceChoice_GameAction
	{
		public static CommonContextId[] ValidContexts ()
		{
			return new CommonContextId[] {
				CommonContextId.AsRivalsId (RivalsGameActionContextId.Base_DiceEventCelebration)
			};
		}

		public static void GenerateAll (CommonGameState gameState, int playerID, ref List<CommonGameActionState> actions)
		{
			CommonGameActionState action = CommonGameActionState.CreateRivalsAction(RivalsGameActionId.Base_CelebrationResourceChoice);
			// PlayerId must be set before SetupCelebrationAction runs, since that method receives
			// both the action and the same id.
			action.PlayerId = playerID;

			BaseCelebrationRule.SetupCelebrationAction(gameState, action, playerID);

			actions.Add (action);
		}

		public static bool IsValid (CommonGameState gameState, CommonGameActionState action, bool validationBeforeApply, CommonHintCollection hints = null)
		{
			return	BaseCelebrationRule.IsValidCelebration (action, gameState, validationBeforeApply);
		}

		public static void Apply (CommonGameState gameState, CommonGameActionState action)
		{
			// Reads PlayerId.Value, relying on GenerateAll having set it.
			BaseCelebrationRule.ApplyCelebration (gameState, action.RivalsGameActionState, action.PlayerId.Value);
		}

		public static ActionClassDelegate.ActionPlayType PlayType ()
		{
			return ActionClassDelegate.ActionPlayType.Player;
		}

		public static ActionClassDelegate.ContextExitCommands ContextCommandOnExit ()
		{
			return ActionClassDelegate.ContextExitCommands.None;
		}
	}
}
