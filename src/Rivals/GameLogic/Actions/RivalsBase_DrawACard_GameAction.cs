/*
 * Lets a player draw a card in the draw-card context, in the same shape as the discard action. One
 * action is created with an empty draw-stack interaction state, and BaseDrawCardRule validates and
 * applies it for the acting player. After applying, the engine leaves the draw-card context.
 */
using System.Collections.Generic;
using Common.GameLogic.Actions;
using Common.GameLogic.Model;
using Rivals.GameLogic.Model;
using Rivals.GameLogic.Rules;

namespace Rivals.GameLogic.Actions
{
	public static class RivalsBase_DrawACard_GameAction
	{
		public static CommonContextId[] ValidContexts ()
		{
			return new CommonContextId[] {
				CommonContextId.AsRivalsId (RivalsGameActionContextId.Base_DrawCard)
			};
		}

		public static void GenerateAll (CommonGameState gameState, int playerID, ref List<CommonGameActionState> actions)
		{
			CommonGameActionState action = CommonGameActionState.CreateRivalsAction(RivalsGameActionId.Base_DrawACard);
			action.PlayerId = playerID;
			// A fresh, empty interaction state is created for each generated action, so no stack
			// choice carries over from an earlier action.
			action.RivalsGameActionState.DrawStackInteraction = BaseDrawStackInteractionActionState.CreateEmpty ();

			actions.Add (action);
		}

		public static bool IsValid (CommonGameState gameState, CommonGameActionState actionState, bool validationBeforeApply, CommonHintCollection hints = null)
		{
			return	BaseDrawCardRule.IsValidDrawACard (actionState.RivalsGameActionState, validationBeforeApply, gameState.RivalsGameState, actionState.PlayerId.Value);
		}

		public static void Apply (CommonGameState gameState, CommonGameActionState actionState)
		{
			// Apply passes the same action state and player id that IsValid checked.
			BaseDrawCardRule.ApplyDrawACard (gameState.RivalsGameState, actionState.RivalsGameActionState, actionState.PlayerId.Value);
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
