/*
 * Checks and carries out building a settlement during a normal turn. IsValid requires the turn, a
 * settlement piece, the fixed settlement cost and at least one legal position. Apply places the
 * piece, charges the bundle the caller passes in and raises the follow-up flags.
 */
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Operations;
using Cyrevio.GameLogic.Queries;
using System.Collections.Generic;

namespace Cyrevio.GameLogic.Rules
{
    public static class BuildSettlementRule
    {
        public static bool IsValid( int playerId, CyrevioGameState gameState )
        {
            if ( gameState.Match.GetActivePlayerId( gameState ) != playerId )
            {
                return false;
            }

            if ( !InventoryOperations.HasGamePieceOfType( GamePieceType.Settlement, playerId, gameState ) )
            {
                return false;
            }

            if ( !InventoryOperations.HasBuildResources( CyrevioBuildCostType.Base_Settlement, playerId, gameState ) )
            {
                return false;
            }

            // The position check runs last, after the cheaper inventory checks have already
            // passed.
            if ( GetValidLocations( playerId, gameState ).Count == 0 )
            {
                return false;
            }

            return true;
        }

        public static List<HexGridPosition> GetValidLocations( int playerId, CyrevioGameState gameState )
        {
            return BuildOperations.GetSettlementPositions( playerId, gameState );
        }

        public static void Apply( int playerId, HexGridPosition settlementPosition, CyrevioGameState gameState, CardBundleModel cost )
        {
            
            // The harbor-master recheck is flagged only under that rule set.
            if ( gameState.StaticState.RuleId == CyrevioGameRuleId.BaseHarborMaster )
            {
                gameState.IntermediateState.NeedToCheckHarborMaster = true;
            }

            // A settlement also triggers the longest-road recheck, just as a paid road does.
            gameState.IntermediateState.NeedToCheckLongestRoad = true;
            CommonOperations.PlaceOnBoardFromInventory( GamePieceType.Settlement, settlementPosition, playerId, gameState );
            // Resources are removed from the passed bundle, not from Base_Settlement, so callers
            // should pass the matching cost.
            InventoryOperations.RemoveResourcesForBuild( cost, playerId, gameState );
        }
    }
}
