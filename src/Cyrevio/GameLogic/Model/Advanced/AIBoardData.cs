/*
 * Builds an AI-facing snapshot of one game state: which faces yield which resource, which edges
 * are still free (split into land and water), which land corners are still open for settling,
 * which of those touch water, and each player's starting corners, ports, settled island groups and
 * remaining piece counts. Create is the only entry point. Its steps depend on one another, so they
 * must run in the order Create calls them. The static start-corner and corner-test helpers can
 * also be called on their own.
 */
using System;
using System.Collections.Generic;
using Cyrevio.GameLogic.Controllers.AI;
using Cyrevio.GameLogic.Operations;
using Cyrevio.GameLogic.Rules;
using Cyrevio.GameLogic.Utilities;

namespace Cyrevio.GameLogic.Model.Advanced
{
    /// <summary>
    /// Plain holder pairing a face with its value chip and resource.
    /// </summary>
    public class ResourceTile
    {
        public FacePosition position;
        public ValueChipTypes valueChip;
        public ResourceIndex resource;
    }

    /// <summary>
    /// Per-player view filled by AIBoardData.Create; the constructor only creates empty sets, so a
    /// fresh instance has no starts, ports or groups.
    /// </summary>
    public class AIPlayerData
    {
        public int playerId;
        /// <summary>
        /// Island group ids of the corners holding this player's buildings, filled by CreateGroups.
        /// </summary>
        public HashSet<int> settledGroups;
        
        public HashSet<FastCorner> roadStarts;
        public HashSet<FastCorner> shipStarts;
        /// <summary>
        /// Union of roadStarts and shipStarts; shipStarts stays empty unless
        /// IsSeafarerOrCakSfExpansion is true for the rule id.
        /// </summary>
        public HashSet<FastCorner> allStarts;
        /// <summary>
        /// Corners of this player's buildings that touch at least one water face.
        /// </summary>
        public HashSet<FastCorner> ports;
        /// <summary>
        /// The three remaining counts are the number of pieces of that type in the player's
        /// inventory at the time Create ran.
        /// </summary>
        public int remainingRoads;
        public int remainingShips;
        public int remainingSettlements;

        public AIPlayerData(int playerId)
        {
            this.playerId = playerId;
            roadStarts = new HashSet<FastCorner>();
            shipStarts = new HashSet<FastCorner>();
            allStarts = new HashSet<FastCorner>();
            settledGroups = new HashSet<int>();
            ports = new HashSet<FastCorner>();
        }
    }

    public class AIBoardData
    {
        /// <summary>
        /// Face to resource index for every producing tile; gold tiles map to ResourceIndex.Gold.
        /// </summary>
        public Dictionary<FacePosition, ResourceIndex> resourceTiles = new Dictionary<FacePosition, ResourceIndex>();
        /// <summary>
        /// Unoccupied edges bordering a land tile, plus edges bordering a water tile when
        /// IsSeafarerOrCakSfExpansion is true; freeWaterWays and freeLandWays are subsets of this
        /// set.
        /// </summary>
        public HashSet<FastEdge> freeWays = new HashSet<FastEdge>();
        public HashSet<FastEdge> freeWaterWays = new HashSet<FastEdge>();
        public HashSet<FastEdge> freeLandWays = new HashSet<FastEdge>();
        /// <summary>
        /// Land corners that are not in fog, not built on and not next to a building.
        /// </summary>
        public HashSet<FastCorner> pointsOfSettlement = new HashSet<FastCorner>();
        public HashSet<FastCorner> virtualShippingPoints = new HashSet<FastCorner>();
        public Dictionary<int, AIPlayerData> players = new Dictionary<int, AIPlayerData>();

