/*
 * Turns a player's settlement, or a destroyed city, into a city. IsValid requires the active
 * player's turn, a city piece in the inventory, the city build resources, and a settlement or
 * destroyed city on the board. GetValidLocations supplies the target positions. Apply swaps the
 * pieces, charges the cost passed in, drops any Base_City cost modifier and, under the harbor
 * master rule, requests a harbor master check.
 */
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Operations;
using Cyrevio.GameLogic.Queries;
using System;
using System.Collections.Generic;

namespace Cyrevio.GameLogic.Rules
{
	public static class CakBuildCityRule
	{
		public static bool IsValid(int playerId, CyrevioGameState gameState)
		{
			if (gameState.Match.GetActivePlayerId(gameState) != playerId)
				return false;

			if (!InventoryOperations.HasGamePieceOfType(GamePieceType.City, playerId, gameState))
				return false;

			if (!InventoryOperations.HasBuildResources(CyrevioBuildCostType.Base_City, playerId, gameState))
				return false;

			// Either a settlement or a destroyed city is enough to allow a city build.
			if (!BoardQuery.HasPlayerBuildingOfType(gameState, GamePieceType.Settlement, playerId)
				&& !BoardQuery.HasPlayerBuildingOfType(gameState, GamePieceType.DestroyedCity, playerId))
				return false;

			return true;
		}

		public static List<HexGridPosition> GetValidLocations(int playerId, CyrevioGameState gameState)
		{
			List<PositionedGamePiece> destroyedCities = BoardQuery.GetAllBuildingOfTypeAndPlayer(gameState, playerId, GamePieceType.DestroyedCity);
			// Destroyed cities take precedence: while the player has any, only their positions are
			// offered and settlements are not.
			if (destroyedCities.Count > 0)
			{
				return CommonOperations.GetPositionsFromGamePieces(destroyedCities);
			}

			List<PositionedGamePiece> settlements = BoardQuery.GetAllBuildingOfTypeAndPlayer(gameState, playerId, GamePieceType.Settlement);
			return CommonOperations.GetPositionsFromGamePieces(settlements);
		}

		public static void Apply(int playerId, HexGridPosition settlementPosition, CyrevioGameState gameState, CardBundleModel cost)
		{
			PositionedGamePiece piece = BoardQuery.GetBuildingAtPosition(gameState, settlementPosition);
			// Rebuilding a destroyed city places the city directly. Upgrading a settlement returns
			// the settlement to the inventory and takes the city from the inventory.
			if (piece != null && piece.Piece.Type == GamePieceType.DestroyedCity)
			{
				CommonOperations.RemoveFromBoard(GamePieceType.DestroyedCity, settlementPosition, playerId, gameState);
				CommonOperations.PlaceOnBoard(GamePieceType.City, settlementPosition, playerId, gameState);
			}
			else
			{
				CommonOperations.PlaceInInventoryFromBoard(GamePieceType.Settlement, settlementPosition, playerId, gameState);
				CommonOperations.PlaceOnBoardFromInventory(GamePieceType.City, settlementPosition, playerId, gameState);
			}
			// Charges the cost given by the caller rather than recomputing it from the build cost
			// type.
			InventoryOperations.RemoveResourcesForBuild(cost, playerId, gameState);
			CostModifyerOperations.RemoveModifyer(CyrevioBuildCostType.Base_City, gameState);

			// Only the harbor master rule needs the recheck after a city is built.
			if (gameState.StaticState.RuleId == CyrevioGameRuleId.BaseHarborMaster)
			{
				gameState.IntermediateState.NeedToCheckHarborMaster = true;
			}
		}
	}
}
