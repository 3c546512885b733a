/*
 * Runs a two-pass swap of number chips on tiles. CreateCandidates lists swappable chips, leaving
 * out 2, 6, 8 and 12 and any chip already chosen, and carries the first choice in MovedGamePiece.
 * On the first Apply only the chosen chip is stored in FirstSelectedValueChip. Once MovedGamePiece
 * holds that chip's valid position, the next Apply swaps the two chips.
 */
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Operations;
using Cyrevio.GameLogic.Queries;
using Common.GameLogic.Model;
using System.Collections.Generic;

namespace Cyrevio.GameLogic.Rules
{
	public class CakProgressCardInventorRule
	{
		public CakProgressCardInventorRule()
		{
		}

		public static CandidateSelection_GameActionState CreateCandidates(CommonGameState gameState, PositionedGamePiece firstSelectedValueChip)
		{
			var state = CandidateSelection_GameActionState.CreateEmpty();
			Dictionary<FacePosition, PositionedGamePiece> pieces = BoardQuery.GetGamePiecesOfTypeValueChip(gameState.CyrevioGameState);

			foreach (PositionedGamePiece elm in pieces.Values)
			{
				// Chips showing 6, 8, 2 or 12 are never candidates, either as the first choice or
				// as the second.
				if (elm.Piece.AsValueChip.Value == ValueChipTypes.N6 || elm.Piece.AsValueChip.Value == ValueChipTypes.N8
					|| elm.Piece.AsValueChip.Value == ValueChipTypes.N2 || elm.Piece.AsValueChip.Value == ValueChipTypes.N12)
				{
					continue;
				}

				if (firstSelectedValueChip != null && firstSelectedValueChip.Position.Equals(elm.Position))
				{
					continue; //the selected one should not be in the valid ones
				}

				state.ValidPositions.Add(elm.Position);
			}

			if (firstSelectedValueChip == null)
			{
				// With no first choice yet, MovedGamePiece comes from CreateEmpty; ReadyToSwap
				// then depends on that position's IsValid.
				state.MovedGamePiece = PositionedGamePiece.CreateEmpty();
			}
			else
			{
				state.MovedGamePiece = firstSelectedValueChip.Copy();
			}

			return state;
		}

		public static bool IsValid(CommonGameState gameState, int playerId)
		{
			//check correct player
			if (gameState.CyrevioGameState.Match.GetActivePlayerId(gameState.CyrevioGameState) != playerId)
			{
				return false;
			}

			return true;
		}

		public static void Apply(CyrevioGameState gameState, CommonGameActionState actionState)
		{
			// Both the first chip's position and the current selection must be valid before
			// anything moves on the board.
			if (ReadyToSwap(gameState, actionState.CyrevioGameActionState))
			{
				CandidateSelection_GameActionState candidates = actionState.CyrevioGameActionState.AsCandidates;
				BoardOperations.SwapValueChips(candidates.SelectedPosition, candidates.MovedGamePiece.Position, gameState);
			}
			else
			{
				PositionedGamePiece piece = BoardQuery.GetValueChipAt(gameState, actionState.CyrevioGameActionState.AsCandidates.SelectedPosition.AsFacePos);
				// Stored in IntermediateState for the next round, where it is passed to
				// CreateCandidates as firstSelectedValueChip.
				gameState.IntermediateState.FirstSelectedValueChip = piece;
			}
		}

		public static bool ReadyToSwap(CyrevioGameState gameState, CyrevioGameActionState actionState)
		{
			return actionState.AsCandidates.MovedGamePiece.Position.IsValid() && actionState.AsCandidates.SelectedPosition.IsValid();
		}
	}
}
