/*
 * Holds static, lazily rebuilt caches of board geometry and derived data for queries and the AI.
 * Tile positions are sorted into fog, water and land sets, with start-island tiles also listed
 * apart, and tile corners go into matching corner sets while FastBoard receives the pieces queued
 * as changed. UpdatePiece marks every cache dirty and queues the piece, and each getter rebuilds
 * only when its flag is set, so reads after a change pay the cost once. Init resets the caches and
 * builds the board data and FastBoard. Per-player dirty flags let callers poll whether roads,
 * settlements, cities or units changed since their last check.
 */
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Model.Advanced;
using Cyrevio.GameLogic.Queries;
using Cyrevio.GameLogic.Utilities;

using System.Collections.Generic;
using System.Diagnostics;



public class CyrevioBoardCache : UnityEngine.MonoBehaviour
{

    /// <summary>
    /// Holds the corners of every tile of any kind. A corner shared by, say, a land tile and a
    /// water tile appears in both typed sets as well.
    /// </summary>
    private static HashSet<CornerPosition> AllCorners = new HashSet<CornerPosition>();
    private static HashSet<CornerPosition> AllLandCorners = new HashSet<CornerPosition>();
    private static HashSet<CornerPosition> AllFogCorners = new HashSet<CornerPosition>();
    private static HashSet<CornerPosition> AllWaterCorners = new HashSet<CornerPosition>(); 
    /// <summary>
    /// Corner positions of treasure pieces, rebuilt together with the tile sets.
    /// </summary>
    private static HashSet<CornerPosition> AllTreasures = new HashSet<CornerPosition>();

    private static HashSet<FacePosition> AllWaterTiles = new HashSet<FacePosition>();
    private static HashSet<FacePosition> AllLandTiles = new HashSet<FacePosition>();
    private static HashSet<FacePosition> AllFogTiles = new HashSet<FacePosition>();
    private static HashSet<FacePosition> AllStartIslandTiles = new HashSet<FacePosition>();

    

    /// <summary>
    /// Harbor pieces per player index. It is null until first requested, and every UpdatePiece
    /// rebuilds it.
    /// </summary>
    private static Dictionary<int, List<PositionedGamePiece>> harborByPlayerList = null;

    /// <summary>
    /// Per-player change flags keyed by player index 0 to Player.Count-1. Every UpdatePiece sets
    /// them true, and the matching Handle method clears one when it reads it.
    /// </summary>
    private static Dictionary<int, bool> dirtyRoads = new Dictionary<int, bool>();
    private static Dictionary<int, bool> dirtyCities = new Dictionary<int, bool>();
    private static Dictionary<int, bool> dirtySettlements = new Dictionary<int, bool>();
    private static Dictionary<int, bool> dirtyUnits = new Dictionary<int, bool>();

    private static AIBoardData aiBoard = null;
    private static CornerGraph cornerGraph = null;

    /// <summary>
    /// Starts true, is cleared by UpdateBoardData and is set again by UpdatePiece.
    /// </summary>
    private static bool dirtyBoardCache = true;
    private static bool dirtyAiBoard = true;
    private static bool isDirtyCornerGraph = true;
    /// <summary>
    /// Pieces changed since the last rebuild. UpdateBoardData replays them into FastBoard and then
    /// empties the list.
    /// </summary>
    private static List<PositionedGamePiece> dirtyPieces = new List<PositionedGamePiece>();

    /// <summary>
    /// A null game state leaves every cache as it was.
    /// </summary>
    public static void Init(CyrevioGameState gameState)
    {
        if(gameState != null)
        {
            Reset();
            SetupFirst(gameState);
        }

    }
    private static void SetupFirst(CyrevioGameState gameState)
    {
        // Reset has just emptied the piece queue, so UpdateBoardData here rebuilds the tile and
        // treasure sets and replays no pieces before FastBoard.Init runs.
        FastBoard.isInitialized = false;

        UpdateBoardData(gameState);
        FastBoard.Init(gameState);
    }

