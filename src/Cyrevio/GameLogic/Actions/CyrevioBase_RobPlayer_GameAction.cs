/*
 * Resolves the robbery that follows choosing a victim, in both the normal robber flow and the
 * knight-card flow. GenerateAll always emits one system action, but fills in the robbed-resource
 * state and owner only when IntermediateState.SelectedPlayerToRob is set. Apply repeats that
 * check. With a victim, it moves the chosen resources to the overall active player and records a
 * statistic. In every case it then clears the robber type, the selected victim and the dev-card
 * state.
 */
using Cyrevio.GameLogic.Model;
using Common.GameLogic.Actions;
using Common.GameLogic.Model;
using System.Collections.Generic;
using Cyrevio.GameLogic.Rules;
using Cyrevio.Helper;

namespace Cyrevio.GameLogic.Actions
{
	public static class CyrevioBase_RobPlayer_GameAction
	{
		//+++APIBEGIN
		public static CommonContextId[] ValidContexts()
		{
			return new CommonContextId[]{
                CommonContextId.AsCyrevioId(CyrevioGameActionContextId.Base_RobPlayer),
                CommonContextId.AsCyrevioId(CyrevioGameActionContextId.Base_DevCardKnightRobPlayer)
				
			};
		}
		//+++APIEND

		// IN
		// none
		// OUT
		// none

		/// <summary>
		/// Generates all actions.
		/// </summary>
		/// <returns>The all actions.</returns>
		/// <param name="cyrevioState">Cyrevio state.</param>
		/// <param name="playerId">Player identifier.</param>
		/// <param name="actions">Actions.</param>
		public static void GenerateAll(CommonGameState gameState, int playerId, ref List<CommonGameActionState> actions) 
		{
			var action = CommonGameActionState.CreateCyrevioAction (CyrevioGameActionId.Base_RobPlayer);

            // Without a selected victim the action is still added, but it carries no robbed
            // resources and no PlayerId is assigned here.
            if (gameState.CyrevioGameState.IntermediateState.SelectedPlayerToRob.HasValue)
		    {
                action.CyrevioGameActionState.AsRobbedResources =
                    BaseRobPlayerRule.CreateRobState(gameState, gameState.CyrevioGameState.IntermediateState.SelectedPlayerToRob.Value);

                action.PlayerId = gameState.CyrevioGameState.Match.GetActivePlayerId(gameState.CyrevioGameState);
		    }

			actions.Add (action);
		}

		/// <summary>
		/// Check inParam for validity
		/// </summary>
		/// <param name="cyrevioState">Cyrevio state.</param>
		/// <param name="actionState">Action state.</param>
		/// <param name="validationBeforeApply">If set to <c>true</c> validation before apply.</param>
		public static bool IsValid(CommonGameState gameState, CommonGameActionState actionState, bool validationBeforeApply, CommonHintCollection hints = null) {
		    // Accepts every action; the SelectedPlayerToRob check in Apply decides whether
		    // anything is taken.
		    return true;
		}

		/// <summary>
		/// Apply the specified cyrevioState and actionState.
		/// </summary>
		/// <param name="cyrevioState">Cyrevio state.</param>
		/// <param name="actionState">Action state.</param>
		public static void Apply(CommonGameState gameState, CommonGameActionState actionState) {
            if (gameState.CyrevioGameState.IntermediateState.SelectedPlayerToRob.HasValue)
            {
                var robberId = gameState.CyrevioGameState.Match.GetActivePlayerIdOverall(gameState.CyrevioGameState);

                // The resources moved are the ChosenResources stored in the action; they are taken
                // from the selected player and given to robberId.
                BaseRobPlayerRule.ApplyRobPlayer(gameState.CyrevioGameState, actionState.CyrevioGameActionState.AsRobbedResources.ChosenResources, 
                                                        gameState.CyrevioGameState.IntermediateState.SelectedPlayerToRob.Value, robberId);

                CyrevioStatisticHelper.PlayerGetRobbedByOtherPlayer(gameState.CyrevioGameState, robberId);
            }


            // These resets run whether or not a robbery happened, so a leftover victim or
            // knight-card state cannot carry into a later robber move.
            gameState.CyrevioGameState.IntermediateState.RobberType = null ;
            gameState.CyrevioGameState.IntermediateState.SelectedPlayerToRob = null ;
            gameState.CyrevioGameState.IntermediateState.DevCardState = null ;
		}

		/// <summary>
		/// Play Type. Just for information.
		/// </summary>
		public static ActionClassDelegate.ActionPlayType PlayType() {
			return ActionClassDelegate.ActionPlayType.System;
		}

		public static ActionClassDelegate.ContextExitCommands ContextCommandOnExit() {
            return ActionClassDelegate.ContextExitCommands.None;
		}
	}
}
