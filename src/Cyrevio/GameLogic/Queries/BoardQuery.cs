/*
 * Read-only lookups over the board in a game state. Per-kind accessors return the board's
 * dictionaries of positioned pieces. The list helpers copy those values into a new list before
 * filtering by owner or type. Single-position lookups mostly go through GetDingsAt, which turns a
 * missing key into null. Corner-based queries combine these lookups with grid neighbor helpers to
 * find the piece at a corner, harbors touching a player's buildings, and surrounding tiles with
 * fog, an island group or no value chip.
 */
using System;
using System.Collections.Generic;
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Utilities;

namespace Cyrevio.GameLogic.Queries 
{
    public static class BoardQuery
    {

        /// <summary>
        /// Tiles are keyed by face position, unlike buildings, paths, units and walls, which share
        /// HexGridPosition keys.
        /// </summary>
        public static Dictionary<FacePosition,PositionedGamePiece> GetGamePiecesOfTypeTile(CyrevioGameState gameState)
        {
            return gameState.Board.GamePiecesTiles;
        }

        public static Dictionary<FacePosition,PositionedGamePiece> GetGamePiecesOfTypeValueChip(CyrevioGameState gameState)
        {
            return gameState.Board.GamePiecesValueChip;
        }
        
        public static Dictionary<EdgePosition,PositionedGamePiece> GetGamePiecesOfTypeHarbor(CyrevioGameState gameState)
        {
            return gameState.Board.GamePiecesHarbors;
        }
        
        public static Dictionary<HexGridPosition,PositionedGamePiece> GetGamePiecesOfTypeTreasure(CyrevioGameState gameState)
        {
            return gameState.Board.GamePiecesTreasures;
        }

        public static Dictionary<HexGridPosition,PositionedGamePiece> GetGamePiecesOfTypeBuilding(CyrevioGameState gameState)
        {
            return gameState.Board.GamePiecesBuildings;
        }

        public static Dictionary<HexGridPosition,PositionedGamePiece> GetGamePiecesOfTypePath(CyrevioGameState gameState)
        {
            return gameState.Board.GamePiecesPath;
        }

        public static Dictionary<HexGridPosition,PositionedGamePiece> GetGamePiecesOfTypeUnits(CyrevioGameState gameState)
        {
            return gameState.Board.GamePiecesUnits;
        }
        
        public static Dictionary<HexGridPosition,PositionedGamePiece> GetGamePiecesOfTypeWall(CyrevioGameState gameState)
        {
            return gameState.Board.GamePiecesWall;
        }

        /// <summary>
        /// Indexes the dictionary directly instead of using GetDingsAt, so a position with no piece
        /// throws KeyNotFoundException instead of returning null; a type that
        /// GetGamePieceListByType does not map gives a null dictionary to index.
        /// </summary>
        public static PositionedGamePiece GetGamePieceByTypeAndPos(GamePieceType pieceType, HexGridPosition position, CyrevioGameState gameState)
        {
            var searchedList = GetGamePieceListByType(pieceType, gameState);
            return searchedList[position];
        }
        
        /// <summary>
        /// Several piece types share one dictionary: every building variant, including a destroyed
        /// city, lives in the buildings dictionary, all three knight strengths live in units, and
        /// roads and ships share the path dictionary. Any type not listed here falls through to
        /// null, so callers must check before using the result.
        /// </summary>
        public static Dictionary<HexGridPosition,PositionedGamePiece> GetGamePieceListByType(GamePieceType pieceType, CyrevioGameState gameState)
        {
            switch (pieceType)
            {
                case GamePieceType.Metropol:
                case GamePieceType.DestroyedCity:
                case GamePieceType.Settlement:
                case GamePieceType.City:
                    return GetGamePiecesOfTypeBuilding(gameState);
                     
                case GamePieceType.Wall:
                    return GetGamePiecesOfTypeWall(gameState);
                    
                case GamePieceType.Knight_Weak:
                case GamePieceType.Knight_Strong:
                case GamePieceType.Knight_Mighty:  
                    return GetGamePiecesOfTypeUnits(gameState);
                    
                case GamePieceType.Road:
                case GamePieceType.Ship:
                      return GetGamePiecesOfTypePath(gameState);
                    
                case GamePieceType.Treasure:
                    return GetGamePiecesOfTypeTreasure(gameState);
            }

            return null;
        }

