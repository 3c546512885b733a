/*
 * Takes the top card of the event stack as a system step. GenerateAll records EventStack.Cards[0]
 * on the action. Apply removes the first card, stores the recorded card as the played event card
 * and clears the player protected against the next event card. IsValid returns true, and the
 * action leaves the draw context afterwards.
 */
using System.Collections.Generic;
using Common.GameLogic.Actions;
using Common.GameLogic.Model;
using Rivals.GameLogic.Model;
using Rivals.GameLogic.Rules;


namespace Rivals.GameLogic.Actions
{
	public static class RivalsBase_DiceEventDrawEventCard_GameAction
	{
		public static CommonContextId[] ValidContexts ()
		{
			return new CommonContextId[] {
				CommonContextId.AsRivalsId(RivalsGameActionContextId.Base_DrawEventCard)
			};
		}

		public static void GenerateAll (CommonGameState gameState, int playerId, ref List<CommonGameActionState> actions)
		{
			CommonGameActionState action = CommonGameActionState.CreateRivalsAction (RivalsGameActionId.Base_DiceEventDrawEventCard);
			action.RivalsGameActionState.AsDrawnEventCard = BaseDrawnEventCard.CreateEmpty ();
			// Needs at least one card in the stack, because indexing the first card of an empty
			// stack fails.
			action.RivalsGameActionState.AsDrawnEventCard.DrawnCard = gameState.RivalsGameState.EventStack.Cards [0];
			action.PlayerId = playerId;

			actions.Add (action);
		}

		public static bool IsValid (CommonGameState gameState, CommonGameActionState actionState, bool validationBeforeApply, CommonHintCollection hints = null)
		{
			return	true;
		}

		public static void Apply (CommonGameState gameState, CommonGameActionState actionState)
		{
			// RemoveAt(0) drops whichever card is first at apply time, so it matches DrawnCard
			// only if the stack has not changed since generation.
			gameState.RivalsGameState.EventStack.Cards.RemoveAt (0);
			gameState.RivalsGameState.IntermediateState.PlayedEventCard = actionState.RivalsGameActionState.AsDrawnEventCard.DrawnCard;
			gameState.RivalsGameState.IntermediateState.PlayerProtectedAgainstNextEventCard = null;            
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
