/*
 * Advances the match to the next turn as a system step. Apply increments MatchState.TurnNumber,
 * clears both dice results and resets the active-skill charges used, so none of these values carry
 * over from the finished turn. IsValid returns true, and the exit command None keeps the context
 * open.
 */
using System.Collections.Generic;
using Common.GameLogic.Actions;
using Common.GameLogic.Model;
using Rivals.GameLogic.Model;
using Rivals.GameLogic.Rules;

namespace Rivals.GameLogic.Actions
{
	public static class RivalsBase_NextPlayer_GameAction
	{
		public static CommonContextId[] ValidContexts ()
		{
			// Builds the context id with an object initializer that sets RivalsContextId directly,
			// instead of the AsRivalsId helper used by the other actions.
			return new CommonContextId[] {
				new CommonContextId() 
				{ 
					RivalsContextId = RivalsGameActionContextId.Base_NextPlayer
				}
			};
		}

		public static void GenerateAll (CommonGameState gameState, int playerId, ref List<CommonGameActionState> actions)
		{
			CommonGameActionState action = CommonGameActionState.CreateRivalsAction (RivalsGameActionId.Base_NextPlayer);
			action.PlayerId = playerId;

			actions.Add (action);	
		}

		public static bool IsValid (CommonGameState gameState, CommonGameActionState actionState, bool validationBeforeApply, CommonHintCollection hints = null)
		{
			return	true;
		}

		public static void Apply (CommonGameState gameState, CommonGameActionState actionState)
		{
			// change turn
			gameState.RivalsGameState.MatchState.TurnNumber++;

			// clear dice results
			gameState.RivalsGameState.MatchState.DieProduction = null;
			// Both dice fields are set to null, so they are nullable, and code that reads them
			// during the new turn has to handle null.
			gameState.RivalsGameState.MatchState.DieEvent = null;

			// clear per-turn active skill state
			BaseActiveSkillCommonRule.ClearIntermediateStateActiveSkillChargesUsed(gameState.RivalsGameState);
		}

		public static ActionClassDelegate.ActionPlayType PlayType ()
		{
			return ActionClassDelegate.ActionPlayType.System;
		}

		public static ActionClassDelegate.ContextExitCommands ContextCommandOnExit ()
		{
			return ActionClassDelegate.ContextExitCommands.None;
		}
	}
}
