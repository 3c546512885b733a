/*
 * Lists the water hexes the pirate may be moved to. The friendly variant drops every water hex
 * that has, on one of its edges, a ship belonging to a player protected under
 * RobberOperations.IsPlayerSaveFromFriendlyRobber. GetPiratPositionsWithBlockedPosition uses the
 * friendly variant when RobberOperations.IsFriendlyRobberAvailable holds, and the plain one
 * otherwise. It then removes one given position from the result.
 */
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Queries;
using Cyrevio.GameLogic.Utilities;
using Common.GameLogic.Model;
using System;
using System.Collections.Generic;

namespace Cyrevio.GameLogic.Operations {
    public static class PiratOperations {
        public static List<HexGridPosition> GetAllPiratPositions(CyrevioGameState gameState) {
            Dictionary<FacePosition, PositionedGamePiece> tiles = BoardQuery.GetGamePiecesOfTypeTile(gameState);
            List<HexGridPosition> availableTiles = new List<HexGridPosition>();

            foreach (var tile in tiles.Values) {
                // Only water hexes qualify; every other tile type is skipped.
                if (tile.Piece.AsTile.Type != TileTypes.Water) {
                    continue;
                }
                availableTiles.Add(tile.Position);
            }
            return availableTiles;
        }

        private static List<HexGridPosition> GetAllFriendlyPiratPositions(CyrevioGameState gameState) {
            Dictionary<FacePosition, PositionedGamePiece> tiles = BoardQuery.GetGamePiecesOfTypeTile(gameState);
            List<HexGridPosition> availableTiles = new List<HexGridPosition>();

            foreach (var tile in tiles.Values) {
                if (tile.Piece.AsTile.Type != TileTypes.Water) {
                    continue;
                }
                Boolean addTile = true;
                // Each edge of the hex is checked for a path piece, and only ships owned by a
                // protected player count.
                List<HexGridPosition> tileEdges = HexGridUtil.GetEdgesFromFaces(tile.Position.AsFacePos);
                foreach (var tileEdge in tileEdges) {
                    PositionedGamePiece tileEdgePiece = BoardQuery.GetPathAtPosition(gameState, tileEdge);
                    //Is there a ship
                    if (tileEdgePiece != null
                        && tileEdgePiece.Piece.Type == GamePieceType.Ship
                        //has he enough victory points
                        && RobberOperations.IsPlayerSaveFromFriendlyRobber(gameState, tileEdgePiece.Piece.OwnedByPlayer)
                        ) {
                        // One protected ship is enough to exclude the whole hex, so the search
                        // stops there.
                        addTile = false;
                        break;
                    }
                }
                if (addTile) {
                    availableTiles.Add(tile.Position);
                }
            }
            return availableTiles;
        }

        public static List<HexGridPosition> GetPiratPositionsWithBlockedPosition(CyrevioGameState gameState, PositionedGamePiece blockedPos) {
            List<HexGridPosition> availablePositions = null;

            if (RobberOperations.IsFriendlyRobberAvailable(gameState)) {
                availablePositions = GetAllFriendlyPiratPositions(gameState);
            } else {
                availablePositions = GetAllPiratPositions(gameState);
            }
            // Remove deletes the first equal position if it is present. The list was just built,
            // so no other list is affected.
            availablePositions.Remove(blockedPos.Position);
            return availablePositions;
        }
    }
}
