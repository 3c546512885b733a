/*
 * Puts the barbarian track back to its start once the barbarians leave. When the board has a
 * barbarian indicator tile, GenerateAll builds one system action owned by the overall active
 * player. That action carries the piece returned by AsBarbar.Copy with Incoming set to false and
 * its step set to 0. Apply looks the tile up again, zeroes the board piece's step, and clears the
 * stored arrival result even if no tile is found.
 */
using System.Collections.Generic;
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Queries;
using Common.GameLogic.Actions;
using Common.GameLogic.Model;

namespace Cyrevio.GameLogic.Actions {
	public static class CyrevioCak_BarbariansReset_GameAction {

		public static CommonContextId[] ValidContexts() {
			return new CommonContextId[] { new CommonContextId() { CyrevioContextId = CyrevioGameActionContextId.Cak_BarbarLeave } };
		}

		public static void GenerateAll(CommonGameState gameState, int playerId, ref List<CommonGameActionState> actions) {
			PositionedGamePiece piece = BoardQuery.GetBarbarIndicatorTile(gameState.CyrevioGameState);
			// Without an indicator tile, no action is offered.
			if(piece != null) {
				CommonGameActionState action = CommonGameActionState.CreateCyrevioAction(CyrevioGameActionId.Cak_BarbariansReset);
				// The playerId argument is not used; the owner is the overall active player.
				action.PlayerId = gameState.CyrevioGameState.Match.GetActivePlayerIdOverall(gameState.CyrevioGameState);

				action.CyrevioGameActionState.AsMoveBarbarians = MoveBarbarians_GameActionState.CreateEmpty();
				action.CyrevioGameActionState.AsMoveBarbarians.Barbar = piece.Piece.AsBarbar.Copy();
				action.CyrevioGameActionState.AsMoveBarbarians.Incoming = false;
				// The step in the payload is set to 0 here, and the board piece's own step is
				// reset separately in Apply.
				action.CyrevioGameActionState.AsMoveBarbarians.Barbar.CurrentBarbarStep = 0;

				actions.Add(action);
			}
		}

		public static bool IsValid(CommonGameState gameState, CommonGameActionState actionState, bool validationBeforeApply, CommonHintCollection hints = null) {
			// Always true, so the reset is accepted in any state.
			return true;
		}

		public static void Apply(CommonGameState gameState, CommonGameActionState actionState) {
			PositionedGamePiece piece = BoardQuery.GetBarbarIndicatorTile(gameState.CyrevioGameState);
			if(piece != null) {
				piece.Piece.AsBarbar.CurrentBarbarStep = 0;
			}

			// Cleared whether or not a tile was found. This removes the arrival result that the
			// other barbarian actions read without null checks.
			gameState.CyrevioGameState.IntermediateState.BarbarArrivedResult = null;
		}

		public static ActionClassDelegate.ActionPlayType PlayType() {
			return ActionClassDelegate.ActionPlayType.System;
		}

		public static ActionClassDelegate.ContextExitCommands ContextCommandOnExit() {
			return ActionClassDelegate.ContextExitCommands.None;
		}
	}
}
