/*
 * Builds the one system action that hands out tile resources in the DistributeResources context.
 * GenerateAll computes the amounts per player and per tile up front and stores them in the action.
 * Apply then passes that stored action state to BaseDistributeResourcesRule.Apply, so the amounts
 * applied are the ones captured when the action was generated.
 */
using Cyrevio.GameLogic.Model;
using System.Collections.Generic;
using Common.GameLogic.Actions;
using Common.GameLogic.Model;
using Cyrevio.GameLogic.Rules;

namespace Cyrevio.GameLogic.Actions
{
	public static class CyrevioBase_DistributeResources_GameAction
	{
		//+++APIBEGIN
		public static CommonContextId[] ValidContexts()
		{
			return new CommonContextId[]{
				new CommonContextId (){ CyrevioContextId = CyrevioGameActionContextId.DistributeResources }
			};
		}
		//+++APIEND

		// IN
		// none
		// OUT
		// none

		public static void GenerateAll(CommonGameState gameState, int playerId, ref List<CommonGameActionState> actions) 
		{
			var action = CommonGameActionState.CreateCyrevioAction (CyrevioGameActionId.Base_DistributeResources);
			// The owner is the overall active player from the match; the playerId argument is not
			// used here.
			action.PlayerId = gameState.CyrevioGameState.Match.GetActivePlayerIdOverall (gameState.CyrevioGameState);

			action.CyrevioGameActionState.AsResourceDistribution = ResourceDistribution_GameActionState.CreateEmpty ();
			action.CyrevioGameActionState.AsResourceDistribution.ResourcesPerPlayerPerTile = BaseDistributeResourcesRule.GetTileResources (gameState.CyrevioGameState);

			actions.Add (action);
		}

		/// <summary>
		/// Accepts every action without looking at the game state.
		/// </summary>
		public static bool IsValid(CommonGameState gameState, CommonGameActionState actionState, bool validationBeforeApply, CommonHintCollection hints = null) {
			return true;
		}

		/// <summary>
		/// Apply the specified cyrevioState and actionState.
		/// </summary>
		/// <param name="cyrevioState">Cyrevio state.</param>
		/// <param name="actionState">Action state.</param>
		public static void Apply(CommonGameState gameState, CommonGameActionState actionState) {
			BaseDistributeResourcesRule.Apply(gameState.CyrevioGameState, actionState.CyrevioGameActionState);
		}

		public static ActionClassDelegate.ActionPlayType PlayType() {
			return ActionClassDelegate.ActionPlayType.System;
		}

		public static ActionClassDelegate.ContextExitCommands ContextCommandOnExit() {
			// None: running this action issues no context exit of its own.
			return ActionClassDelegate.ContextExitCommands.None;
		}
	}
}