        public static AIBoardData Create(CyrevioGameState gameState)
        {
            bool isSeafarer = CyrevioGameUtils.IsSeafarerOrCakSfExpansion(gameState.StaticState.RuleId);
            AIBoardData boardData = new AIBoardData();
            // Player ids are the 0-based indexes of gameState.Player; a piece owned by any other
            // id makes the later players[...] lookups throw KeyNotFoundException.
            for (int i = 0; i < gameState.Player.Count; ++i)
            {
                if (!boardData.players.ContainsKey(i))
                {
                    boardData.players[i] = new AIPlayerData(i);
                }
            }
            boardData.resourceTiles = boardData.CreateResources(gameState);
            // Must run before CreatePortsAndShippingPoints, which filters shipping points against
            // pointsOfSettlement.
            boardData.pointsOfSettlement = boardData.PointsOfSettlement(gameState);
            boardData.CreateWays(gameState);
            boardData.CreatePortsAndShippingPoints(gameState);
            boardData.CreateGroups(gameState);
            
            foreach (var playerData in boardData.players)
            {
                playerData.Value.roadStarts = CreateRoadStartingCorners(gameState, playerData.Key);
                playerData.Value.allStarts.UnionWith(playerData.Value.roadStarts);

                if (isSeafarer)
                {
                    // Ship starts are built from the ports that CreatePortsAndShippingPoints
                    // stored on the player, so that step must already have run.
                    playerData.Value.shipStarts = CreateShipStartingCorners(playerData.Value, gameState, playerData.Key);
                    playerData.Value.allStarts.UnionWith(playerData.Value.shipStarts);
                }

                playerData.Value.remainingSettlements = InventoryOperations.GetGamePiecesOfType(GamePieceType.Settlement, playerData.Key, gameState).Count;
                playerData.Value.remainingRoads = InventoryOperations.GetGamePiecesOfType(GamePieceType.Road, playerData.Key, gameState).Count;
                playerData.Value.remainingShips = InventoryOperations.GetGamePiecesOfType(GamePieceType.Ship, playerData.Key, gameState).Count;
            }

            return boardData;
        }

        /// <summary>
        /// Adds the island group of each building's corner to its owner's settledGroups; the
        /// HashSet keeps a group once even when several buildings stand on the same island.
        /// </summary>
        void CreateGroups(CyrevioGameState gameState)
        {
            List<PositionedGamePiece> buildings = CyrevioBoardBridge.GetAllBuildings(gameState);
            foreach (PositionedGamePiece building in buildings)
            {
                int groupId = CyrevioBoardCache.GetAllFastCorners(gameState)[building.Position.AsCornerPos].islandGroup;
                players[building.Piece.OwnedByPlayer].settledGroups.Add(groupId);
            }
        }

        /// <summary>
        /// Starts from every non-fog land corner, then removes each building's corner and every
        /// corner in its neighbors list, which keeps open spots away from existing buildings.
        /// Example: a settlement whose corner has three neighbours removes four corners.
        /// </summary>
        HashSet<FastCorner> PointsOfSettlement(CyrevioGameState gameState)
        {
            HashSet<FastCorner> spWithoutFog = new HashSet<FastCorner>(CyrevioBoardCache.GetAllFastLandCorners(gameState).Values);

            spWithoutFog.RemoveWhere(c => c.isFog);

            foreach (var playerData in players)
            {
                List<PositionedGamePiece> playerBuildings = CyrevioBoardBridge.GetAllPlayerBuildings(gameState, playerData.Key);

                foreach (PositionedGamePiece building in playerBuildings)
                {
                    FastCorner fastCorner = CyrevioBoardCache.GetAllFastCorners(gameState)[building.Position.AsCornerPos];
                    spWithoutFog.Remove(fastCorner);

                    foreach (FastCorner c in fastCorner.neighbors)
                    {
                        spWithoutFog.Remove(c);
                    }
                }
            }
            return spWithoutFog;
        }

        /// <summary>
        /// Pieces without a face position or not of type Tile are skipped. A tile type with a base
        /// resource gets the converted index, gold gets ResourceIndex.Gold, and any other type gets
        /// no entry. Dictionary.Add throws if two tiles share a face.
        /// </summary>
        Dictionary<FacePosition, ResourceIndex> CreateResources(CyrevioGameState cyrevioGameState)
        {
            Dictionary<FacePosition, ResourceIndex> resourceTiles = new Dictionary<FacePosition, ResourceIndex>();
            List<PositionedGamePiece> tiles = CyrevioBoardBridge.GetAllTiles(cyrevioGameState);

            foreach (PositionedGamePiece tile in tiles)
            {
                FacePosition tilePosition = tile.Position.AsFacePos;
                if (tilePosition == null)
                {
                    continue;
                }
                
                if (tile.Piece.Type != GamePieceType.Tile)
                {
                    continue;
                }
                
                BaseResourceType? resourceType = BaseDistributeResourcesRule.ResourceTypeForTile(tile.Piece.AsTile.Type);
                if (resourceType != null)
                {
                    resourceTiles.Add(tilePosition, ResourceEngine.BaseResourceTypeToResourceIndex(resourceType.Value));
                }
                else if (tile.Piece.AsTile.Type == TileTypes.Gold)
                {
                    resourceTiles.Add(tilePosition, ResourceIndex.Gold);
                }
            }
            return resourceTiles;
        }

