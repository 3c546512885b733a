/*
 * Lists the land hexes the robber may be moved to, and decides whether the friendly-robber rule is
 * in effect. A hex qualifies when it is neither water nor None and is not fogged. The friendly
 * list also drops hexes that have, on any corner, a building of a player with at most
 * FRIENDLY_ROBBER_VP_CAP victory points; deserts stay allowed. That list is used only when the
 * FriendlyRobberActive flag is set and at least one player is protected. PiratOperations reuses
 * IsFriendlyRobberAvailable and IsPlayerSaveFromFriendlyRobber for its ship check.
 */
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Queries;
using Cyrevio.GameLogic.Utilities;
using Common.GameLogic.Model;
using System;
using System.Collections.Generic;
namespace Cyrevio.GameLogic.Operations {
    public class RobberOperations {
        /// <summary>
        /// Players at or below this many victory points are protected. With a cap of 2, a player
        /// holding 2 points is protected and one holding 3 is not.
        /// </summary>
        const int FRIENDLY_ROBBER_VP_CAP = 2;

        public static List<HexGridPosition> GetAllRobberPositions(CyrevioGameState gameState) {
            Dictionary<FacePosition, PositionedGamePiece> tiles = BoardQuery.GetGamePiecesOfTypeTile(gameState);
            List<HexGridPosition> availableTiles = new List<HexGridPosition>();

            foreach (var tile in tiles.Values) {
                //this is water or there is no tile behind this field OR there is a fog on this field
                if (tile.Piece.AsTile.Type == TileTypes.Water || tile.Piece.AsTile.Type == TileTypes.None
                    || (tile.Piece.AsTile.HasFog.HasValue && tile.Piece.AsTile.HasFog.Value)) {
                    continue;
                }
                availableTiles.Add(tile.Position);
            }
            return availableTiles;
        }

        private static List<HexGridPosition> GetAllFriendlyRobberPositions(CyrevioGameState gameState) {
            Dictionary<FacePosition, PositionedGamePiece> tiles = BoardQuery.GetGamePiecesOfTypeTile(gameState);
            List<HexGridPosition> availableTiles = new List<HexGridPosition>();

            foreach (var tile in tiles.Values) {
                //this is water or there is no tile behind this field OR there is a fog on this field
                if (tile.Piece.AsTile.Type == TileTypes.Water || tile.Piece.AsTile.Type == TileTypes.None
                    || (tile.Piece.AsTile.HasFog.HasValue && tile.Piece.AsTile.HasFog.Value)) {
                    continue;
                }
                // Deserts are always allowed, whoever has built around them.
                if (tile.Piece.AsTile.Type == TileTypes.Desert) {
                    availableTiles.Add(tile.Position);
                } else {
                    Boolean addTile = true;
                    // A building of any type on any corner of the hex excludes it if its owner is
                    // protected.
                    List<HexGridPosition> tileCorners = HexGridLinks.Instance.GetCornersFromFace(tile.Position.AsFacePos);
                    foreach (var tileCorner in tileCorners) {
                        PositionedGamePiece tileCornerPiece = BoardQuery.GetBuildingAtPosition(gameState, tileCorner);
                        //Is there a city or settlement
                        if (tileCornerPiece != null
                            //has he enough victory points
                            && IsPlayerSaveFromFriendlyRobber(gameState, tileCornerPiece.Piece.OwnedByPlayer)
                            ) {
                            addTile = false;
                            break;
                        }
                    }
                    if (addTile) {
                        availableTiles.Add(tile.Position);
                    }
                }
            }
            return availableTiles;
        }

        public static Boolean IsFriendlyRobberAvailable(CyrevioGameState gameState) {
            // A missing flag is treated as off. Even with the flag on, the rule applies only while
            // some player is protected; otherwise the plain position list is used.
            if (gameState.StaticState.FriendlyRobberActive.GetValueOrDefault(false)) {
                for (int i = 0; i < gameState.Player.Count; i++) {
                    if (IsPlayerSaveFromFriendlyRobber(gameState, i)) {
                        return true;
                    }
                }
            }
            return false;
        }

        public static Boolean IsPlayerSaveFromFriendlyRobber(CyrevioGameState gameState, int playerId) {
            int victoryPoints = CyrevioGameUtils.GetVictoryPointsForCurrentExpansion(playerId, gameState, false, -1);
            return victoryPoints <= FRIENDLY_ROBBER_VP_CAP;
        }

        public static List<HexGridPosition> GetRobberPositionsWithBlockedPosition(CyrevioGameState gameState, PositionedGamePiece blockedPos) {
            List<HexGridPosition> availablePositions = null;

            if (IsFriendlyRobberAvailable(gameState)) {
                availablePositions = GetAllFriendlyRobberPositions(gameState);
            } else {
                availablePositions = GetAllRobberPositions(gameState);
            }
            // The blocked position is removed so it cannot be chosen, and Remove ignores a
            // position that is not in the list.
            availablePositions.Remove(blockedPos.Position);
            return availablePositions;
        }
    }
}
