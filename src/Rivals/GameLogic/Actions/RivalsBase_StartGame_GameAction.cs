/*
 * System step of the Base_StartGame context that refreshes both players' principalities at game
 * start. GenerateAll adds one action without a player or payload, and IsValid accepts any action.
 * Apply walks player ids 0 and 1, fetching each principality state and passing it to
 * RivalsPrincipalityManager.UpdatePrincipality.
 */
using System.Collections.Generic;
using Common.GameLogic.Actions;
using Common.GameLogic.Model;
using Rivals.GameLogic.Model;
using Rivals.GameLogic.Rules;

namespace Rivals.GameLogic.Actions
{
    // disable warning for unused variables in actions
#pragma warning disable 0168 // variable is declared but never used
#pragma warning disable 0219 // variable is assigned but its value is never used
    
	public static class RivalsBase_StartGame_GameAction
    {
        public static CommonContextId[] ValidContexts()
        {
            return new CommonContextId[] { CommonContextId.AsRivalsId(RivalsGameActionContextId.Base_StartGame) };
        }

		public static void GenerateAll(CommonGameState gameState, int playerId, ref List<CommonGameActionState> actions)
        {
			var action = CommonGameActionState.CreateRivalsAction(RivalsGameActionId.Base_StartGame);
            actions.Add(action);
        }

        public static bool IsValid(CommonGameState gameState, CommonGameActionState actionState, bool validationBeforeApply, CommonHintCollection hints = null)
        {
			return true;
        }

        public static void Apply(CommonGameState gameState, CommonGameActionState actionState)
        {
			// Player ids 0 and 1 are written into the loop, so it runs exactly twice whatever the
			// state holds.
			for (int playerId = 0; playerId <= 1; playerId++)
			{
				var playerState = gameState.RivalsGameState.GetPrincipalityStateForPlayer(playerId);
				// Players are updated one at a time, player 0 first.
				RivalsPrincipalityManager.UpdatePrincipality(playerState);
			}
        }

        public static ActionClassDelegate.ActionPlayType PlayType()
        {
            return ActionClassDelegate.ActionPlayType.System;
        }

		public static ActionClassDelegate.ContextExitCommands ContextCommandOnExit()
        {
            return ActionClassDelegate.ContextExitCommands.None;
        }
    }
}
