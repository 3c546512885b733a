/*
 * Offers a road the player may build without paying, in the Base_BuildFreeRoad context.
 * GenerateAll and IsValid share the same gate, BuildRoadRule.IsValidToBuildFreeRoad, so an action
 * is generated only when it would also pass validation at that moment. Apply builds the road at
 * the selected position without resource costs, then counts it in the statistics.
 */
using System.Collections.Generic;
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Rules;
using Cyrevio.Helper;
using Common.GameLogic.Model;
using Common.GameLogic.Actions;

namespace Cyrevio.GameLogic.Actions
{

	public static class CyrevioBase_BuildFreeRoad_GameAction
	{

		public static CommonContextId[] ValidContexts()
		{
			return new CommonContextId[] { CommonContextId.AsCyrevioId(CyrevioGameActionContextId.Base_BuildFreeRoad) };
		}

		public static void GenerateAll(CommonGameState gameState, int playerId, ref List<CommonGameActionState> actions)
		{
			// When the gate fails, nothing is appended and the caller's list is left unchanged.
			if (!BuildRoadRule.IsValidToBuildFreeRoad(playerId, gameState.CyrevioGameState)) {
				return;
			}

			CommonGameActionState action = CommonGameActionState.CreateCyrevioAction (CyrevioGameActionId.Base_BuildFreeRoad);
            action.PlayerId = playerId;

			action.CyrevioGameActionState.AsCandidates = CandidateSelection_GameActionState.CreateEmpty ();
			// Unlike the paid build actions, no position is preselected, so SelectedPosition stays
			// as CreateEmpty left it until one is chosen.
			action.CyrevioGameActionState.AsCandidates.ValidPositions = BuildRoadRule.GetValidLocations (playerId, gameState.CyrevioGameState);
			actions.Add (action);
		}
		
		public static bool IsValid (CommonGameState gameState, CommonGameActionState actionState, bool validationBeforeApply, CommonHintCollection hints = null)
		{
			return BuildRoadRule.IsValidToBuildFreeRoad(actionState.PlayerId.Value, gameState.CyrevioGameState);
		}

		public static void Apply(CommonGameState gameState, CommonGameActionState actionState)
		{
			BuildRoadRule.BuildFreeRoad(actionState.PlayerId.Value, actionState.CyrevioGameActionState.AsCandidates.SelectedPosition, gameState.CyrevioGameState);
			CyrevioStatisticHelper.SuccessfullBuild(gameState.CyrevioGameState, GamePieceType.Road, actionState.PlayerId.Value);
		}

		public static ActionClassDelegate.ActionPlayType PlayType()
		{
			return ActionClassDelegate.ActionPlayType.Player;
		}

		/// <summary>
		/// Returns None rather than LeaveContextAfterAction, so applying this action does not by
		/// itself leave the free-road context.
		/// </summary>
		public static ActionClassDelegate.ContextExitCommands ContextCommandOnExit()
		{
			return ActionClassDelegate.ContextExitCommands.None;
		}
	}

}
