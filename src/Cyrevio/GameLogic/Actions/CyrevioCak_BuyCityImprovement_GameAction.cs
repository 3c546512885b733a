/*
 * Generates and applies city-improvement purchases during the player's turn, with at most one
 * candidate per CityImprovementType value. For each improvement, GenerateAll asks
 * CakCityImprovementRule for a build cost holding the player's current extension level. It drops
 * the improvement when the player lacks the resources for that level, and otherwise attaches the
 * resource costs for that level. IsValid re-checks the type and level stored in the action, and
 * Apply hands the whole action state to the rule.
 */
namespace Cyrevio.GameLogic.Actions
{
	using System;
	using System.Collections.Generic;

	using Cyrevio.GameLogic.Model;
	using Cyrevio.GameLogic.Operations;
	using Cyrevio.GameLogic.Rules;

	using Common.GameLogic.Actions;
	using Common.GameLogic.Model;

	public static class CyrevioCak_BuyCityImprovement_GameAction
	{
		public static CommonContextId[] ValidContexts()
		{
			return new CommonContextId[] { CommonContextId.AsCyrevioId(CyrevioGameActionContextId.Base_InTurn) };
		}

		public static void GenerateAll(CommonGameState gameState, int playerId, ref List<CommonGameActionState> actions)
		{
			// Enum.GetValues walks every defined improvement type, so a new enum member is offered
			// without changes here.
			foreach (CityImprovementType improvement in Enum.GetValues(typeof(CityImprovementType)))
			{
				var action = CommonGameActionState.CreateCyrevioAction(CyrevioGameActionId.Cak_BuyCityImprovement);
				action.PlayerId = playerId;
				action.CyrevioGameActionState.AsImprovementCost = CakCityImprovementRule.CreateBuildCost(playerId, gameState.CyrevioGameState, improvement);
				// The action is created before this check, so a skipped improvement simply drops
				// it. Resource costs are computed only for improvements the player can pay for at
				// the current extension level.
				if (!InventoryOperations.HasBuildResources(improvement, playerId, gameState.CyrevioGameState, action.CyrevioGameActionState.AsImprovementCost.CurrentExtensionLevel))
				{
					continue;
				}

				action.CyrevioGameActionState.AsResourceCosts = InventoryOperations.GetCostsForCityImprovement(action.CyrevioGameActionState.AsImprovementCost.CurrentExtensionLevel, improvement, gameState.CyrevioGameState);
				actions.Add(action);
			}
		}

		public static bool IsValid(CommonGameState gameState, CommonGameActionState actionState, bool validationBeforeApply, CommonHintCollection hints = null)
		{
			return CakCityImprovementRule.IsValidImprovement(actionState.PlayerId.Value, gameState.CyrevioGameState, actionState.CyrevioGameActionState.AsImprovementCost.Type, actionState.CyrevioGameActionState.AsImprovementCost.CurrentExtensionLevel);
		}

		public static void Apply(CommonGameState gameState, CommonGameActionState actionState)
		{
			CakCityImprovementRule.ApplyImprovement(actionState.PlayerId.Value, gameState.CyrevioGameState, actionState.CyrevioGameActionState);
		}

		public static ActionClassDelegate.ActionPlayType PlayType()
		{
			return ActionClassDelegate.ActionPlayType.Player;
		}

		public static ActionClassDelegate.ContextExitCommands ContextCommandOnExit()
		{
			return ActionClassDelegate.ContextExitCommands.LeaveContextAfterAction;
		}
	}
}
