/*
 * Checks and carries out upgrading one of a player's settlements into a city. IsValid requires the
 * turn, a city piece in inventory, the fixed city cost and at least one settlement on the board.
 * GetValidLocations offers exactly the positions of those settlements. Apply swaps the pieces at
 * one position and charges the cost the caller passes in.
 */
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Operations;
using Cyrevio.GameLogic.Queries;
using System.Collections.Generic;

namespace Cyrevio.GameLogic.Rules
{
    public static class BuildCityRule
    {
        public static bool IsValid( int playerId, CyrevioGameState gameState )
        {


            if ( gameState.Match.GetActivePlayerId( gameState ) != playerId )
            {
                return false;
            }

            if ( !InventoryOperations.HasGamePieceOfType( GamePieceType.City, playerId,gameState ) )
            {
                return false;
            }

            if ( !InventoryOperations.HasBuildResources( CyrevioBuildCostType.Base_City, playerId, gameState ) )
            {
                return false;
            }

            // A city needs a settlement to replace, so with none on the board there is no place to
            // put it.
            if ( !BoardQuery.HasPlayerBuildingOfType( gameState, GamePieceType.Settlement, playerId ) )
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Candidates are the player's own settlement positions, not free spots on the board.
        /// </summary>
        public static List<HexGridPosition> GetValidLocations( int playerId, CyrevioGameState gameState )
        {
            List<PositionedGamePiece> gamePieces = BoardQuery.GetAllBuildingOfTypeAndPlayer( gameState, playerId, GamePieceType.Settlement );
            return CommonOperations.GetPositionsFromGamePieces( gamePieces );
        }

        public static void Apply( int playerId, HexGridPosition settlementPosition, CyrevioGameState gameState, CardBundleModel cost )
        {
            // The settlement goes back into inventory first, then the city takes the same
            // position.
            CommonOperations.PlaceInInventoryFromBoard( GamePieceType.Settlement, settlementPosition, playerId, gameState );
            CommonOperations.PlaceOnBoardFromInventory( GamePieceType.City, settlementPosition, playerId, gameState );
            InventoryOperations.RemoveResourcesForBuild( cost, playerId, gameState );

            // Only the harbor-master rule set raises this flag, which is left in the intermediate
            // state and not evaluated here.
            if ( gameState.StaticState.RuleId == CyrevioGameRuleId.BaseHarborMaster )
            {
                gameState.IntermediateState.NeedToCheckHarborMaster = true;
            }

        }
    }
}
