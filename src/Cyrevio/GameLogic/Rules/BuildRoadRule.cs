/*
 * Checks and applies road building in two modes. Paid roads in a normal turn charge a cost that
 * the caller passes in. Free roads are limited by FreeRoadCount in the intermediate state and may
 * be claimed in a normal turn or in the start phase. Both modes take a road piece from inventory
 * and store the placed path as LastPlacedPathPiece. Only the paid path flags a longest-road check.
 * The free path counts down its allowance and clears any pending dev or progress card state when
 * the allowance runs out.
 */
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Operations;
using Cyrevio.GameLogic.Queries;
using System.Collections.Generic;

namespace Cyrevio.GameLogic.Rules
{
    public static class BuildRoadRule
    {
        /// <summary>
        /// The cost comes from the caller rather than from a fixed build-cost type, so IsValid and
        /// Apply must be given the same bundle.
        /// </summary>
        public static bool IsValid( int playerId, CyrevioGameState gameState, CardBundleModel cost )
        {


            if ( gameState.Match.GetActivePlayerId( gameState ) != playerId )
            {
                return false;
            }

            if ( !InventoryOperations.HasGamePieceOfType( GamePieceType.Road, playerId, gameState ) )
            {
                return false;
            }

            if ( !InventoryOperations.HasResources( cost, playerId, gameState ) )
            {
                return false;
            }


            // Even a player who can pay is refused when BuildOperations reports no legal road
            // position.
            if ( GetValidLocations(playerId, gameState ).Count == 0 )
            {
                return false;
            }


            return true;
        }


        /// <summary>
        /// The same list serves the validity checks and the remaining-count check in BuildFreeRoad.
        /// </summary>
        public static List<HexGridPosition> GetValidLocations( int playerId, CyrevioGameState gameState )
        {
            return BuildOperations.GetRoadPositions( playerId, gameState );
        }


        public static void Apply( int playerId, HexGridPosition roadPosition, CyrevioGameState gameState, CardBundleModel cost )
        {
            // Setting the flag only marks the longest road for a later check; nothing is computed
            // here.
            gameState.IntermediateState.NeedToCheckLongestRoad = true;
            CommonOperations.PlaceOnBoardFromInventory( GamePieceType.Road, roadPosition, playerId, gameState );
            InventoryOperations.RemoveResourcesForBuild( cost, playerId, gameState );
            // The piece is looked up after placement, so the stored reference is the one now on
            // the board at that position.
            gameState.IntermediateState.LastPlacedPathPiece = BoardQuery.GetPathAtPosition( gameState, roadPosition );
        }


        /// <summary>
        /// This is the normal-turn entry to the free checks; the start-phase variant below differs
        /// only in which active player it compares against.
        /// </summary>
        public static bool IsValidToBuildFreeRoad( int playerId, CyrevioGameState gameState )
        {
            if ( gameState.Match.GetActivePlayerId( gameState ) != playerId )
            {
                return false;
            }

            return IsValidFree( playerId, gameState );
        }


        public static bool IsValidToBuildFreeRoadStartPhase( int playerId, CyrevioGameState gameState )
        {
            if ( gameState.Match.GetActiveStartPhasePlayerId( gameState ) != playerId )
            {
                return false;
            }

            return IsValidFree( playerId, gameState );
        }


        private static bool IsValidFree( int playerId, CyrevioGameState gameState )
        {
            if ( !InventoryOperations.HasGamePieceOfType( GamePieceType.Road, playerId, gameState ) )
            {
                return false;
            }

            if ( GetValidLocations( playerId, gameState ).Count == 0 )
            {
                return false;
            }

            // FreeRoadCount is nullable, and null counts as zero, so with no pending allowance a
            // free road is refused.
            if ( ( gameState.IntermediateState.FreeRoadCount ?? 0 ) == 0 )
            {
                return false;
            }

            return true;
        }

        public static void BuildFreeRoad( int playerId, HexGridPosition position, CyrevioGameState gameState )
        {
            CommonOperations.PlaceOnBoardFromInventory( GamePieceType.Road, position, playerId, gameState );
            PositionedGamePiece piece = BoardQuery.GetPathAtPosition( gameState, position );
            gameState.IntermediateState.LastPlacedPathPiece = piece;

            // The count is taken after the new road is placed, so it reflects where the next free
            // road could go.
            int count = GetValidLocations( playerId, gameState ).Count;

            // Example: with FreeRoadCount 2, a road still in inventory and a position left, the
            // count drops to 1. If either the pieces or the positions are used up, the allowance
            // is zeroed, because the remaining free roads could not be built.
            if ( InventoryOperations.HasGamePieceOfType( GamePieceType.Road, playerId, gameState ) && count > 0 )
            {
                gameState.IntermediateState.FreeRoadCount--;
            }
            else
            {
                gameState.IntermediateState.FreeRoadCount = 0;
            }

            // Once no free roads remain, both card states are cleared together, whichever of them
            // granted the roads.
            if ( gameState.IntermediateState.FreeRoadCount == 0 )
            {
                gameState.IntermediateState.DevCardState = null;
                gameState.IntermediateState.ProgressCardState = null;
            }


        }

    }
}
