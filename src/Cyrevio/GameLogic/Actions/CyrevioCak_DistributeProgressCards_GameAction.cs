/*
 * System action that hands out progress cards while the event die is handled. GenerateAll builds a
 * single action credited to the overall active player and filled with the cards from
 * CakProgressCardDistributionRule.CreateProgressCards. IsValid rejects the action when the event
 * die shows the barbarian face, the opposite of the check in MoveBarbarians, which shares the
 * Cak_HandleEventDice context. Apply distributes the cards and updates the event-dice statistics.
 */
namespace Cyrevio.GameLogic.Actions
{
	using System.Collections.Generic;

	using Cyrevio.GameLogic.Model;
	using Cyrevio.GameLogic.Rules;
	using Cyrevio.Helper;

	using Common.GameLogic.Actions;
	using Common.GameLogic.Model;

	using CyrevioEvents = Cyrevio.GameLogic.Model.CyrevioGameActionContextId;

	public static class CyrevioCak_DistributeProgressCards_GameAction
	{
		public static CommonContextId[] ValidContexts()
		{
			return new CommonContextId[]
			{
				new CommonContextId()
				{
					CyrevioContextId = CyrevioEvents.Cak_HandleEventDice
				}
			};
		}

		public static void GenerateAll(CommonGameState gameState, int playerId, ref List<CommonGameActionState> actions)
		{
			var action = CommonGameActionState.CreateCyrevioAction(CyrevioGameActionId.Cak_DistributeProgressCards);
			// The playerId argument is not used; a System action is credited to
			// GetActivePlayerIdOverall instead.
			action.PlayerId = gameState.CyrevioGameState.Match.GetActivePlayerIdOverall(gameState.CyrevioGameState);
			action.CyrevioGameActionState.AsProgressCardDistribution = ProgressCardDistribution_GameActionState.CreateEmpty();
			action.CyrevioGameActionState.AsProgressCardDistribution.ProgressCards = CakProgressCardDistributionRule.CreateProgressCards(gameState.CyrevioGameState);
			actions.Add(action);
		}

		public static bool IsValid(CommonGameState gameState, CommonGameActionState actionState, bool validationBeforeApply, CommonHintCollection hints = null)
		{
			return !(BaseRollDiceRule.GetEventDiceState(gameState.CyrevioGameState) == EventDiceState.Barbarian);
		}

		public static void Apply(CommonGameState gameState, CommonGameActionState actionState)
		{
			CakProgressCardDistributionRule.Apply(gameState.CyrevioGameState, actionState);
			CyrevioStatisticHelper.UpdateEventDice(gameState.CyrevioGameState);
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