        /// <summary>
        /// Collects candidate edges from tile borders, drops occupied ones and those not bordering
        /// a known tile, then sorts the rest into land and water sets.
        /// </summary>
        void CreateWays(CyrevioGameState cyrevioGameState)
        {
            freeWays = new HashSet<FastEdge>();
            HashSet<FacePosition> landTiles = CyrevioBoardBridge.GetAllLandTiles(cyrevioGameState);
            HashSet<FacePosition> waterTiles = CyrevioBoardBridge.GetAllWaterTiles(cyrevioGameState);

            foreach (FacePosition landTile in landTiles)
            {
                foreach (EdgePosition edge in landTile.GetEdges())
                {
                    // An edge shared by two land tiles is met twice; the HashSet keeps one copy.
                    freeWays.Add(CyrevioBoardCache.GetAllFastEdges(cyrevioGameState)[edge]);
                }
            }

            bool isSeafarer = CyrevioGameUtils.IsSeafarerOrCakSfExpansion(cyrevioGameState.StaticState.RuleId);
            if (isSeafarer)
            {
                foreach (FacePosition waterTile in waterTiles)
                {
                    foreach (EdgePosition edge in waterTile.GetEdges())
                    {
                        freeWays.Add(CyrevioBoardCache.GetAllFastEdges(cyrevioGameState)[edge]);
                    }
                }
            }
            
            List<PositionedGamePiece> paths = CyrevioBoardBridge.GetAllPaths(cyrevioGameState);
            // Any path piece, road or ship, occupies its edge; each edge is checked against the
            // full path list.
            freeWays.RemoveWhere(edgePos => paths.Exists(p => p.Position.AsEdgePos == edgePos.position));

            // When IsSeafarerOrCakSfExpansion is true, an edge is dropped if face A is neither
            // land nor water and face B is missing or also neither. Otherwise it is dropped only
            // when face B exists and neither face is land.
            freeWays.RemoveWhere(edgePos =>
            {
                if (isSeafarer)
                {
                    if (!landTiles.Contains(edgePos.GetFaceA().position) && !waterTiles.Contains(edgePos.GetFaceA().position))
                    {
                        if (edgePos.GetFaceB() == null || !landTiles.Contains(edgePos.GetFaceB().position) && !waterTiles.Contains(edgePos.GetFaceB().position))
                        {
                            return true;
                        }
                    }
                }
                else if (!landTiles.Contains(edgePos.GetFaceA().position) && edgePos.GetFaceB() != null &&  !landTiles.Contains(edgePos.GetFaceB().position))
                {
                     return true;
                }

                return false;
            });

            freeWaterWays = new HashSet<FastEdge>();
            freeLandWays = new HashSet<FastEdge>();

            // An edge between a land tile and a water tile goes into both sets; freeWaterWays
            // stays empty unless IsSeafarerOrCakSfExpansion is true.
            foreach (FastEdge freeWay in freeWays)
            {
                if (isSeafarer)
                {
                    if (waterTiles.Contains(freeWay.GetFaceA().position) || (freeWay.GetFaceB() != null && waterTiles.Contains(freeWay.GetFaceB().position)))
                    {
                        freeWaterWays.Add(freeWay);
                    }
                }
                if (landTiles.Contains(freeWay.GetFaceA().position) || (freeWay.GetFaceB() != null && landTiles.Contains(freeWay.GetFaceB().position)))
                {
                    freeLandWays.Add(freeWay);
                }
            }
        }
        /// <summary>
        /// Fills virtualShippingPoints with open settlement corners that have at least one water
        /// face, and each player's ports with their building corners that have at least one water
        /// face. Faces B and C can be null and are checked before use. There is no rule check here,
        /// so ports are filled under every rule set.
        /// </summary>
        void CreatePortsAndShippingPoints(CyrevioGameState cyrevioGameState)
        {
            virtualShippingPoints = new HashSet<FastCorner>();

            var fastCornersOfLand = CyrevioBoardCache.GetAllFastLandCorners(cyrevioGameState).Values;
            var waterTilePositions = CyrevioBoardBridge.GetAllWaterTiles(cyrevioGameState);

            foreach (FastCorner fc in fastCornersOfLand)
            {
                if (pointsOfSettlement.Contains(fc))
                {
                    if (waterTilePositions.Contains(fc.GetFaceA().position)
                        || (fc.GetFaceB() != null && waterTilePositions.Contains(fc.GetFaceB().position))
                        || (fc.GetFaceC() != null && waterTilePositions.Contains(fc.GetFaceC().position)))
                    {
                        virtualShippingPoints.Add(fc);
                    }
                }
            }

            foreach (var playerData in players)
            {
                List<PositionedGamePiece> buildings = CyrevioBoardBridge.GetAllPlayerBuildings(cyrevioGameState, playerData.Key);
                foreach (PositionedGamePiece building in buildings)
                {
                    FastCorner fc = CyrevioBoardCache.GetAllFastCorners(cyrevioGameState)[building.Position.AsCornerPos];

                    if (waterTilePositions.Contains(fc.GetFaceA().position)
                        || (fc.GetFaceB() != null && waterTilePositions.Contains(fc.GetFaceB().position))
                        || (fc.GetFaceC() != null && waterTilePositions.Contains(fc.GetFaceC().position)))
                    {
                        playerData.Value.ports.Add(fc);
                    }
                }
            }
        }

