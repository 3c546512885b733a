/*
 * Static facade that forwards board questions to BoardQuery and CyrevioBoardCache. It wraps corner
 * and edge positions in a HexGridPosition where the query takes one. The robber, pirate and
 * merchant lookups return the face under the piece, or null when the query finds none. The list
 * getters return whatever the underlying call builds, except GetAllTiles, which copies the tile
 * map's values into a new list.
 */
using System.Collections.Generic;
using Cyrevio.GameLogic.Queries;

namespace Cyrevio.GameLogic.Model.Advanced
{
    public class CyrevioBoardBridge
    {
        public static FacePosition GetRobberPosition(CyrevioGameState gs)
        {
            // A null tile means there is no robber on the board, and null is passed on to the
            // caller.
            PositionedGamePiece robberTile = BoardQuery.GetRobberTile(gs);
            return robberTile != null ? robberTile.Position.AsFacePos : null;
        }

        public static FacePosition GetPiratePosition(CyrevioGameState gs)
        {
            PositionedGamePiece piratTile = BoardQuery.GetPiratTile(gs);
            return piratTile != null ? piratTile.Position.AsFacePos : null; 
        }

        public static FacePosition GetMerchantPosition(CyrevioGameState gs)
        {
            PositionedGamePiece merchantTile = BoardQuery.GetMerchantTile(gs);
            return merchantTile != null ? merchantTile.Position.AsFacePos : null;
        }

        
        /// <summary>
        /// The corner and face sets come from CyrevioBoardCache rather than from a fresh BoardQuery
        /// call.
        /// </summary>
        public static HashSet<CornerPosition> GetAllCorners(CyrevioGameState gs)
        {
            return CyrevioBoardCache.GetAllCorners(gs);
        }

        public static HashSet<CornerPosition> GetAllLandCorners(CyrevioGameState gs)
        {
            return CyrevioBoardCache.GetAllLandCorners(gs);
        }

        public static HashSet<CornerPosition> GetAllFogCorners(CyrevioGameState gs)
        {
            return CyrevioBoardCache.GetAllFogCorners(gs);
        }

        public static HashSet<CornerPosition> GetAllTreasures(CyrevioGameState gs)
        {
            return CyrevioBoardCache.GetAllTreasures(gs);
        }

        public static HashSet<FacePosition> GetAllWaterTiles(CyrevioGameState gs)
        {
            return CyrevioBoardCache.GetAllWaterTiles(gs);
        }

        public static HashSet<FacePosition> GetAllLandTiles(CyrevioGameState gs)
        {
            return CyrevioBoardCache.GetAllLandTiles(gs);
        }

        public static HashSet<FacePosition> GetAllFogTiles(CyrevioGameState gs)
        {
            return CyrevioBoardCache.GetAllFogTiles(gs);
        }

        public static HashSet<FacePosition> GetAllStartIslandTiles(CyrevioGameState gs)
        {
            return CyrevioBoardCache.GetAllStartIslandTiles(gs);
        }

        public static List<PositionedGamePiece> GetAllTiles(CyrevioGameState gs)
        {
            // The list follows the enumeration order of the tile dictionary's values.
            return new List<PositionedGamePiece>(BoardQuery.GetGamePiecesOfTypeTile(gs).Values);
        }


        public static List<PositionedGamePiece> GetAllPlayerBuildings(CyrevioGameState gs, int playerId)
        {
            return BoardQuery.GetAllBuildingsByPlayer(gs, playerId);
        }

        public static List<PositionedGamePiece> GetAllBuildings(CyrevioGameState gs)
        {
            return BoardQuery.GetAllBuildings(gs);
        }

        public static PositionedGamePiece GetBuildingAtPosition(CyrevioGameState gs, CornerPosition p)
        {
            // The corner is wrapped in a new HexGridPosition because the query works on general
            // grid positions.
            return BoardQuery.GetBuildingAtPosition(gs, new HexGridPosition(p));
        }