    private static void UpdateBoardData(CyrevioGameState gameState)
    {
        // Each tile goes into exactly one of fog, water or land. Fog is checked first, so a fogged
        // water tile counts only as fog, and start-island tiles are counted as land as well.
        var tiles = BoardQuery.GetGamePiecesOfTypeTile(gameState);

        // The sets are cleared instead of replaced, so references already handed out by the
        // getters stay valid and show the new contents.
        AllCorners.Clear();
        AllLandCorners.Clear();
        AllFogCorners.Clear();
        AllWaterCorners.Clear(); 
        AllWaterTiles.Clear();
        AllLandTiles.Clear();
        AllFogTiles.Clear();
        AllStartIslandTiles.Clear();

        foreach (var tile in tiles.Values)
        {
            if (tile.Piece.AsTile.HasFog == true)
            {
                AllFogTiles.Add(tile.Position.AsFacePos);
                AddTileCorners(AllFogCorners, tile.Position);
            }
            else
            {
                if (tile.Piece.AsTile.Type == TileTypes.Water)
                {
                    AllWaterTiles.Add(tile.Position.AsFacePos);
                    AddTileCorners(AllWaterCorners, tile.Position);
                }
                else
                {
                    AllLandTiles.Add(tile.Position.AsFacePos);
                    if (tile.Piece.AsTile.IsStartIsland == true)
                    {
                        AllStartIslandTiles.Add(tile.Position.AsFacePos);
                    }
                    AddTileCorners(AllLandCorners, tile.Position);
                }
            }
        }

        UpdateTreasureList(gameState);

        // The flag is cleared before the queued pieces are replayed. Each piece is sent to the
        // FastBoard update that matches its position kind (corner, edge or face).
        dirtyBoardCache = false;

        foreach (var piece in dirtyPieces)
        {
            switch (piece.Position.PosType)
            {
                case HexGridPositionType.Corner:
                    FastBoard.UpdateCorner(gameState, piece);
                    break;
                case HexGridPositionType.Edge:
                    FastBoard.UpdateEdge(gameState, piece);
                    break;
                case HexGridPositionType.Face:
                    FastBoard.UpdateFace(gameState, piece);
                    break;
            }
        }
        dirtyPieces.Clear();
        // Corner data is refreshed after every queued piece has been applied, so it reflects all
        // of them.
        FastBoard.UpdateBoardCorners(gameState);
    }

    /// <summary>
    /// Leaves dirtyBoardCache and FastBoard untouched; Init follows Reset with a full rebuild. The
    /// AI board and corner graph are dropped so they are recreated on the next request.
    /// </summary>
    public static void Reset()
    {
        AllCorners.Clear();
        AllLandCorners.Clear();
        AllFogCorners.Clear();
        AllWaterCorners.Clear();
        AllTreasures.Clear();
        AllWaterTiles.Clear();
        AllLandTiles.Clear();
        AllFogTiles.Clear();
        AllStartIslandTiles.Clear();

        dirtyRoads.Clear();
        dirtyCities.Clear();
        dirtySettlements.Clear();
        dirtyUnits.Clear();

        aiBoard = null;
        cornerGraph = null;
        harborByPlayerList = null;

        dirtyAiBoard = true;
        isDirtyCornerGraph = true;

        dirtyPieces.Clear();
    }

    /// <summary>
    /// Every call marks all caches dirty for all players, whatever the piece's type or owner, and
    /// rebuilds the harbor lists right away instead of lazily. A piece already queued, judged by
    /// List.Contains equality, is not queued again.
    /// </summary>
    public static void UpdatePiece(CyrevioGameState gameState, PositionedGamePiece piece)
    {
        SetDirtyCities(gameState);
        SetDirtySettlements(gameState);
        SetDirtyUnits(gameState);
        SetDirtyRoads(gameState);

        UpdateHarborList(gameState);

        if (!dirtyPieces.Contains(piece))
        {
            dirtyPieces.Add(piece);
        }

        dirtyAiBoard = true;
        isDirtyCornerGraph = true;
        dirtyBoardCache = true;
    }
   
    /// <summary>
    /// Adds each corner of the tile to the given typed set and to AllCorners. Corners already added
    /// from a neighbouring tile are ignored by the HashSet.
    /// </summary>
    private static void AddTileCorners(HashSet<CornerPosition> cornerList, HexGridPosition tilePos)
    {

        List<HexGridPosition> cornerPositions = HexGridUtil.GetCornersFromFace(tilePos);
        foreach (HexGridPosition corner in cornerPositions)
        {
            cornerList.Add(corner.AsCornerPos);
            AllCorners.Add(corner.AsCornerPos);
        }
    }

    
    /// <summary>
    /// Reports whether settlements changed since this player's last check and clears the flag, so a
    /// second call returns false until the next UpdatePiece. A player id with no entry yields
    /// false.
    /// </summary>
    public static bool HandleSettlementDirtyFlags(int playerId)
    {
        bool isDirty;
        if (dirtySettlements.TryGetValue(playerId, out isDirty))
        {
            dirtySettlements[playerId] = false;
        }
        return isDirty;
    }