        /// <summary>
        /// Either edge being null short-circuits to null before the shared-corner lookup is
        /// attempted; the parameters reach GetSharedCorner in reverse order (A, then B).
        /// </summary>
        public static PositionedGamePiece GetGamePieceBetweenEdges(EdgePosition edgeB, EdgePosition edgeA, CyrevioGameState gameState)
        {
            if(edgeB == null || edgeA == null)
            {
                return null;
            }
                
            HexGridPosition sharedCorner = HexGridLinks.Instance.GetSharedCorner(edgeA, edgeB);
            return GetGamePieceAtCorner(gameState, sharedCorner);
        }

        /// <summary>
        /// Buildings are checked first, so if a building and a unit were both recorded at the same
        /// corner, the building is returned and the unit is never seen.
        /// </summary>
        public static PositionedGamePiece GetGamePieceAtCorner(CyrevioGameState gameState, HexGridPosition position)
        {
            PositionedGamePiece roundPiece = GetBuildingAtPosition(gameState, position);
            if(roundPiece == null)
            {
                roundPiece = GetUnitAtPosition(gameState, position);
            }
            return roundPiece;
        }
        public static PositionedGamePiece GetTileAt(FacePosition position, CyrevioGameState gameState)
        {
            return GetDingsAt(position, GetGamePiecesOfTypeTile(gameState));
        }
        
        /// <summary>
        /// Collects every non-water tile; with needToCheckIslands set, tiles whose IsStartIsland is
        /// false are skipped as well. The result order follows the tile dictionary's enumeration
        /// order.
        /// </summary>
        public static List<PositionedGamePiece>  GetAllStartLandTiles(CyrevioGameState gameState,bool needToCheckIslands=false)
        {
             List<PositionedGamePiece> tiles = new List<PositionedGamePiece>();
            foreach (var tile in GetGamePiecesOfTypeTile(gameState).Values)
            {
                if (tile.Piece.AsTile.Type != TileTypes.Water)
                {
                    if (needToCheckIslands)
                    {
                        // The negation applies to IsStartIsland before the comparison with true,
                        // so this reads as "skip when IsStartIsland is false".
                        if (!tile.Piece.AsTile.IsStartIsland==true) continue;
                    }
                    tiles.Add(tile);
                }
            }
            return tiles;
        }
        public static PositionedGamePiece GetValueChipAt(CyrevioGameState gameState, FacePosition position)
        {
            return GetDingsAt(position, GetGamePiecesOfTypeValueChip(gameState));
        }

        public static ValueChipTypes GetValueChipTypeAt(CyrevioGameState gameState, FacePosition position)
        {
            var valueChip = GetValueChipAt(gameState, position);
            // A face without a value chip yields ValueChipTypes.None instead of null, so callers
            // can compare the result directly.
            return null == valueChip ? ValueChipTypes.None : valueChip.Piece.AsValueChip.Value;
        }

        
        /// <summary>
        /// Returns a fresh list built from the dictionary values, so callers and the FindAll
        /// filters below can reorder or trim the list without altering the board dictionary; the
        /// piece objects themselves are the same references.
        /// </summary>
        public static List<PositionedGamePiece> GetAllBuildings(CyrevioGameState gameState)
        {
            return new List<PositionedGamePiece>(gameState.Board.GamePiecesBuildings.Values);
        }
        public static List<PositionedGamePiece> GetAllBuildingsByPlayer(CyrevioGameState gameState, int playerId)
        {
            List<PositionedGamePiece> buildings = GetAllBuildings(gameState);
            return buildings.FindAll(building => building.Piece.OwnedByPlayer == playerId);
        }

        public static List<PositionedGamePiece> GetAllMetropolisesByPlayer(CyrevioGameState gameState, int playerId)
        {
            List<PositionedGamePiece> buildings = GetAllBuildings(gameState);
            return buildings.FindAll(building => building.Piece.OwnedByPlayer == playerId && building.Piece.Type == GamePieceType.Metropol);
        }
        
        public static List<PositionedGamePiece> GetAllCitiesByPlayer(CyrevioGameState gameState, int playerId)
        {
            List<PositionedGamePiece> buildings = GetAllBuildings(gameState);
            return buildings.FindAll(building => building.Piece.OwnedByPlayer == playerId && building.Piece.Type == GamePieceType.City);
        }