        public static List<PositionedGamePiece> GetAllPlayerUnits(CyrevioGameState gs, int playerId)
        {
            return BoardQuery.GetAllUnitsByPlayer(gs, playerId);
        }

        public static List<PositionedGamePiece> GetAllUnits(CyrevioGameState gs)
        {
            return BoardQuery.GetAllUnits(gs);
        }

        public static PositionedGamePiece GetUnitAtPosition(CyrevioGameState gs, CornerPosition p)
        {
            // Converts with the ToHexGridPosition member instead of the HexGridPosition
            // constructor used by the other corner lookups.
            return BoardQuery.GetUnitAtPosition(gs, p.ToHexGridPosition);
        }


        public static List<PositionedGamePiece> GetAllPlayerRoads(CyrevioGameState gs, int playerId)
        {
            return BoardQuery.GetAllRoadsByPlayer(gs, playerId);
        }

        public static List<PositionedGamePiece> GetAllRoads(CyrevioGameState gs)
        {
            // Roads and ships both come from GetAllPathesByType; the type argument selects which.
            return BoardQuery.GetAllPathesByType(gs, GamePieceType.Road);
        }

        public static PositionedGamePiece GetRoadAtPosition(CyrevioGameState gs, EdgePosition p)
        {
            // This is the same call that GetShipAtPosition makes. No piece-type check is made
            // here, so the result is whatever GetPathAtPosition finds at the edge.
            return BoardQuery.GetPathAtPosition(gs, new HexGridPosition(p));
        }


        public static List<PositionedGamePiece> GetAllPlayerShips(CyrevioGameState gs , int playerId)
        {
            return BoardQuery.GetAllShipsByPlayer(gs, playerId);
        }

        public static List<PositionedGamePiece> GetAllShips(CyrevioGameState gs)
        {
            return BoardQuery.GetAllPathesByType(gs, GamePieceType.Ship);
        }

        public static PositionedGamePiece GetShipAtPosition(CyrevioGameState gs, EdgePosition p)
        {
            return BoardQuery.GetPathAtPosition(gs, new HexGridPosition(p));
        }

        public static List<PositionedGamePiece> GetAllPaths(CyrevioGameState gs)
        {
            // Every path piece together, roads and ships alike; AIBoardData uses this list to mark
            // edges as occupied.
            return BoardQuery.GetAllPathes(gs);
        }


        public static List<PositionedGamePiece> GetAllPlayerCities(CyrevioGameState gs, int playerId)
        {
            return BoardQuery.GetAllCitiesByPlayer(gs, playerId);
        }


        public static List<PositionedGamePiece> GetAllPlayerHarbors(CyrevioGameState gs, int playerId)
        {
            // Harbors come from the cache, unlike the other per-player lists here, which query the
            // board.
            return CyrevioBoardCache.GetAllHarborsByPlayer(gs, playerId);
        }

        public static PositionedGamePiece GetHarborAtPosition(CyrevioGameState gs, CornerPosition p)
        {
            return BoardQuery.GetHarborAtPosition(gs, p);
        }


        public static List<PositionedGamePiece> GetAllPlayerWalls(CyrevioGameState gs, int playerId)
        {
            return BoardQuery.GetAllWallsByPlayer(gs, playerId);
        }



        public static ValueChipTypes GetNumberChipFromTile(CyrevioGameState gs, FacePosition p)
        {
            // Returns the chip on the face as BoardQuery reports it; NumberChipRules.Probability
            // turns such a chip into a roll chance.
            return BoardQuery.GetValueChipTypeAt(gs, p);
        }

        public static int GetGroupIdFromCorner(CyrevioGameState gs, CornerPosition p)
        {
            // Asks BoardQuery for the corner's island group number on each call instead of reading
            // a cached FastCorner.
            return BoardQuery.GetIslandGroupNumberOfCorner(new HexGridPosition(p), gs);
        }
    }
}
