/*
 * Lets a player put a wall on a city or metropol that has none. IsValid checks the active player's
 * turn, an available wall and a valid spot, and the cost supplied by the caller. GetValidLocations
 * lists the unwalled cities and metropols. Apply places the wall from the inventory, charges the
 * cost and drops any CaK_CityWall cost modifier.
 */
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Operations;
using Cyrevio.GameLogic.Queries;
using Common.GameLogic.Model;
using System.Collections.Generic;

namespace Cyrevio.GameLogic.Rules
{
	public static class CakBuildWallRule
	{
		/// <summary>
		/// The caller supplies the cost, which is checked with HasResources rather than looked up
		/// by build cost type.
		/// </summary>
		public static bool IsValid(int playerId, CyrevioGameState gameState, CardBundleModel cost)
		{
			if (gameState.Match.GetActivePlayerId(gameState) != playerId)
				return false;

			if (!IsBuildable(playerId, gameState))
				return false;

			if (!InventoryOperations.HasResources(cost, playerId, gameState))
				return false;

			return true;
		}

		/// <summary>
		/// Needs both a wall piece in the inventory and at least one unwalled city or metropol.
		/// </summary>
		public static bool IsBuildable(int playerId, CyrevioGameState gameState)
		{
			if (!InventoryOperations.HasGamePieceOfType(GamePieceType.Wall, playerId, gameState))
				return false;

			if (GetValidLocations(playerId, gameState).Count == 0)
				return false;

			return true;
		}

		public static CandidateSelection_GameActionState CreateCandidates(CommonGameState gameState, int playerId)
		{
			CandidateSelection_GameActionState candidates = CandidateSelection_GameActionState.CreateEmpty();
			candidates.ValidPositions = GetValidLocations(playerId, gameState.CyrevioGameState);
			return candidates;
		}

		/// <summary>
		/// Example: a walled city, an unwalled metropol and a settlement give one location, the
		/// metropol.
		/// </summary>
		public static List<HexGridPosition> GetValidLocations(int playerId, CyrevioGameState gameState)
		{
			List<PositionedGamePiece> buildings = BoardQuery.GetAllBuildingsByPlayer(gameState, playerId);
			List<HexGridPosition> validLocations = new List<HexGridPosition>();

			foreach (PositionedGamePiece building in buildings)
			{
				// Walls are looked up by position, so a position that already holds a wall is
				// skipped.
				if (BoardQuery.GetGamePiecesOfTypeWall(gameState).ContainsKey(building.Position))
					continue;

				if (building.Piece.Type == GamePieceType.City || building.Piece.Type == GamePieceType.Metropol)
				{
					validLocations.Add(building.Position);
				}
			}

			return validLocations;
		}

		public static void Apply(int playerId, HexGridPosition wallPosition, CyrevioGameState gameState, CardBundleModel cost)
		{
			CommonOperations.PlaceOnBoardFromInventory(GamePieceType.Wall, wallPosition, playerId, gameState);
			InventoryOperations.RemoveResourcesForBuild(cost, playerId, gameState);
			CostModifyerOperations.RemoveModifyer(CyrevioBuildCostType.CaK_CityWall, gameState);
		}
	}
}
