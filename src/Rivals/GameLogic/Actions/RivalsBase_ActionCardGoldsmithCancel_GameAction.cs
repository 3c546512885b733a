/*
 * Gives the active player a way out of the Goldsmith card context. Inside that context it lists
 * one cancel action and accepts it whenever the shared active-player check passes. Applying it
 * changes nothing in the game state, and the exit command it reports is LeaveContextAfterAction.
 */
using System.Collections.Generic;
using UnityEngine;
using Common.GameLogic.Model;
using Rivals.GameLogic.Model;

namespace Rivals.GameLogic.Actions
{
	public static class RivalsBase_ActionCardGoldsmithCancel_GameAction 
	{
		public static CommonContextId[] ValidContexts()
		{
			return new[] { CommonContextId.AsRivalsId(RivalsGameActionContextId.Base_ActionCardGoldsmith) };
		}
		
		/// <summary>
		/// Each call appends exactly one cancel action, carrying just its id and playerID. So the
		/// cancel is offered every time this context is queried.
		/// </summary>
		public static void GenerateAll(CommonGameState gameState, int playerID, ref List<CommonGameActionState> actions)
		{
			CommonGameActionState action = CommonGameActionState.CreateRivalsAction (RivalsGameActionId.Base_ActionCardGoldsmithCancel);
			action.PlayerId = playerID;
			actions.Add (action);
		}

		public static bool IsValid(CommonGameState gameState, CommonGameActionState actionState, bool validationBeforeApply, CommonHintCollection hints = null)
		{
			// Validity rests on BaseSharedRules.IsValidPlayerIsActive alone; no Goldsmith-specific
			// condition is checked here.
			return Rules.BaseSharedRules.IsValidPlayerIsActive(actionState, gameState, validationBeforeApply);
		}

		/// <summary>
		/// Apply has no body, so playing the cancel leaves the game state exactly as it was.
		/// </summary>
		public static void Apply(CommonGameState gameState, CommonGameActionState actionState)
		{

		}

		public static Common.GameLogic.Actions.ActionClassDelegate.ActionPlayType PlayType()
		{
			return Common.GameLogic.Actions.ActionClassDelegate.ActionPlayType.Player;
		}

		public static Common.GameLogic.Actions.ActionClassDelegate.ContextExitCommands ContextCommandOnExit()
		{
			return Common.GameLogic.Actions.ActionClassDelegate.ContextExitCommands.LeaveContextAfterAction;
		}
	}
}
