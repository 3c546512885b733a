/*
 * Runs the first half of a diplomat play: removing a path piece from the board.
 * GenerateActionState and IsCardPlayable share one test, so a path of any owner qualifies when
 * IsEdgeFullConnected is false for that owner at that edge. Apply and ApplyCakSf return the piece
 * to its owner's inventory and record in DiplomatRemovedRoadPlayerId whether it belonged to
 * another player. ApplyCakSf also stores the removed type in DiplomatPathType, which
 * CakProgressCardDiplomatPlaceRoadRule uses.
 */
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Operations;
using Cyrevio.GameLogic.Queries;
using Common.GameLogic.Model;
using System.Collections.Generic;

namespace Cyrevio.GameLogic.Rules
{
	public class CakProgressCardDiplomatRule
	{
		public CakProgressCardDiplomatRule()
		{
		}

		public static CandidateSelection_GameActionState GenerateActionState(CyrevioGameState gameState, int playerId)
		{
			var state = CandidateSelection_GameActionState.CreateEmpty();

			List<PositionedGamePiece> paths = BoardQuery.GetAllPathes(gameState);
			foreach (var elm in paths)
			{
				// Paths that IsEdgeFullConnected reports for their owner are not offered.
				if (!BoardQuery.IsEdgeFullConnected(gameState, elm.Piece.OwnedByPlayer, elm.Position.AsEdgePos))
				{
					state.ValidPositions.Add(elm.Position);
				}
			}

			return state;
		}

		public static bool IsValid(CyrevioGameState cyrevioGameState, CommonGameActionState actionState, bool validationBeforeApply)
		{
			// Two-phase check: before selection the candidate list must not be empty; before apply
			// the chosen position must be valid.
			if (!validationBeforeApply && actionState.CyrevioGameActionState.AsCandidates.ValidPositions.Count == 0)
			{
				return false;
			}

			if (validationBeforeApply && !actionState.CyrevioGameActionState.AsCandidates.SelectedPosition.IsValid())
			{
				return false;
			}

			return true;
		}

		public static void Apply(CyrevioGameState cyrevioGameState, CommonGameActionState actionState)
		{
			PositionedGamePiece path = BoardQuery.GetPathAtPosition(cyrevioGameState, actionState.CyrevioGameActionState.AsCandidates.SelectedPosition);
			// Always returns a Road to the inventory, whatever type the piece at the position has.
			CommonOperations.PlaceInInventoryFromBoard(GamePieceType.Road, actionState.CyrevioGameActionState.AsCandidates.SelectedPosition, path.Piece.OwnedByPlayer, cyrevioGameState);

			// The owner is stored only when the piece belonged to someone other than the active
			// player; otherwise the field is cleared.
			if (path.Piece.OwnedByPlayer != cyrevioGameState.Match.GetActivePlayerId(cyrevioGameState))
			{
				cyrevioGameState.IntermediateState.DiplomatRemovedRoadPlayerId = path.Piece.OwnedByPlayer;
			}
			else
			{
				cyrevioGameState.IntermediateState.DiplomatRemovedRoadPlayerId = null;
			}

			// Ends the card for this path; ApplyCakSf leaves ProgressCardState as it is.
			cyrevioGameState.IntermediateState.ProgressCardState = null;
		}

		/// <summary>
		/// exclude the forest-pathes because of the move-restriction in firstly placing road/path. 
		/// because then a wrong road piece can be deleted
		/// </summary>
		public static bool IsCardPlayable(CommonGameState gameState)
		{
			// Stops at the first qualifying path, so it agrees with GenerateActionState yielding a
			// non-empty list.
			var pathes = BoardQuery.GetAllPathes(gameState.CyrevioGameState);

			foreach (var elm in pathes)
			{
				if (!BoardQuery.IsEdgeFullConnected(gameState.CyrevioGameState, elm.Piece.OwnedByPlayer, elm.Position.AsEdgePos))
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// for cak-sf expansion only;
		/// uses intermediatState attr "DiplomatPathType";
		/// </summary>
		/// <param name="gameState">gameState</param>
		/// <param name="removePos">the pathtype will be saved in the gameState</param>
		public static void ApplyCakSf(CyrevioGameState gameState, HexGridPosition removePos)
		{
			var path = BoardQuery.GetPathAtPosition(gameState, removePos);
			var tempPath = path;
			var pathType = tempPath.Piece.Type;
			var owner = tempPath.Piece.OwnedByPlayer;
			CommonOperations.PlaceInInventoryFromBoard(pathType, removePos, owner, gameState);

			if (owner != gameState.Match.GetActivePlayerId(gameState))
			{
				gameState.IntermediateState.DiplomatRemovedRoadPlayerId = owner;
			}
			else
			{
				gameState.IntermediateState.DiplomatRemovedRoadPlayerId = null;
			}

			// Keeps the removed type so the following placement step can put back a ship or a road
			// to match.
			gameState.IntermediateState.DiplomatPathType = pathType;
		}
	}
}
