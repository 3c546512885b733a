/*
 * Validates and performs the building of a ship for one player. IsValid passes only when it is the
 * player's turn, a ship is in the player's inventory, the player can pay the given cost and
 * GetValidLocations is not empty. Apply places the ship from inventory, deducts the cost and
 * leaves two markers in the intermediate state for later steps. Apply performs none of IsValid's
 * checks itself.
 */
using System.Collections.Generic;
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Operations;
using Cyrevio.GameLogic.Queries;

namespace Cyrevio.GameLogic.Rules
{
    public static class BuildShipRule
    {
        public static List<HexGridPosition> GetValidLocations(
            int playerId, CyrevioGameState gameState)
        {
            // The candidate list comes entirely from BuildOperations. IsValid uses only its count,
            // so an empty list blocks the build.
            return BuildOperations.GetShipPositions(playerId, gameState);
        }

        public static bool IsValid(
            int playerId,
            CyrevioGameState gameState,
            CardBundleModel cost)
        {

            if (gameState.Match.GetActivePlayerId(gameState)
                != playerId)
            {
                return false;
            }

            if (!InventoryOperations.HasGamePieceOfType(
                    GamePieceType.Ship,
                    playerId, gameState))
            {
                return false;
            }
            if (!InventoryOperations.HasResources(cost, playerId, gameState))
            {
                return false;
            }
            
            if (GetValidLocations(playerId, gameState).Count == 0)
            {
                return false;
            }

            return true;
        }

        public static void Apply(int playerId, HexGridPosition shipPosition,
            CyrevioGameState gameState, CardBundleModel cost)
        {
            CommonOperations.PlaceOnBoardFromInventory(
                GamePieceType.Ship, shipPosition, playerId,
                gameState);
            // Placement happens before payment. Both use the same cost bundle that IsValid checked
            // with HasResources.
            InventoryOperations.RemoveResourcesForBuild(cost, playerId, gameState);

            // The new ship may extend a path, so the longest-path check is flagged to run again.
            gameState.IntermediateState.NeedToCheckLongestRoad = true;
            // The path piece at the new position is stored as LastPlacedPathPiece.
            // FogDistributeResourceRule.CreateDistributeState reads this field.
            gameState.IntermediateState.LastPlacedPathPiece = BoardQuery.GetPathAtPosition(gameState, shipPosition);
        }
    }
}
