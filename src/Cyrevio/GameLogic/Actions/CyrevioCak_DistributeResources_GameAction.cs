/*
 * System action that pays out resources for the resource-dice sum in the DistributeResources
 * context. GenerateAll uses CakDistributeResourcesRule.GetTileResources to record the resources
 * per player per tile for the match's ResourceDiceSum. It credits the action to the overall active
 * player rather than the passed-in playerId. IsValid always returns true, and Apply passes the
 * stored distribution to BaseDistributeResourcesRule.ApplyCak.
 */
namespace Cyrevio.GameLogic.Actions
{
	using System.Collections.Generic;

	using Cyrevio.GameLogic.Model;
	using Cyrevio.GameLogic.Rules;

	using Common.GameLogic.Actions;
	using Common.GameLogic.Model;

	using CyrevioEvents = Cyrevio.GameLogic.Model.CyrevioGameActionContextId;

	public static class CyrevioCak_DistributeResources_GameAction
	{
		public static CommonContextId[] ValidContexts()
		{
			return new CommonContextId[]
			{
				new CommonContextId()
				{
					CyrevioContextId = CyrevioEvents.DistributeResources
				}
			};
		}

		public static void GenerateAll(CommonGameState gameState, int playerId, ref List<CommonGameActionState> actions)
		{
			var action = CommonGameActionState.CreateCyrevioAction(CyrevioGameActionId.Cak_DistributeResources);
			action.PlayerId = gameState.CyrevioGameState.Match.GetActivePlayerIdOverall(gameState.CyrevioGameState);
			action.CyrevioGameActionState.AsResourceDistribution = ResourceDistribution_GameActionState.CreateEmpty();
			// The table is computed here at generation, and Apply receives it through the action
			// state.
			action.CyrevioGameActionState.AsResourceDistribution.ResourcesPerPlayerPerTile = CakDistributeResourcesRule.GetTileResources(gameState.CyrevioGameState, gameState.CyrevioGameState.Match.ResourceDiceSum);
			actions.Add(action);
		}

		public static bool IsValid(CommonGameState gameState, CommonGameActionState actionState, bool validationBeforeApply, CommonHintCollection hints = null)
		{
			return true;
		}

		public static void Apply(CommonGameState gameState, CommonGameActionState actionState)
		{
			BaseDistributeResourcesRule.ApplyCak(gameState.CyrevioGameState, actionState.CyrevioGameActionState);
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
