/*
 * Lets the player chosen by the Deserter card make the knight selection. GenerateAll produces an
 * action only for the player stored as ProgressCardState.SelectedPlayer, with candidates from
 * CakProgressCardDeserterRule.CreateSelectKnightState. IsValid returns true for every action, so
 * the player filter in GenerateAll is the only gate here. Apply passes the selection to the rule
 * and then clears ProgressCardState.
 */
namespace Cyrevio.GameLogic.Actions
{
	using System.Collections.Generic;

	using Cyrevio.GameLogic.Model;
	using Cyrevio.GameLogic.Rules;

	using Common.GameLogic.Actions;
	using Common.GameLogic.Model;

	public static class CyrevioCak_Deserter_SelectKnight_GameAction
	{
		public static CommonContextId[] ValidContexts()
		{
			return new CommonContextId[] { CommonContextId.AsCyrevioId(CyrevioGameActionContextId.Cak_PlayProgressCard_Deserter_SelectKnight) };
		}

		public static void GenerateAll(CommonGameState gameState, int playerId, ref List<CommonGameActionState> actions)
		{
			CommonGameActionState action;
			// Every other player gets no action, so in this context only the selected player can
			// act.
			if (gameState.CyrevioGameState.IntermediateState.ProgressCardState.SelectedPlayer != playerId)
			{
				return;
			}

			action = CommonGameActionState.CreateCyrevioAction(CyrevioGameActionId.Cak_Deserter_SelectKnight);
			action.PlayerId = playerId;
			action.CyrevioGameActionState.AsCandidates = CakProgressCardDeserterRule.CreateSelectKnightState(gameState, playerId);
			actions.Add(action);
		}

		public static bool IsValid(CommonGameState gameState, CommonGameActionState actionState, bool validationBeforeApply, CommonHintCollection hints = null)
		{
			return true;
		}

		public static void Apply(CommonGameState gameState, CommonGameActionState actionState)
		{
			CakProgressCardDeserterRule.ApplySelectKnight(gameState.CyrevioGameState, actionState.CyrevioGameActionState, actionState.PlayerId.Value);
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