        /// <summary>
        /// General form of the metropolis and city filters above, for any building type; for
        /// example, passing GamePieceType.Settlement with playerId 2 keeps only player 2's
        /// settlements.
        /// </summary>
        public static List<PositionedGamePiece> GetAllBuildingOfTypeAndPlayer(CyrevioGameState gameState, int playerId, GamePieceType type)
        {
            List<PositionedGamePiece> buildings = GetAllBuildings(gameState);
            return buildings.FindAll(building => building.Piece.OwnedByPlayer == playerId && building.Piece.Type == type);
        }
        
        public static PositionedGamePiece GetBuildingAtPosition(CyrevioGameState gameState, HexGridPosition position)
        {
            return GetDingsAt(position, gameState.Board.GamePiecesBuildings);
        }

        /// <summary>
        /// Stops at the first match and builds no list, unlike the FindAll-based helpers.
        /// </summary>
        public static bool HasPlayerBuildingOfType(CyrevioGameState gameState, GamePieceType type, int playerId)
        {
            foreach (PositionedGamePiece building in gameState.Board.GamePiecesBuildings.Values)
            {
                if (building.Piece.OwnedByPlayer == playerId && building.Piece.Type == type)
                {
                    return true;
                }
            }
            return false;
        }


        public static List<PositionedGamePiece> GetAllPathes(CyrevioGameState gameState)
        {
            return new List<PositionedGamePiece>(gameState.Board.GamePiecesPath.Values);
        }

        /// <summary>
        /// Filters by piece type only, across all owners; Road and Ship are the two path types that
        /// GetGamePieceListByType routes here.
        /// </summary>
        public static List<PositionedGamePiece> GetAllPathesByType(CyrevioGameState gameState, GamePieceType type)
        {
            List<PositionedGamePiece> paths = GetAllPathes(gameState);
            return paths.FindAll(path => path.Piece.Type == type);
        }

        public static List<PositionedGamePiece> GetAllRoadsByPlayer(CyrevioGameState gameState, int playerId)
        {
            List<PositionedGamePiece> paths = GetAllPathes(gameState);
            return paths.FindAll(path => path.Piece.OwnedByPlayer == playerId && path.Piece.Type == GamePieceType.Road);
        }
        
        public static List<PositionedGamePiece> GetAllShipsByPlayer(CyrevioGameState gameState, int playerId)
        {
            List<PositionedGamePiece> paths = GetAllPathes(gameState);
            return paths.FindAll(path => path.Piece.OwnedByPlayer == playerId && path.Piece.Type == GamePieceType.Ship);
        }

        public static List<PositionedGamePiece> GetAllPathesByPlayer(CyrevioGameState gameState, int playerId)
        {
            List<PositionedGamePiece> paths = GetAllPathes(gameState);
            return paths.FindAll(path => path.Piece.OwnedByPlayer == playerId);
        }

        /// <summary>
        /// Scans a copied list and compares Position with Equals, instead of a key lookup, so it
        /// costs one pass over all paths and returns the first match in enumeration order.
        /// </summary>
        public static PositionedGamePiece GetPathAtPosition(CyrevioGameState gameState, HexGridPosition position)
        {
            List<PositionedGamePiece> paths = GetAllPathes(gameState);
            return paths.Find(path => path.Position.Equals(position));
        }
        
        /// <summary>
        /// Harbors are keyed by edge, so the grid position is converted with AsEdgePos; the
        /// dictionary is fetched and searched twice when a harbor exists.
        /// </summary>
        public static PositionedGamePiece GetHarborAtPosition(CyrevioGameState gameState, HexGridPosition position)
        {
            if (GetGamePiecesOfTypeHarbor(gameState).ContainsKey(position.AsEdgePos))
            {
                return GetGamePiecesOfTypeHarbor(gameState)[position.AsEdgePos];
            }
            return null;
        }
        /// <summary>
        /// Checks the edges around the corner in the order HexGridUtil returns them; the first edge
        /// holding a harbor wins, and any second harbor touching the same corner is not reported.
        /// </summary>
        public static PositionedGamePiece GetHarborAtPosition(CyrevioGameState gameState, CornerPosition position)
        {
            List<HexGridPosition> positions = HexGridUtil.GetEdgeNeighborsFromCorner(position);
            foreach (var pos in positions)
            {
                if (GetGamePiecesOfTypeHarbor(gameState).ContainsKey(pos.AsEdgePos))
                {
                    return GetGamePiecesOfTypeHarbor(gameState)[pos.AsEdgePos];
                }
            }
            return null;
        }

