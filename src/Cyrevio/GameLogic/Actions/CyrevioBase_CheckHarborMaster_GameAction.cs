/*
 * A system action that runs the harbor master check in the Base_CheckHarborMaster and
 * Base_StartPhase_CheckHarborMaster contexts. GenerateAll has BaseCheckHarborMasterRule build its
 * action state from the whole game state. Apply passes that stored state back to the rule together
 * with the Cyrevio game state.
 */
using System.Collections.Generic;
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Rules;
using Common.GameLogic.Model;
using Common.GameLogic.Actions;

namespace Cyrevio.GameLogic.Actions
{
	public static class CyrevioBase_CheckHarborMaster_GameAction
	{

		public static CommonContextId[] ValidContexts()
		{
			return new CommonContextId[] { new CommonContextId{CyrevioContextId = CyrevioGameActionContextId.Base_CheckHarborMaster}, new CommonContextId{CyrevioContextId = CyrevioGameActionContextId.Base_StartPhase_CheckHarborMaster} };
		}

		public static void GenerateAll(CommonGameState gameState, int playerId, ref List<CommonGameActionState> actions)
		{
			CommonGameActionState action = CommonGameActionState.CreateCyrevioAction(CyrevioGameActionId.Base_CheckHarborMaster);
            // The playerId argument is ignored here; the action is tagged with the match's overall
            // active player.
            action.PlayerId = gameState.CyrevioGameState.Match.GetActivePlayerIdOverall(gameState.CyrevioGameState);
			action.CyrevioGameActionState.AsHarborMaster = BaseCheckHarborMasterRule.CreateActionState(gameState);
			actions.Add(action);
		}

		public static bool IsValid (CommonGameState gameState, CommonGameActionState actionState, bool validationBeforeApply, CommonHintCollection hints = null)
		{
			// Always passes, so this action is never rejected before Apply.
			return true;
		}

		public static void Apply(CommonGameState gameState, CommonGameActionState actionState)
		{
			BaseCheckHarborMasterRule.Apply(gameState.CyrevioGameState, actionState.CyrevioGameActionState);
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
