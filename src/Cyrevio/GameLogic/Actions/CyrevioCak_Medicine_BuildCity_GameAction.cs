/*
 * Builds a city under the Medicine progress card, in its own build-city context. GenerateAll fills
 * the candidates with the valid city locations from CakBuildCityRule and attaches the Base_City
 * build costs. Apply builds at the selected position with those stored costs and records a City
 * build in the statistics. It then clears ProgressCardState, so no progress card stays in play.
 */
namespace Cyrevio.GameLogic.Actions
{
	using System.Collections.Generic;

	using Cyrevio.GameLogic.Model;
	using Cyrevio.GameLogic.Operations;
	using Cyrevio.GameLogic.Rules;
	using Cyrevio.Helper;

	using Common.GameLogic.Actions;
	using Common.GameLogic.Model;

	public static class CyrevioCak_Medicine_BuildCity_GameAction
	{
		public static CommonContextId[] ValidContexts()
		{
			return new CommonContextId[] { CommonContextId.AsCyrevioId(CyrevioGameActionContextId.Cak_PlayProgressCard_Medicine_BuildCity) };
		}

		public static void GenerateAll(CommonGameState gameState, int playerId, ref List<CommonGameActionState> actions)
		{
			var action = CommonGameActionState.CreateCyrevioAction(CyrevioGameActionId.Cak_Medicine_BuildCity);
			action.PlayerId = playerId;
			// Unlike the wall action, the candidates start empty and only ValidPositions is
			// filled, from GetValidLocations.
			action.CyrevioGameActionState.AsCandidates = CandidateSelection_GameActionState.CreateEmpty();
			action.CyrevioGameActionState.AsCandidates.ValidPositions = CakBuildCityRule.GetValidLocations(playerId, gameState.CyrevioGameState);
			action.CyrevioGameActionState.AsResourceCosts = InventoryOperations.GetBuildCostsForCostType(CyrevioBuildCostType.Base_City, gameState.CyrevioGameState);
			actions.Add(action);
		}

		public static bool IsValid(CommonGameState gameState, CommonGameActionState actionState, bool validationBeforeApply, CommonHintCollection hints = null)
		{
			// IsValid checks only the player and the game state; the stored costs and the selected
			// position are not passed in.
			return CakBuildCityRule.IsValid(actionState.PlayerId.Value, gameState.CyrevioGameState);
		}

		public static void Apply(CommonGameState gameState, CommonGameActionState actionState)
		{
			CakBuildCityRule.Apply(actionState.PlayerId.Value, actionState.CyrevioGameActionState.AsCandidates.SelectedPosition, gameState.CyrevioGameState, actionState.CyrevioGameActionState.AsResourceCosts);
			CyrevioStatisticHelper.SuccessfullBuild(gameState.CyrevioGameState, GamePieceType.City, actionState.PlayerId.Value);
			gameState.CyrevioGameState.IntermediateState.ProgressCardState = null;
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
