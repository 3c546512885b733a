/*
 * Checks and places start-phase settlements, which are free. After placing, Apply counts the
 * player's buildings; when the count reaches two, it records the position in the intermediate
 * state. BuildRoadStartPhaseRule then reads that recorded position.
 */
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Operations;
using Cyrevio.GameLogic.Queries;
using System.Collections.Generic;

namespace Cyrevio.GameLogic.Rules
{
    public static class BuildSettlementStartPhaseRule
    {
        public static bool IsValid( int playerId, CyrevioGameState gameState )
        {
            if( gameState.Match.GetActiveStartPhasePlayerId( gameState ) != playerId )
            {
                return false;
            }

            if ( !InventoryOperations.HasGamePieceOfType( GamePieceType.Settlement, playerId, gameState ) )
            {
                return false;
            }

            if ( GetValidLocations( playerId, gameState ).Count == 0 )
            {
                return false;
            }


            return true;
        }

        /// <summary>
        /// This counts every building of the player, whatever its type. It is called after
        /// placement, so the first settlement gives 1 (false) and the second gives 2 (true).
        /// </summary>
        public static bool IsSecondSettlement( int playerId, CyrevioGameState gameState )
        {
            return BoardQuery.GetAllBuildingsByPlayer( gameState, playerId ).Count == 2;
        }

        public static List<HexGridPosition> GetValidLocations( int playerId, CyrevioGameState gameState )
        {
            return BuildOperations.GetSettlementPositionsStartPhase( playerId, gameState );
        }

        public static void Apply( int playerId, HexGridPosition settlementPosition, CyrevioGameState gameState )
        {
            // No resources are taken here, unlike in BuildSettlementRule.Apply.
            CommonOperations.PlaceOnBoardFromInventory( GamePieceType.Settlement, settlementPosition, playerId, gameState );

            if ( gameState.StaticState.RuleId == CyrevioGameRuleId.BaseHarborMaster )
            {
                gameState.IntermediateState.NeedToCheckHarborMaster = true;
            } 

            // This must run after placement, because the count includes the settlement just
            // placed.
            if ( IsSecondSettlement( playerId, gameState ) )
            {
                gameState.IntermediateState.SecondSettlementPosition = settlementPosition;
            }

        }
    }
}