        /// <summary>
        /// For each harbor, both corners of its edge are checked for a building owned by the
        /// player. A harbor is added once per matching corner, so a harbor with the player's
        /// buildings on both its corners appears twice in the result.
        /// </summary>
        public static List<PositionedGamePiece> GetHarborListByPlayerId(CyrevioGameState gameState,int playerId)
        {
            var harbors = GetGamePiecesOfTypeHarbor(gameState);
            List<PositionedGamePiece> result = new List<PositionedGamePiece>();
            foreach (var harbor in harbors.Values)
            {
                var corners = HexGridUtil.GetCornersForEdge(harbor.Position.AsEdgePos);
                for (int i = 0; i < corners.Count; i++)
                {
                    var building = GetBuildingAtPosition(gameState, corners[i].ToHexGridPosition);
                    if (building != null && building.Piece.OwnedByPlayer == playerId)
                    {
                        result.Add(harbor);
                    }
                }
            }
            return result;
        }
        
        /// <summary>
        /// The robber, pirate, merchant and barbarian indicator are single pieces on the board, so
        /// these return one piece each instead of a dictionary.
        /// </summary>
        public static PositionedGamePiece GetRobberTile(CyrevioGameState gameState)
        {
            return gameState.Board.GamePiecesRobber;
        }

        public static PositionedGamePiece GetPiratTile(CyrevioGameState gameState)
        {
            return gameState.Board.GamePiecesPirat;
        }

        public static PositionedGamePiece GetMerchantTile(CyrevioGameState gameState)
        {
            return gameState.Board.GamePiecesMerchant;
        }
        
        public static PositionedGamePiece GetBarbarIndicatorTile(CyrevioGameState gameState)
        {
            return gameState.Board.GamePiecesBarbarIndicator;
        }
        
        public static PositionedGamePiece GetTreasureAtPosition(CyrevioGameState gameState, HexGridPosition position)
        {
            return GetDingsAt(position, GetGamePiecesOfTypeTreasure(gameState));
        }

        
        public static List<PositionedGamePiece> GetAllWalls(CyrevioGameState gs)
        {
            return new List<PositionedGamePiece>(gs.Board.GamePiecesWall.Values);
        }

        /// <summary>
        /// Same copy-then-filter pattern as the building helpers, over the wall dictionary.
        /// </summary>
        public static List<PositionedGamePiece> GetAllWallsByPlayer(CyrevioGameState gs, int playerId)
        {
            List<PositionedGamePiece> walls = GetAllWalls(gs);
            return walls.FindAll(wall => wall.Piece.OwnedByPlayer == playerId);
        }

        public static List<PositionedGamePiece> GetAllUnits(CyrevioGameState gameState)
        {
            return new List<PositionedGamePiece>(gameState.Board.GamePiecesUnits.Values);
        }

        public static List<PositionedGamePiece> GetAllUnitsByPlayer(CyrevioGameState gameState, int playerId)
        {
            List<PositionedGamePiece> units = GetAllUnits(gameState);
            return units.FindAll(unit => unit.Piece.OwnedByPlayer == playerId);
        }
        
        /// <summary>
        /// Like GetPathAtPosition, a linear scan with Equals over a copied list instead of a
        /// dictionary lookup.
        /// </summary>
        public static PositionedGamePiece GetUnitAtPosition(CyrevioGameState gameState, HexGridPosition position)
        {
            List<PositionedGamePiece> units = GetAllUnits(gameState);
            return units.Find(knight => knight.Position.Equals(position));
        }
        /// <summary>
        /// This overload accepts a null dictionary and returns null; the HexGridPosition overload
        /// below does not check for null and would throw on a null dictionary.
        /// </summary>
        public static PositionedGamePiece GetDingsAt(FacePosition position, Dictionary<FacePosition,PositionedGamePiece> dict)
        {
            return dict != null && dict.ContainsKey(position) ? dict[position] : null;
        }

        public static PositionedGamePiece GetDingsAt(HexGridPosition position, Dictionary<HexGridPosition,PositionedGamePiece> dict)
        {
            return dict.ContainsKey(position) ? dict[position] : null;
        }

        /// <summary>
        /// A metropolis counts as a city here, while a destroyed city does not.
        /// </summary>
        public static bool IsCity(GamePieceType snd)
        {
            return snd == GamePieceType.City || snd == GamePieceType.Metropol;
        }

