/*
 * Runs an intrigue play, in which the active player removes an opponent's unit that touches one of
 * the active player's own paths. CreatePossibleKnightPositions finds such units by checking the
 * path edges around each opponent unit's corner. CreatePossibleKnights and AbleToPlayCard wrap
 * that search. Apply saves a copy of the chosen unit in ToReplacedKnight before taking it off the
 * board.
 */
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Operations;
using Cyrevio.GameLogic.Queries;
using Cyrevio.GameLogic.Utilities;
using Common.GameLogic.Model;
using System.Collections.Generic;

namespace Cyrevio.GameLogic.Rules
{
	public static class CakProgressCardIntrigueRule
	{
		public static List<HexGridPosition> CreatePossibleKnightPositions(CyrevioGameState gameState, List<int> opponents, int playerId)
		{
			List<HexGridPosition> positions = new List<HexGridPosition>();
			foreach (var elm in opponents)
			{
				List<PositionedGamePiece> pieces = BoardQuery.GetAllUnitsByPlayer(gameState, elm);
				foreach (var unit in pieces)
				{
					// A unit qualifies when any edge next to its corner holds a path owned by
					// playerId.
					List<HexGridPosition> pathes = HexGridLinks.Instance.GetEdgeNeighbors(unit.Position.AsCornerPos);
					foreach (var neighPath in pathes)
					{
						PositionedGamePiece path = BoardQuery.GetPathAtPosition(gameState, neighPath);
						if (path != null && path.Piece.OwnedByPlayer == playerId)
						{
							positions.Add(unit.Position);
							// The break stops at the first matching path, so each unit is added
							// only once.
							break;
						}
					}

				}
			}
			return positions;
		}

		public static CandidateSelection_GameActionState CreatePossibleKnights(CommonGameState gameState, int playerId)
		{
			var state = CandidateSelection_GameActionState.CreateEmpty();
			state.ValidPositions = CreatePossibleKnightPositions(gameState.CyrevioGameState,
				PlayerUtil.GetOpponents(gameState, playerId), playerId);

			return state;
		}

		public static bool IsValid(CyrevioGameState gameState, int playerId)
		{
			//check correct player
			if (playerId != gameState.Match.GetActivePlayerId(gameState))
			{
				return false;
			}

			return true;
		}

		public static void Apply(CyrevioGameState gameState, CandidateSelection_GameActionState candidates)
		{
			// Does nothing when no valid position was selected.
			if (candidates.SelectedPosition.IsValid())
			{
				PositionedGamePiece knight = BoardQuery.GetUnitAtPosition(gameState, candidates.SelectedPosition);
				gameState.IntermediateState.ToReplacedKnight = knight.Copy();

				// The piece is removed from the board, not sent back to an inventory.
				BoardOperations.RemoveGamePieceByTypeAndPos(knight.Piece.Type, candidates.SelectedPosition, gameState);

			}
		}

		public static bool AbleToPlayCard(CommonGameState gameState, int playerId)
		{
			return CreatePossibleKnights(gameState, playerId).ValidPositions.Count > 0;
		}
	}
}
