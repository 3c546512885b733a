/*
 * Checks and applies the start-phase placements. The settlement and city checks both pass only on
 * the player's start-phase turn, with the piece in inventory, and when it is the piece
 * CakStartPhaseRule expects next. The road check tests only the turn. Applying a city also records
 * its position as the second settlement position.
 */
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Operations;

namespace Cyrevio.GameLogic.Rules
{
    public static class CakStartPhaseBuildRule
    {
        public static CandidateSelection_GameActionState CreateCandidates(
            int playerId,
            CyrevioGameState cyrevioGameState)
        {
            CandidateSelection_GameActionState state = CandidateSelection_GameActionState.CreateEmpty();
            // The settlement start-phase positions are the only candidates built here. This method
            // does not tell settlements and cities apart.
            state.ValidPositions = BuildOperations.GetSettlementPositionsStartPhase(playerId, cyrevioGameState);
            return state;
        }

        private static bool CheckIfTypeIsValide(GamePieceType pieceType, int playerId, CyrevioGameState gameState)
        {
            
            if (gameState.Match.GetActiveStartPhasePlayerId(gameState) != playerId)
            {
                return false;
            }

            if (!InventoryOperations.HasGamePieceOfType(pieceType, playerId, gameState))
            {
                return false;
            }

            // CakStartPhaseRule returns City once the player has a settlement on the board. So the
            // settlement check passes only before the first placement, and the city check passes
            // only after it.
            if (CakStartPhaseRule.GetCurrentBuildItem(playerId, gameState) != pieceType)
            {
                return false;
            }
            
            return true;
        }
        
        public static bool IsValidSettlement(int playerId, CyrevioGameState gameState)
        {
            return CheckIfTypeIsValide(GamePieceType.Settlement, playerId, gameState);
        }
        
        public static bool IsValidCity(int playerId, CyrevioGameState gameState)
        {
            return CheckIfTypeIsValide(GamePieceType.City, playerId, gameState);
        }
        
        public static bool IsValidRoad(int playerId, CyrevioGameState gameState)
        {
            if (gameState.Match.GetActiveStartPhasePlayerId(gameState) != playerId)
            {
                return false;
            }
            return true;
        }

        public static void ApplySettlement(int playerId, HexGridPosition settlementPosition, CyrevioGameState gameState)
        {
            CommonOperations.PlaceOnBoardFromInventory(GamePieceType.Settlement, settlementPosition, playerId, gameState); 
        }

        public static void ApplyCity(int playerId, HexGridPosition selectedPosition, CyrevioGameState gameState)
        {
            CommonOperations.PlaceOnBoardFromInventory(GamePieceType.City, selectedPosition, playerId, gameState);             
            // SecondSettlementPosition is set only by the city placement.
            gameState.IntermediateState.SecondSettlementPosition = selectedPosition;
        }
    }
}