        /// <summary>
        /// Returns the first tile around the corner that is land (neither water nor desert), is not
        /// marked as a start island (IsStartIsland not true) and has no value chip on its face.
        /// GetFaces order decides which tile is picked when several qualify; null means no tile
        /// around the corner qualifies.
        /// </summary>
        public static PositionedGamePiece GetEmptyTileFromCorner(HexGridPosition corner, CyrevioGameState gameState)
        {
            foreach (var face in corner.AsCornerPos.GetFaces())
            {
                var tile = GetTileAt(face, gameState);
                if (tile != null)
                {
                    if (tile.Piece.AsTile.IsStartIsland != true && tile.Piece.AsTile.Type != TileTypes.Water && tile.Piece.AsTile.Type != TileTypes.Desert)
                    {
                        var valueChip = GetValueChipAt(gameState, face);
                        if (valueChip == null)
                            return tile;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// GroupNumber is nullable; GetValueOrDefault(-1) treats a missing value and a stored -1
        /// alike as "no group". The first non-water tile around the corner with a group decides the
        /// result, and -1 is returned when none has one.
        /// </summary>
        public static int GetIslandGroupNumberOfCorner(HexGridPosition cornerPos, CyrevioGameState gameState)
        {
            foreach (var face in cornerPos.AsCornerPos.GetFaces())
            {
                var tile = GetTileAt(face, gameState);
                if (tile != null)
                {
                    if (tile.Piece.AsTile.Type != TileTypes.Water)
                    {
                        if (tile.Piece.AsTile.GroupNumber.GetValueOrDefault(-1) != -1)
                        {
                            return tile.Piece.AsTile.GroupNumber.Value;
                        }
                    }
                }
            }
            return -1;
        }


        /// <summary>
        /// Returns the first tile touching the corner whose HasFog is true, in GetFaces order, or
        /// null if no surrounding tile is fogged.
        /// </summary>
        public static PositionedGamePiece GetFogTileFromCorner(HexGridPosition cornerPos, CyrevioGameState gameState)
        {
            foreach (var face in cornerPos.AsCornerPos.GetFaces())
            {
                var tile = GetTileAt(face, gameState);
                if (tile != null)
                {
                    if (tile.Piece.AsTile.HasFog == true)
                        return tile;
                }
            }
            return null;
        }


        /// <summary>
        /// Reports whether the path on startPos is linked at both of its end corners. A corner
        /// counts as linked when it holds the player's building or unit, or otherwise when another
        /// edge meeting there holds a path of the player with the same type as the starting path.
        /// For example, a road with the player's settlement on one end and the player's road on the
        /// other returns true, while a ship beside a road of the player counts for nothing. A
        /// corner holding another player's piece still goes through the path check.
        /// </summary>
        public static bool IsEdgeFullConnected(CyrevioGameState gameState, int playerId, EdgePosition startPos)
        {
            // Becomes true once one corner has been counted as linked; a second linked corner then
            // returns true right away.
            bool isNotFirstCorner = false;
            List<HexGridPosition> cornerGridList = HexGridLinks.Instance.GetCornerNeighbors(startPos);
            // The type comparison below reads curPath.Piece, so a path must exist at startPos when
            // any neighboring path of the player is found.
            var curPath = BoardQuery.GetPathAtPosition(gameState, startPos.ToHexGridPosition);
            foreach (var cornerGrid in cornerGridList)
            {
                var buildingOrUnit = GetGamePieceAtCorner(gameState, cornerGrid);
                if (buildingOrUnit != null && buildingOrUnit.Piece.OwnedByPlayer == playerId)
                {
                    if (isNotFirstCorner == true)
                        return true;
                    isNotFirstCorner = true;
                }
                else
                {
                    List<HexGridPosition> edgesNeigbors = HexGridLinks.Instance.GetEdgeNeighbors(cornerGrid.AsCornerPos);
                    foreach (var edgeGrid in edgesNeigbors)
                    {
                        // The starting edge itself is among the corner's edge neighbors and would
                        // always match its own path, so it is skipped.
                        if (edgeGrid.AsEdgePos.Equals(startPos))
                        {
                        }
                        else
                        {
                            var searchedPath = BoardQuery.GetPathAtPosition(gameState, edgeGrid);
                            if (searchedPath != null && searchedPath.Piece.OwnedByPlayer == playerId &&
                                searchedPath.Piece.Type == curPath.Piece.Type)
                            {
                                if (isNotFirstCorner == true)
                                    return true;
                                isNotFirstCorner = true;
                                // Stops scanning this corner's edges so that one corner is counted
                                // once, even if several paths of the player meet there.
                                break;
                            }
                        }
                    }
                }
            }
            return false;
        }
    }
}