        /// <summary>
        /// Road network ends for one player: every building corner plus both end corners of every
        /// road. The set drops repeats where roads meet or touch a building.
        /// </summary>
        public static HashSet<FastCorner> CreateRoadStartingCorners(CyrevioGameState gameState, int playerId)
        {
            HashSet<FastCorner> ret = new HashSet<FastCorner>();
            List<PositionedGamePiece> playerBuildings = CyrevioBoardBridge.GetAllPlayerBuildings(gameState, playerId);
            List<PositionedGamePiece> playerRoads = CyrevioBoardBridge.GetAllPlayerRoads(gameState, playerId);

            foreach (PositionedGamePiece building in playerBuildings)
            {
                ret.Add(CyrevioBoardCache.GetAllFastCorners(gameState)[building.Position.AsCornerPos]);
            }
            foreach (PositionedGamePiece road in playerRoads)
            {
                List<CornerPosition> edgeCorners = HexGridUtil.GetCornersForEdge(road.Position.AsEdgePos);
                ret.Add(CyrevioBoardCache.GetAllFastCorners(gameState)[edgeCorners[0]]);
                ret.Add(CyrevioBoardCache.GetAllFastCorners(gameState)[edgeCorners[1]]);
            }
            return ret;
        }
        /// <summary>
        /// Ship network ends: the player's ports, read from playerPieces, plus both end corners of
        /// every ship. An empty ports set gives starts from ships only.
        /// </summary>
        public static HashSet<FastCorner> CreateShipStartingCorners(AIPlayerData playerPieces, CyrevioGameState gameState, int playerId)
        {
            HashSet<FastCorner> ret = new HashSet<FastCorner>();
            List<PositionedGamePiece> playerShips = CyrevioBoardBridge.GetAllPlayerShips(gameState, playerId);

            foreach (FastCorner fc in playerPieces.ports)
            {
                ret.Add(fc);
            }
            foreach (PositionedGamePiece ship in playerShips)
            {
                List<CornerPosition> edgeCorners = HexGridUtil.GetCornersForEdge(ship.Position.AsEdgePos);
                ret.Add(CyrevioBoardCache.GetAllFastCorners(gameState)[edgeCorners[0]]);
                ret.Add(CyrevioBoardCache.GetAllFastCorners(gameState)[edgeCorners[1]]);
            }
            return ret;
        }

        /// <summary>
        /// cornerType names the kind of position, not of the corner. A corner position must equal
        /// the corner, and an edge position must be one of the corner's edges. A null position or
        /// any other type gives false.
        /// </summary>
        public static bool PositionIncludesCorner(FastCorner corner, HexGridPositionType cornerType, HexGridPosition position)
        {
            if (position == null)
            {
                return false;
            }
            if(cornerType == HexGridPositionType.Corner)
            {
                return corner.position.Equals(position.AsCornerPos);
            }
            if (cornerType == HexGridPositionType.Edge)
            {
                EdgePosition edgePos = position.AsEdgePos;
                foreach (FastEdge way in corner.edges)
                {
                    if(way.position.Equals(edgePos))
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }
}
