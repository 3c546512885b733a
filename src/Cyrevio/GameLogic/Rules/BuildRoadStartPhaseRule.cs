/*
 * Checks and places a road during the start phase. It follows the start-phase turn order and
 * start-phase road positions, and it charges no resources. It refuses while a second settlement
 * position is recorded, a value that BuildSettlementStartPhaseRule.Apply sets.
 */
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Operations;
using Cyrevio.GameLogic.Queries;
using System.Collections.Generic;

namespace Cyrevio.GameLogic.Rules
{
    public static class BuildRoadStartPhaseRule
    {
        public static bool IsValid( int playerId, CyrevioGameState gameState )
        {
            if ( gameState.Match.GetActiveStartPhasePlayerId( gameState ) != playerId )
            {
                return false;
            }


            if ( !InventoryOperations.HasGamePieceOfType( GamePieceType.Road, playerId, gameState ) )
            {
                return false;
            }

            if ( GetValidLocations( playerId, gameState ).Count == 0 )
            {
                return false;
            }

            // Once the second start settlement has been recorded in the intermediate state, this
            // rule refuses further roads.
            if ( gameState.IntermediateState.SecondSettlementPosition != null )
            {
                return false;
            }

            return true;
        }

        public static List<HexGridPosition> GetValidLocations( int playerId, CyrevioGameState gameState )
        {
            return BuildOperations.GetRoadPositionsStartPhase( playerId, gameState );
        }

        /// <summary>
        /// The position parameter is where the road goes, and no cost is removed.
        /// </summary>
        public static void Apply( int playerId, HexGridPosition settlementPosition, CyrevioGameState gameState )
        {
             CommonOperations.PlaceOnBoardFromInventory( GamePieceType.Road, settlementPosition, playerId, gameState );
        }
    }
}
