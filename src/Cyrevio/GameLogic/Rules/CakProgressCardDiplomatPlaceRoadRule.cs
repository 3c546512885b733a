/*
 * Builds the second half of a diplomat play, in which the player lays a path piece from the
 * inventory. GenerateActionState and GenerateCakSfActionState list the free positions, and IsValid
 * checks them in two phases: candidates before selection, then the chosen position. Apply places a
 * road, while ApplyCakSf places the type the earlier removal step stored, clears those diplomat
 * fields and records the newly placed piece.
 */
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Operations;
using Common.GameLogic.Model;

namespace Cyrevio.GameLogic.Rules
{
	public class CakProgressCardDiplomatPlaceRoadRule
	{
		public CakProgressCardDiplomatPlaceRoadRule()
		{
		}

		public static CandidateSelection_GameActionState GenerateActionState(CyrevioGameState cyrevioGameState, int playerId)
		{
			var state = CandidateSelection_GameActionState.CreateEmpty();
			state.ValidPositions = BuildOperations.GetRoadPositions(playerId, cyrevioGameState);
			return state;
		}

		public static bool IsValid(CyrevioGameState cyrevioGameState, CommonGameActionState actionState, bool validationBeforeApply)
		{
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
			// PlayerId must be set, since .Value is read directly.
			CommonOperations.PlaceOnBoardFromInventory(GamePieceType.Road, actionState.CyrevioGameActionState.AsCandidates.SelectedPosition,
				actionState.PlayerId.Value, cyrevioGameState);
		}


		/// <summary>
		/// ship and road;
		/// </summary>
		public static CandidateSelection_GameActionState GenerateCakSfActionState(CyrevioGameState gameState, int playerId, GamePieceType pathType)
		{
			var state = CandidateSelection_GameActionState.CreateEmpty();
			// Only Ship uses ship positions; every other type, Road included, gets road positions.
			if (pathType == GamePieceType.Ship)
			{
				state.ValidPositions = BuildOperations.GetShipPositions(playerId, gameState);
			}
			else
			{
				state.ValidPositions = BuildOperations.GetRoadPositions(playerId, gameState);

			}
			return state;
		}

		public static void ApplyCakSf(CyrevioGameState gameState, int playerId, GamePieceType pathType, HexGridPosition pos)
		{
			CommonOperations.PlaceOnBoardFromInventory(pathType, pos, playerId, gameState);
			// Clears both diplomat fields that CakProgressCardDiplomatRule.ApplyCakSf set, so a
			// later play starts without stale values.
			gameState.IntermediateState.DiplomatRemovedRoadPlayerId = null;
			gameState.IntermediateState.DiplomatPathType = null;

			// Read back from the board after placement, so it holds the piece now at pos.
			gameState.IntermediateState.LastPlacedPathPiece = Queries.BoardQuery.GetPathAtPosition(gameState, pos);
		}
	}
}
