/*
 * A system action that checks the longest road in the Base_CheckLongestRoad context. GenerateAll
 * has BaseCheckLongestRoadRule compute a longest-road action state from the Cyrevio game state.
 * Apply hands that stored state back to the same rule together with the game state.
 */
using System.Collections.Generic;
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Rules;
using Common.GameLogic.Model;
using Common.GameLogic.Actions;

namespace Cyrevio.GameLogic.Actions
{
	public static class CyrevioBase_CheckLongestRoad_GameAction
	{

		public static CommonContextId[] ValidContexts()
		{
			return new CommonContextId[] { new CommonContextId{CyrevioContextId = CyrevioGameActionContextId.Base_CheckLongestRoad} };
		}

		public static void GenerateAll(CommonGameState gameState, int playerId, ref List<CommonGameActionState> actions)
		{
			CommonGameActionState action = CommonGameActionState.CreateCyrevioAction(CyrevioGameActionId.Base_CheckLongestRoad);
            // The playerId argument is not used; the action belongs to the match's overall active
            // player.
            action.PlayerId = gameState.CyrevioGameState.Match.GetActivePlayerIdOverall(gameState.CyrevioGameState);
			action.CyrevioGameActionState.AsLongestRoad = BaseCheckLongestRoadRule.GenerateLongestRoadActionState(gameState.CyrevioGameState);
			actions.Add(action);
		}

		public static bool IsValid (CommonGameState gameState, CommonGameActionState actionState, bool validationBeforeApply, CommonHintCollection hints = null)
		{
			// Always valid, and ContextCommandOnExit returns None, so applying this action does
			// not leave its context by itself.
			return true; 
		}
		
		public static void Apply(CommonGameState gameState, CommonGameActionState actionState)
		{
			BaseCheckLongestRoadRule.Apply(gameState.CyrevioGameState, actionState.CyrevioGameActionState);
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
