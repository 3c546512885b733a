/*
 * Works out where a player may build settlements, knights, roads and ships, and where a selected
 * ship may move. Each method takes seed pieces from BoardQuery, expands them to neighboring
 * corners or edges through HexGridLinks, and filters those by what the board holds. Settlement
 * corners come from start-land tiles, filtered for occupancy and for pieces on neighboring
 * corners. Outside the start phase, only corners touching the player's roads or paths are kept.
 * Edge searches all run through CreateValidEdgesNearEdges or CreateValidEdgesNearCorners into
 * GetFreeEdges, and the public methods merge results in a HashSet.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Operations;
using Cyrevio.GameLogic.Queries;
using Cyrevio.GameLogic.Utilities;

namespace Cyrevio.GameLogic.Operations
{
  public static class BuildOperations
  {
  	/// <summary>
  	/// Holds the four building piece types Settlement, City, DestroyedCity and Metropol, filled by
  	/// the static constructor before the class is first used.
  	/// </summary>
  	static List<GamePieceType> LIST_CITIES;
  	
    static BuildOperations()
    {
      LIST_CITIES = new List<GamePieceType>();
  	  LIST_CITIES.Add(GamePieceType.Settlement);
  	  LIST_CITIES.Add(GamePieceType.City);
  	  LIST_CITIES.Add(GamePieceType.DestroyedCity);
  	  LIST_CITIES.Add(GamePieceType.Metropol);
  	}

    /// <summary>
    /// Passes false to GetAllStartLandTiles, while the seafarer variant below passes true; both
    /// then share the same corner filtering.
    /// </summary>
    public static List<HexGridPosition> GetSettlementPositionsStartPhase(int playerId, CyrevioGameState gameState)
    {
      List<PositionedGamePiece> validTiles = BoardQuery.GetAllStartLandTiles(gameState, false);
      return CreateValidCornersForSettlement(gameState, playerId, validTiles);
    }

    public static List<HexGridPosition> GetSettlementPositionsStartPhaseSeafarer(int playerId, CyrevioGameState gameState)
    {
      List<PositionedGamePiece> validTiles = BoardQuery.GetAllStartLandTiles(gameState, true);
      return CreateValidCornersForSettlement(gameState, playerId, validTiles);
    }

    // #2265 checks if position to set a settlement is possible
    private static List<HexGridPosition> CreateValidCornersForSettlement(CyrevioGameState gameState, int playerId, 
                                                                         List<PositionedGamePiece> validTiles)
    {
      // The candidates are every corner of every tile handed in, turned into face positions first.
      List<HexGridPosition> resultPositions = HexGridUtil.GetCornersFromFaces(CommonOperations.GetPositionsFromGamePieces(validTiles));
      List<HexGridPosition> validPositions = new List<HexGridPosition>();

      foreach (HexGridPosition position in resultPositions)
      {
        // Check if corner is free
        if (BoardQuery.GetGamePieceAtCorner(gameState, position) != null)
        {
          continue;
        }

        // Check all neighboring corners that are not allowed
        List<HexGridPosition> neighbors = HexGridLinks.Instance.GetCornerNeighbors(position.AsCornerPos);
        bool isNeigborValid = false;
        foreach (HexGridPosition corner in neighbors)
        {
          // #2065 Do not allow to build settlements next to knights.
		  // Because of how the distance rule for settlements is implemented,
          // we need to modify the corners at which a settlement may
          // be built instead of just changing the edges a settlement is not allowed 
          PositionedGamePiece gamePieceInCorner = BoardQuery.GetGamePieceAtCorner(gameState, corner);
          // Knights of any strength and treasures on a neighboring corner do not block the
          // candidate; any other piece there does, which is what enforces the settlement distance
          // rule.
          if (gamePieceInCorner != null && 
              gamePieceInCorner.Piece.Type != GamePieceType.Knight_Weak &&
              gamePieceInCorner.Piece.Type != GamePieceType.Knight_Strong &&
              gamePieceInCorner.Piece.Type != GamePieceType.Knight_Mighty &&
              gamePieceInCorner.Piece.Type != GamePieceType.Treasure)
          {
            isNeigborValid = true;
            break;
          }
        }
        // isNeigborValid is set once a blocking neighbor was found, so the candidate corner is
        // dropped.
        if (isNeigborValid)
        {
          continue;
        }

        validPositions.Add(position);
      }

      return validPositions;
    }
    
    public static List<HexGridPosition> GetSettlementPositions(int playerId, CyrevioGameState gameState)
    {
      // Starts from the free, distance-checked start-phase corners and keeps only those at an end
      // of one of the player's roads; for example, if a road's end corners are X and Y and Y sits
      // beside a settlement, only X survives.
      List<HexGridPosition> positions = GetSettlementPositionsStartPhase(playerId, gameState);
     
      List<PositionedGamePiece> roads = BoardQuery.GetAllRoadsByPlayer(gameState, playerId);

      HashSet<HexGridPosition> validPositions = new HashSet<HexGridPosition>();

      foreach (PositionedGamePiece road in roads)
      {
        List<HexGridPosition> cornersNeighbors = HexGridLinks.Instance.GetCornerNeighbors(road.Position.AsEdgePos);

        foreach (HexGridPosition corner in cornersNeighbors)
        {
          // Find scans the whole candidate list for every road corner using Equals; the HashSet
          // collapses a corner shared by two connected roads into one entry.
          if (positions.Find(p => p.Equals(corner)) != null)
          {
            validPositions.Add(corner);
          }
        }
      }

      return new List<HexGridPosition>(validPositions);
    }

    public static List<HexGridPosition> GetSettlementPositionsFromShipRoads(int playerId, CyrevioGameState gameState)
    {
      // Same filtering as GetSettlementPositions, but seeded from GetAllPathesByPlayer instead of
      // GetAllRoadsByPlayer, still over the tiles chosen with the false flag.
      List<HexGridPosition> positions = GetSettlementPositionsStartPhase(playerId, gameState);
      
      List<PositionedGamePiece> roads = BoardQuery.GetAllPathesByPlayer(gameState, playerId);

      HashSet<HexGridPosition> validPositions = new HashSet<HexGridPosition>();

      foreach (PositionedGamePiece road in roads)
      {
        List<HexGridPosition> cornersNeighbors = HexGridLinks.Instance.GetCornerNeighbors(road.Position.AsEdgePos);

        foreach (HexGridPosition corner in cornersNeighbors)
        {
          if (positions.Find(p => p.Equals(corner)) != null)
          {
            validPositions.Add(corner);
          }
        }
      }
      
      return new List<HexGridPosition>(validPositions);
    }
    
    public static List<HexGridPosition> GetKnightPositions(int playerId, CyrevioGameState gameState)
    {
      // Knights only need an empty corner at an end of one of the player's paths; there is no
      // neighbor check, so a knight may stand beside another knight or a building.
      List<PositionedGamePiece> roads = BoardQuery.GetAllPathesByPlayer(gameState, playerId);
      HashSet<HexGridPosition> validPositions = new HashSet<HexGridPosition>();

      foreach (PositionedGamePiece road in roads)
      {
        // check all neighboring corners that are not allowed
        List<HexGridPosition> cornersNeighbors = HexGridLinks.Instance.GetCornerNeighbors(road.Position.AsEdgePos);

        // #1099 can place knight next to knight
		foreach (HexGridPosition corner in cornersNeighbors)
        {
		  PositionedGamePiece gamePieceInCorner = BoardQuery.GetGamePieceAtCorner(gameState, corner);
		  if (gamePieceInCorner == null && !validPositions.Contains(corner))
          {
            validPositions.Add(corner);
          }
		}
      }

      return new List<HexGridPosition>(validPositions);
    }
    
    public static List<HexGridPosition> GetRoadPositionsStartPhase(int playerId, CyrevioGameState gameState)
    {
      List<PositionedGamePiece> buildings = BoardQuery.GetAllBuildingsByPlayer(gameState, playerId);
      // Keeps only buildings whose StartPhaseTurnNumber matches the match's current one, so the
      // road must attach to the building placed in this start-phase turn, not an earlier one.
      buildings = buildings.FindAll(p => p.Piece.AsBuildAble.StartPhaseTurnNumber == gameState.Match.StartPhaseTurnNumber);

	  // checkPirat keeps its default of false, so start-phase roads ignore the pirate.
	  return CreateValidEdgesNearCorners(gameState, buildings, CheckForPossibleRoad);
    }

    public static List<HexGridPosition> GetRoadPositions(int playerId, CyrevioGameState gameState)
    {
      HashSet<HexGridPosition> validPositions = new HashSet<HexGridPosition>();

      // all edges next to road
      List<PositionedGamePiece> roads = BoardQuery.GetAllRoadsByPlayer(gameState, playerId);
      // Roads never get the pirate check; only the ship methods below pass true.
      List<HexGridPosition> validPositionsEdges = CreateValidEdgesNearEdges(gameState, roads, CheckForPossibleRoad);
      
      // all edges which are next to buildings
      List<PositionedGamePiece> buildings = BoardQuery.GetAllBuildingsByPlayer(gameState, playerId);
      List<HexGridPosition> validPositionsBuildings = CreateValidEdgesNearCorners(gameState, buildings, 
                                                                                  CheckForPossibleRoad);

      // combine and filter result
      validPositions.UnionWith(validPositionsEdges);
      // Edges reachable from both a road and a building, or from two seeds, appear once in the
      // result.
      validPositions.UnionWith(validPositionsBuildings);
      
      return new List<HexGridPosition>(validPositions);
    }
	
	
	
	public static List<HexGridPosition> GetShipPositionsStartPhase(int playerId, CyrevioGameState gameState)
    {
      List<PositionedGamePiece> buildings = BoardQuery.GetAllBuildingsByPlayer(gameState, playerId);
      // Mirrors the start-phase road search with the ship predicate, and with no pirate check,
      // unlike later ship placement.
      buildings = buildings.FindAll(p => p.Piece.AsBuildAble.StartPhaseTurnNumber == gameState.Match.StartPhaseTurnNumber);

	  return CreateValidEdgesNearCorners(gameState, buildings, CheckForPossibleShip);
    }

    public static List<HexGridPosition> GetShipPositions(int playerId, CyrevioGameState gameState)
    {
      HashSet<HexGridPosition> validPositions = new HashSet<HexGridPosition>();

      // all edges next to ship
      List<PositionedGamePiece> ships = BoardQuery.GetAllShipsByPlayer(gameState, playerId);
      // Passing true makes GetFreeEdges reject edges touching the tile the pirate is on.
      List<HexGridPosition> validPositionsEdges = CreateValidEdgesNearEdges(gameState, ships, CheckForPossibleShip, true);
      
      // all edges which are next to buildings
      List<PositionedGamePiece> buildings = BoardQuery.GetAllBuildingsByPlayer(gameState, playerId);
      List<HexGridPosition> validPositionsBuildings = CreateValidEdgesNearCorners(gameState, buildings, 
                                                                                  CheckForPossibleShip, true);
      // combine and filter result
      validPositions.UnionWith(validPositionsEdges);
      validPositions.UnionWith(validPositionsBuildings);
      
      return new List<HexGridPosition>(validPositions);
    }

    public static List<HexGridPosition> GetShipMovePositions(CyrevioGameState gameState, int playerId, PositionedGamePiece selectedShip)
    {
      HashSet<HexGridPosition> validPositions = new HashSet<HexGridPosition>();

      // all edges next to ship
      List<PositionedGamePiece> ships = BoardQuery.GetAllShipsByPlayer(gameState, playerId);

      // filter the current position of the ship
      ships.Remove(selectedShip);
      
      // With the selected ship removed from the seeds, edges next only to it are not offered; its
      // current edge is still occupied on the board, so GetFreeEdges never returns it as a target
      // either.
      List<HexGridPosition> validPositionsEdges = CreateValidEdgesNearEdges(gameState, ships, CheckForPossibleShip, true);
      
      // all edges which are next to buildings
      List<PositionedGamePiece> buildings = BoardQuery.GetAllBuildingsByPlayer(gameState, playerId);
      List<HexGridPosition> validPositionsBuildings = CreateValidEdgesNearCorners(gameState, buildings, 
                                                                                  CheckForPossibleShip, true);
      // combine and filter result
      validPositions.UnionWith(validPositionsEdges);
      validPositions.UnionWith(validPositionsBuildings);
      
      return new List<HexGridPosition>(validPositions);
    }

    
    /// <summary>
    /// Filters candidate edges in order: occupied by any path piece, missing tile on either side,
    /// rejected by checkForTile, touching the pirate tile, or blocked by another player's piece
    /// between parentPiece and the candidate. The predicate returns true to reject, not to accept.
    /// </summary>
    private static List<HexGridPosition> GetFreeEdges(CyrevioGameState gameState, List<HexGridPosition> candidates, 
                                                      PositionedGamePiece parentPiece,
                                                      Func<PositionedGamePiece, PositionedGamePiece, bool> checkForTile,
                                                      bool checkPirat)
    {
      List<HexGridPosition> validPositions = new List<HexGridPosition>();

      foreach (HexGridPosition position in candidates)
      {
        // Check if a ship or road is already placed
        PositionedGamePiece pieceAtCandidate = BoardQuery.GetPathAtPosition(gameState, position);
        // Any road or ship on the candidate edge rules it out, whoever owns it.
        if (pieceAtCandidate != null)
        {
          continue;
        }

        // Get tile candidates
        PositionedGamePiece tileA = BoardQuery.GetTileAt(position.AsEdgePos.FaceA, gameState);
        // A null tile means one side of the edge has no tile, such as at the board's border; those
        // edges are skipped before the predicate runs, so checkForTile never receives null.
        PositionedGamePiece tileB = BoardQuery.GetTileAt(position.AsEdgePos.FaceB, gameState);

        // Check if tile combination is valid
        if (tileA == null || tileB == null || checkForTile(tileA, tileB))
        {
          continue;
        }

        // Check if pirat is not placed on any of the tiles
        if (checkPirat)
        {
          // The pirate tile is looked up again for every candidate; a null result means no pirate
          // is placed and nothing is rejected for it.
          PositionedGamePiece pirat = BoardQuery.GetPiratTile(gameState);
          if (pirat != null && (tileA.Position.Equals(pirat.Position) ||
                                tileB.Position.Equals(pirat.Position)))
          {
            continue;
          }
        }

        // Check if edge between origin and target is blocked by opponent's ship or road
        PositionedGamePiece pieceBetween = BoardQuery.GetGamePieceBetweenEdges(parentPiece.Position.AsEdgePos, position.AsEdgePos, gameState);
        // Only a piece owned by a different player than parentPiece blocks the candidate; the
        // player's own piece there leaves it open.
        if (pieceBetween != null && pieceBetween.Piece.OwnedByPlayer != parentPiece.Piece.OwnedByPlayer)
        {
          continue;
        }

        // Prevents duplicates within this one call only; lists from different parents are
        // concatenated later without deduplication.
        if (validPositions.Contains(position) == false)
        {
          validPositions.Add(position);
        }
      }
      return validPositions;
    }

    /// <summary>
    /// Returns true to reject the edge: only water on both sides stops a road, so a coastal edge of
    /// water and land still takes one.
    /// </summary>
    private static bool CheckForPossibleRoad(PositionedGamePiece tileA, PositionedGamePiece tileB)
    {
      // no road between two ocean tiles
      return tileA.Piece.AsTile.Type == TileTypes.Water && tileB.Piece.AsTile.Type == TileTypes.Water;
    }

    /// <summary>
    /// Returns true to reject the edge: two non-water tiles stop a ship, so water-water and
    /// water-land edges both take one; for example a land-land edge is open to roads but closed to
    /// ships.
    /// </summary>
    private static bool CheckForPossibleShip(PositionedGamePiece tileA, PositionedGamePiece tileB)
    {
      // no ship between two non-ocean tiles
      return tileA.Piece.AsTile.Type != TileTypes.Water && tileB.Piece.AsTile.Type != TileTypes.Water;
    }

    /// <summary>
    /// Each seed piece is passed to GetFreeEdges as the parent of its own neighboring edges, so the
    /// ownership check runs against that seed; results from all seeds are appended and may repeat.
    /// </summary>
    private static List<HexGridPosition> CreateValidEdgesNearEdges(CyrevioGameState gameState,
                                                                   List<PositionedGamePiece> gamePieces,
                                                                   Func<PositionedGamePiece, PositionedGamePiece, bool> checkForTile,
                                                                   bool checkPirat = false)
    {
      List<HexGridPosition> validPositions = new List<HexGridPosition>();

      foreach (PositionedGamePiece ship in gamePieces)
      {
        // check all neighboring edges that are not allowed
        List<HexGridPosition> edgesNeighbors = HexGridLinks.Instance.GetEdgeNeighbors(ship.Position.AsEdgePos);

        // check for other rule restrictions
        validPositions.AddRange(GetFreeEdges(gameState, edgesNeighbors, ship, checkForTile, checkPirat));
      }

      return validPositions;
    }

    /// <summary>
    /// Same as CreateValidEdgesNearEdges but seeded from corner pieces, reading each building's
    /// position as a corner to find the edges that meet there.
    /// </summary>
    private static List<HexGridPosition> CreateValidEdgesNearCorners(CyrevioGameState gameState,
                                                                     List<PositionedGamePiece> gamePieces,
                                                                     Func<PositionedGamePiece, PositionedGamePiece, bool> checkForTile,
                                                                     bool checkPirat = false)
    {
      List<HexGridPosition> validPositions = new List<HexGridPosition>();

      foreach (PositionedGamePiece building in gamePieces)
      {
        // check all neighboring edges that are not allowed
        List<HexGridPosition> edgesNeighbors = HexGridLinks.Instance.GetEdgeNeighbors(building.Position.AsCornerPos);

        // check for other rule restrictions
        validPositions.AddRange(GetFreeEdges(gameState, edgesNeighbors, building, checkForTile, checkPirat));
      }

      return validPositions;
    }
  }
}