    /// <summary>
    /// Same read-and-clear behaviour as HandleSettlementDirtyFlags, for cities.
    /// </summary>
    public static bool HandleCityDirtyFlags(int playerId)
    {
        bool isDirty;
        if (dirtyCities.TryGetValue(playerId, out isDirty))
        {
            dirtyCities[playerId] = false;
        }
        return isDirty;
    }

    /// <summary>
    /// Same read-and-clear behaviour as HandleSettlementDirtyFlags, for roads.
    /// </summary>
    public static bool HandleRoadDirtyFlags(int playerId)
    {
        bool isDirty;
        if (dirtyRoads.TryGetValue(playerId, out isDirty))
        {
            dirtyRoads[playerId] = false;
        }
        return isDirty;
    }

    /// <summary>
    /// Same read-and-clear behaviour as HandleSettlementDirtyFlags, for units.
    /// </summary>
    public static bool HandleUnitDirtyFlags(int playerId)
    {
        bool isDirty;
        if (dirtyUnits.TryGetValue(playerId, out isDirty))
        {
            dirtyUnits[playerId] = false;
        }
        return isDirty;
    }

    /// <summary>
    /// Rebuilds the table with a true entry for each player index. Ids at or beyond Player.Count
    /// get no entry, so their Handle call returns false.
    /// </summary>
    private static void SetDirtyRoads(CyrevioGameState gameState)
    {
        dirtyRoads.Clear();
        for (int i = 0; i < gameState.Player.Count; i++)
        {
            dirtyRoads.Add(i, true);
        }
    }

    /// <summary>
    /// Same as SetDirtyRoads, for settlements.
    /// </summary>
    private static void SetDirtySettlements(CyrevioGameState gameState)
    {
        dirtySettlements.Clear();
        for (int i = 0; i < gameState.Player.Count; i++)
        {
            dirtySettlements.Add(i, true);
        }
    }

    private static void SetDirtyCities(CyrevioGameState gameState)
    {
        dirtyCities.Clear();
        for (int i = 0; i < gameState.Player.Count; i++)
        {
            dirtyCities.Add(i, true);
        }
    }

    private static void SetDirtyUnits(CyrevioGameState gameState)
    {
        dirtyUnits.Clear();
        for (int i = 0; i < gameState.Player.Count; i++)
        {
            dirtyUnits.Add(i, true);
        }
    }

    /// <summary>
    /// Every getter follows this pattern: it rebuilds once when dirty, then returns the live cached
    /// set itself. Callers see its contents change on the next rebuild, and any change they make
    /// alters the shared cache.
    /// </summary>
    public static HashSet<CornerPosition> GetAllCorners(CyrevioGameState gameState)
    {
        if (dirtyBoardCache)
            UpdateBoardData(gameState);

        return AllCorners;
    }

    public static HashSet<CornerPosition> GetAllLandCorners(CyrevioGameState gameState)
    {
        if (dirtyBoardCache)
            UpdateBoardData(gameState);

        return AllLandCorners;
    }

    /// <summary>
    /// The FastBoard getters check the same flag because UpdateBoardData is also the step that
    /// pushes queued piece changes into FastBoard.
    /// </summary>
    public static Dictionary<CornerPosition, FastCorner> GetAllFastCorners(CyrevioGameState gameState)
    {
        if (dirtyBoardCache)
            UpdateBoardData(gameState);

        return FastBoard.allCorners;
    }

    public static Dictionary<EdgePosition, FastEdge> GetAllFastEdges(CyrevioGameState gameState)
    {
        if (dirtyBoardCache)
            UpdateBoardData(gameState);

        return FastBoard.allEdges;
    }

    public static Dictionary<CornerPosition, FastCorner> GetAllFastFogCorners(CyrevioGameState gameState)
    {
        if (dirtyBoardCache)
            UpdateBoardData(gameState);

        return FastBoard.allFogCorners;
    }

