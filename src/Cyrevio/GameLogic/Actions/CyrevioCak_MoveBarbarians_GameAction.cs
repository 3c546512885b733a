/*
 * System action that advances the barbarian piece while the event die is handled, and resolves an
 * attack when it arrives. GenerateAll copies the barbarian piece from its indicator tile and moves
 * the copy one step. When the step reaches 7 on a barbarian roll, it also fills in whether the
 * barbarians are defeated, which players are affected and the total knight strength. Apply hands
 * this precomputed state to CakBarbarianRule. No action is produced when the board has no
 * barbarian indicator tile.
 */
namespace Cyrevio.GameLogic.Actions
{
	using System.Collections.Generic;

	using Cyrevio.GameLogic.Model;
	using Cyrevio.GameLogic.Queries;
	using Cyrevio.GameLogic.Rules;

	using Common.GameLogic.Actions;
	using Common.GameLogic.Model;

	using CyrevioEvents = Cyrevio.GameLogic.Model.CyrevioGameActionContextId;

	public static class CyrevioCak_MoveBarbarians_GameAction
	{
		public static CommonContextId[] ValidContexts()
		{
			return new CommonContextId[] { new CommonContextId() { CyrevioContextId = CyrevioEvents.Cak_HandleEventDice } };
		}

		public static void GenerateAll(CommonGameState gameState, int playerId, ref List<CommonGameActionState> actions)
		{
			var barbarianTile = BoardQuery.GetBarbarIndicatorTile(gameState.CyrevioGameState);
			if (barbarianTile == null)
			{
				return;
			}

			var action = CommonGameActionState.CreateCyrevioAction(CyrevioGameActionId.Cak_MoveBarbarians);
			action.PlayerId = gameState.CyrevioGameState.Match.GetActivePlayerIdOverall(gameState.CyrevioGameState);
			action.CyrevioGameActionState.AsMoveBarbarians = MoveBarbarians_GameActionState.CreateEmpty();
			action.CyrevioGameActionState.AsMoveBarbarians.Barbar = barbarianTile.Piece.AsBarbar.Copy();
			// The stored step is the one after this roll; for example, a piece at step 6 is stored
			// as 7, which meets the arrival check below.
			action.CyrevioGameActionState.AsMoveBarbarians.Barbar.CurrentBarbarStep++;
			action.CyrevioGameActionState.AsMoveBarbarians.Incoming = false;
			// Both conditions are needed: a step of 7 or more, and the event die showing the
			// barbarian face. Otherwise Incoming stays false and the outcome fields are left
			// unset.
			if (action.CyrevioGameActionState.AsMoveBarbarians.Barbar.CurrentBarbarStep >= 7 && BaseRollDiceRule.GetEventDiceState(gameState.CyrevioGameState) == EventDiceState.Barbarian)
			{
				action.CyrevioGameActionState.AsMoveBarbarians.Incoming = true;
				// Defeat is computed first because the affected players are looked up with it.
				var defeated = CakBarbarianRule.GetBarbariansAreDefeated(gameState.CyrevioGameState);
				action.CyrevioGameActionState.AsMoveBarbarians.BarbariansDefeated = defeated;
				action.CyrevioGameActionState.AsMoveBarbarians.PlayersAffected = CakBarbarianRule.GetAffectedPlayers(gameState.CyrevioGameState, defeated);
				action.CyrevioGameActionState.AsMoveBarbarians.TotalKnightStrenght = CakBarbarianRule.GetTotalKnightStrength(gameState.CyrevioGameState);
			}

			actions.Add(action);
		}
		
		public static bool IsValid(CommonGameState gameState, CommonGameActionState actionState, bool validationBeforeApply, CommonHintCollection hints = null)
		{
			// When the event die is not on the barbarian face, this action is invalid even though
			// GenerateAll still builds it.
			return BaseRollDiceRule.GetEventDiceState(gameState.CyrevioGameState) == EventDiceState.Barbarian;
		}

		public static void Apply(CommonGameState gameState, CommonGameActionState actionState)
		{
			CakBarbarianRule.Apply(gameState.CyrevioGameState, actionState.CyrevioGameActionState);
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
