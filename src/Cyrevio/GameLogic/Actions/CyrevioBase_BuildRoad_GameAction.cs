/*
 * Builds the paid, in-turn road action and passes its validation and effects to BuildRoadRule.
 * GenerateAll stores the player's valid road locations and the road costs read from the game state
 * at generation time. IsValid and Apply both receive those stored costs, so the price checked and
 * charged is the one captured when the action was generated. Apply then records a road build in
 * the statistics, and the context is left after the action.
 */
using System;
using Cyrevio.GameLogic.Operations;
using Cyrevio.GameLogic.Rules;
using Cyrevio.GameLogic.Model;
using System.Collections.Generic;
using Cyrevio.Helper;
using Common.GameLogic.Model;
using Common.GameLogic.Actions;

namespace Cyrevio.GameLogic.Actions
{

	public static class CyrevioBase_BuildRoad_GameAction
	{

		public static CommonContextId[] ValidContexts()
		{
			return new CommonContextId[] { new CommonContextId{CyrevioContextId = CyrevioGameActionContextId.Base_InTurn} };
		}

		/// <summary>
		/// Always appends one action; with valid locations, e.g. three edges, the first of the
		/// three becomes SelectedPosition, while an empty list leaves no selection and the action
		/// is still added.
		/// </summary>
		public static void GenerateAll(CommonGameState gameState, int playerId, ref List<CommonGameActionState> actions)
		{
			CommonGameActionState action = CommonGameActionState.CreateCyrevioAction(CyrevioGameActionId.Base_BuildRoad);
            action.PlayerId = playerId;

			action.CyrevioGameActionState.AsCandidates = CandidateSelection_GameActionState.CreateEmpty();
			action.CyrevioGameActionState.AsCandidates.ValidPositions = BuildRoadRule.GetValidLocations(playerId, gameState.CyrevioGameState);
			action.CyrevioGameActionState.AsResourceCosts = InventoryOperations.GetBuildCostsForCostType(CyrevioBuildCostType.Base_Road, gameState.CyrevioGameState);

			if (action.CyrevioGameActionState.AsCandidates.ValidPositions.Count > 0)
			{
				action.CyrevioGameActionState.AsCandidates.SelectedPosition = action.CyrevioGameActionState.AsCandidates.ValidPositions[0];
			}
			actions.Add(action);
		}

		public static Boolean IsValid(CommonGameState gameState, CommonGameActionState actionState, Boolean validationBeforeApply, CommonHintCollection hints = null)
		{
			return BuildRoadRule.IsValid(actionState.PlayerId.Value, gameState.CyrevioGameState, actionState.CyrevioGameActionState.AsResourceCosts);
		}

		public static void Apply(CommonGameState gameState, CommonGameActionState actionState)
		{
			BuildRoadRule.Apply(actionState.PlayerId.Value, actionState.CyrevioGameActionState.AsCandidates.SelectedPosition, gameState.CyrevioGameState, actionState.CyrevioGameActionState.AsResourceCosts);
			CyrevioStatisticHelper.SuccessfullBuild(gameState.CyrevioGameState, GamePieceType.Road, actionState.PlayerId.Value);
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
