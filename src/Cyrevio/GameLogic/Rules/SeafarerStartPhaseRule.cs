/*
 * Checks whether a player may place a settlement in the seafarer start phase. It must be their
 * start-phase turn, they must hold a settlement piece, and at least one position must come back
 * from BuildOperations.GetSettlementPositionsStartPhaseSeafarer.
 */
using System.Collections.Generic;
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Operations;

namespace Cyrevio.GameLogic.Rules
{
    public static class SeafarerStartPhaseRule
    {


        public static bool IsValid(
            int playerId,
            CyrevioGameState gameState)
        {
            if (gameState.Match.GetActiveStartPhasePlayerId(gameState) != playerId)
            {
                return false;
            }

            if (!InventoryOperations.HasGamePieceOfType(GamePieceType.Settlement, playerId, gameState))
            {
                return false;
            }
            if (GetSettlementLocations(playerId, gameState).Count == 0)
            {
                return false;
            }

            return true;

        }

        public static List<HexGridPosition> GetSettlementLocations(int playerId, CyrevioGameState gameState)
        {
            return BuildOperations.GetSettlementPositionsStartPhaseSeafarer(playerId, gameState);
        }
    }
}