    public static Dictionary<CornerPosition, FastCorner> GetAllFastLandCorners(CyrevioGameState gameState)
    {
        if (dirtyBoardCache)
            UpdateBoardData(gameState);

        return FastBoard.allLandCorners;
    }

    public static Dictionary<FacePosition, FastFace> GetAllFastTiles(CyrevioGameState gameState)
    {
        if (dirtyBoardCache)
            UpdateBoardData(gameState);

        return FastBoard.allFaces;
    }

    public static HashSet<CornerPosition> GetAllFogCorners(CyrevioGameState gameState)
    {
        if (dirtyBoardCache)
            UpdateBoardData(gameState);

        return AllFogCorners;
    }


    public static HashSet<CornerPosition> GetAllTreasures(CyrevioGameState gameState)
    { 

        if (dirtyBoardCache)
            UpdateBoardData(gameState);

        return AllTreasures;
    }

    public static HashSet<FacePosition> GetAllWaterTiles(CyrevioGameState gameState)
    {

        if (dirtyBoardCache)
            UpdateBoardData(gameState);

        return AllWaterTiles;
    }

    public static HashSet<FacePosition> GetAllLandTiles(CyrevioGameState gameState)
    {
        if (dirtyBoardCache)
            UpdateBoardData(gameState);

        return AllLandTiles;
    }

    public static HashSet<FacePosition> GetAllFogTiles(CyrevioGameState gameState)
    {
        if (dirtyBoardCache)
            UpdateBoardData(gameState);

        return AllFogTiles;
    }

    public static HashSet<FacePosition> GetAllStartIslandTiles(CyrevioGameState gameState)
    {
        if (dirtyBoardCache)
            UpdateBoardData(gameState);

        return AllStartIslandTiles;
    }

    /// <summary>
    /// Rebuilt from the full game state when it is missing or after any UpdatePiece.
    /// </summary>
    public static AIBoardData GetAIBoard(CyrevioGameState gameState)
    {
        if(aiBoard == null || dirtyAiBoard == true)
        {            
            var watch = new Stopwatch ();
            watch.Start ();

            aiBoard = AIBoardData.Create(gameState);
            watch.Stop ();

            dirtyAiBoard = false;
        }
        return aiBoard;
    }

    /// <summary>
    /// The flag is cleared before building. The graph is built from the AI board, which GetAIBoard
    /// refreshes first if it is stale. There is no null check here, so the dirty flag alone
    /// triggers the rebuild.
    /// </summary>
    public static CornerGraph GetCornerGraph(CyrevioGameState gameState)
    {
        if(isDirtyCornerGraph == true)
        {
            isDirtyCornerGraph = false;

            var watch = new Stopwatch();
            watch.Start();
            cornerGraph = CornerGraph.CreateFromBoard(gameState, GetAIBoard(gameState));
            watch.Stop();
        }
        return cornerGraph;
    }

    /// <summary>
    /// Built on the first request. The dictionary indexer throws KeyNotFoundException for a player
    /// id outside the indexes present when the lists were last built.
    /// </summary>
    public static List<PositionedGamePiece> GetAllHarborsByPlayer(CyrevioGameState gs, int playerId)
    {
        if(harborByPlayerList == null)
        {
            UpdateHarborList(gs);
        }
        return harborByPlayerList[playerId];
    }

    /// <summary>
    /// A new dictionary replaces the old one, with one BoardQuery harbor list for each player
    /// index.
    /// </summary>
    private static void UpdateHarborList(CyrevioGameState gameState)
    {
        harborByPlayerList = new Dictionary<int, List<PositionedGamePiece>>();
        for (int i = 0, length = gameState.Player.Count; i < length; i++)
        {
            var asd = BoardQuery.GetHarborListByPlayerId(gameState, i);
            harborByPlayerList.Add(i, asd);
        }
    }

    /// <summary>
    /// Called from UpdateBoardData, so treasure corners follow the same dirty flag as the tile
    /// sets.
    /// </summary>
    private static void UpdateTreasureList(CyrevioGameState gameState)
    {
        AllTreasures.Clear();
        var allTreasures = BoardQuery.GetGamePiecesOfTypeTreasure(gameState);
        foreach (var treasure in allTreasures.Values)
        {
            AllTreasures.Add(treasure.Position.AsCornerPos);
        }
    }
}
