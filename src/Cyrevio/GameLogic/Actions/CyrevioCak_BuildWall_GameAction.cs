/*
 * Offers, checks and carries out a city-wall build in the Base_InTurn context. GenerateAll builds
 * one action holding the candidate positions from CakBuildWallRule and the CaK_CityWall resource
 * costs. IsValid and Apply read those costs back from the action, so the costs fixed at generation
 * are the ones checked and paid. After the rule applies the build at the selected position, a Wall
 * build is recorded in the statistics for that player.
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

	public static class CyrevioCak_BuildWall_GameAction
	{
		public static CommonContextId[] ValidContexts()
		{
			return new CommonContextId[] { CommonContextId.AsCyrevioId(CyrevioGameActionContextId.Base_InTurn) };
		}

		public static void GenerateAll(CommonGameState gameState, int playerId, ref List<CommonGameActionState> actions)
		{
			var action = CommonGameActionState.CreateCyrevioAction(CyrevioGameActionId.Cak_BuildWall);
			action.PlayerId = playerId;
			action.CyrevioGameActionState.AsCandidates = CakBuildWallRule.CreateCandidates(gameState, playerId);
			action.CyrevioGameActionState.AsResourceCosts = InventoryOperations.GetBuildCostsForCostType(CyrevioBuildCostType.CaK_CityWall, gameState.CyrevioGameState);
			actions.Add(action);
		}

		public static bool IsValid(CommonGameState gameState, CommonGameActionState actionState, bool validationBeforeApply, CommonHintCollection hints = null)
		{
			// Validation gets only the player, the game state and the stored costs; the selected
			// position is not passed in.
			return CakBuildWallRule.IsValid(actionState.PlayerId.Value, gameState.CyrevioGameState, actionState.CyrevioGameActionState.AsResourceCosts);
		}

		public static void Apply(CommonGameState gameState, CommonGameActionState actionState)
		{
			CakBuildWallRule.Apply(actionState.PlayerId.Value, actionState.CyrevioGameActionState.AsCandidates.SelectedPosition, gameState.CyrevioGameState, actionState.CyrevioGameActionState.AsResourceCosts);
			CyrevioStatisticHelper.SuccessfullBuild(gameState.CyrevioGameState, GamePieceType.Wall, actionState.PlayerId.Value);
		}

		public static ActionClassDelegate.ActionPlayType PlayType()
		{
			return ActionClassDelegate.ActionPlayType.Player;
		}

		public static ActionClassDelegate.ContextExitCommands ContextCommandOnExit()
		{
			// Once applied, the action leaves its context rather than staying in it for further
			// actions.
			return ActionClassDelegate.ContextExitCommands.LeaveContextAfterAction;
		}
	}
}
