/*
 * Cached view of one board corner: its current piece and what kind it is, its harbor, its fog
 * state, and links to its edges, neighbor corners and faces, which FastBoard.Init fills in.
 * UpdatePiece and UpdateFog re-read the game state and are called by FastBoard when pieces or
 * tiles change. The query helpers answer road and ownership questions from the cached edges alone.
 */
using System;
using System.Collections.Generic;
using Cyrevio.GameLogic.Queries;
using UnityEngine;

namespace Cyrevio.GameLogic.Model.Advanced
{
    public class FastCorner
    {
        public CornerPosition position;
        public HexGridPosition hexGridPosition;
        public PositionedGamePiece piece;
        public bool isBuilding;
        public bool isUnit;
        public bool isTreasure;
        public List<FastEdge> edges;
        /// <summary>
        /// One entry per player, each -1 at construction.
        /// </summary>
        public List<int> distances;
        public List<FastCorner> neighbors;
        public List<FastFace> faces;
        public FastCorner parent;
        /// <summary>
        /// Read from the board bridge at construction; -1 is the starting value.
        /// </summary>
        public int islandGroup = -1;

        public bool isFog;
        public bool isDiscovered;
        public bool isHarbor;
        public PositionedGamePiece harbor;

        //only call with real corner position
        public FastCorner(CyrevioGameState gameState, HexGridPosition hexGridPosition)
        {
            parent = null;
            distances = new List<int>();
            neighbors = new List<FastCorner>();
            faces = new List<FastFace>();
            // Requires gameState.Player to be set, since distances gets one entry for each player.
            for (int i = 0; i < gameState.Player.Count; ++i)
                distances.Add(-1);
            piece = null;
            edges = new List<FastEdge>();
            this.hexGridPosition = hexGridPosition;
            position = hexGridPosition.AsCornerPos;
            islandGroup = CyrevioBoardBridge.GetGroupIdFromCorner(gameState, position);
            // edges, neighbors and faces are still empty here; FastBoard fills them after
            // construction.
            UpdatePiece(gameState, hexGridPosition);
        }

        public void UpdatePiece(CyrevioGameState gameState, HexGridPosition hexGridPosition)
        {
            var building = BoardQuery.GetBuildingAtPosition(gameState, hexGridPosition);
            var unit = BoardQuery.GetUnitAtPosition(gameState, hexGridPosition);
            var treasure = BoardQuery.GetTreasureAtPosition(gameState, hexGridPosition);

            harbor = CyrevioBoardBridge.GetHarborAtPosition(gameState, hexGridPosition.AsCornerPos);

            // Everything is cleared first, so a piece that has left this corner is forgotten.
            piece = null;
            isBuilding = false;
            isUnit = false;
            isTreasure = false;
            isHarbor = false;


            // Checks run building, unit, treasure, so when several are present piece holds the
            // last one found: a building and a unit here give piece = unit with isBuilding and
            // isUnit both true. A harbor sets only its own field and flag, never piece.
            if (building != null)
            {
                piece = building;
                isBuilding = true;
            }

            if (unit != null)
            {
                piece = unit;
                isUnit = true;
            }

            if (treasure != null)
            {
                piece = treasure;
                isTreasure = true;
            }

            if (harbor != null)
            {
                isHarbor = true;
            }
        }

        //returns the number of roads owned by given player at this corner that are of given road type
        public int GetNumAssignedRoadsOfType(CyrevioGameState gameState, int playerId, GamePieceType roadType)
        {
            int totalRoadCount = 0;
            foreach (var e in edges)
            {
                // Counts only edges whose piece is player-owned, belongs to playerId and has the
                // given type.
                if (e.piece != null && e.piece.Piece.IsPlayerOwned && e.piece.Piece.OwnedByPlayer == playerId && e.piece.Piece.Type == roadType)
                    totalRoadCount++;
            }

            return totalRoadCount;
        }

        //returns the fast edge of this corner that leads to the corner "corner"
        public FastEdge GetEdge(FastCorner corner)
        {
            // Only edges that carry a piece are checked, so an empty edge to corner returns null
            // just as no edge would.
            foreach (var f in edges)
            {
                if (f.piece != null && f.GetOpposite(this) == corner)
                    return f;
            }

            return null;
        }

        //only used in AI feature selection, does not work with ships
        public bool IsRoadTypeAllowedForPlayer(GamePieceType roadType, int playerId)
        {
            //we dont count any smalltalk with roads of other players
            if (piece != null && piece.Piece.OwnedByPlayer == playerId && isBuilding)
                return true;

            // True at once if the player has a building here; otherwise true when any adjacent
            // edge holds a piece of that player and road type.
            foreach (var f in edges)
            {
                if (f.piece != null && f.piece.Piece.OwnedByPlayer == playerId && f.piece.Piece.Type == roadType)
                    return true;
            }
            return false;
        }
        
        //check fast corner for neighboring edge
        internal bool Includes(FastEdge edge)
        {
            // True when either end of edge is a neighbor of this corner, which holds for edges
            // touching this corner and also for edges starting at a neighbor.
            foreach (var c in edge.corners)
            {
                if (neighbors.Contains(c))
                    return true;
            }

            return false;
        }

        public void GenerateFaces(FacePosition[] facePosition, Dictionary<FacePosition, FastFace> faceMap)
        {
            // Face order follows facePosition with missing positions dropped, so the getters
            // shift: if the first of three positions is off-board, GetFaceA returns the second
            // face and GetFaceC returns null.
            faces.Clear();
            foreach (var c in facePosition)
            {
                if (faceMap.ContainsKey(c)) faces.Add(faceMap[c]);
            }
        }

        /// <summary>
        /// Returns the live list, not a copy.
        /// </summary>
        public List<FastFace> GetFaces()
        {
            return faces;
        }

        public FastFace GetFaceA()
        {
            if (faces.Count >= 1)
                return faces[0];
            else return null;
        }

        public FastFace GetFaceB()
        {
            if (faces.Count >= 2)
                return faces[1];
            else return null;
        }

        public FastFace GetFaceC()
        {
            if (faces.Count >= 3)
                return faces[2];
            else return null;
        }

        public void UpdateFog(CyrevioGameState gameState)
        {
            // isFog is worked out again on every call and becomes true if any face is a fog tile;
            // isDiscovered is only written while false, so once set it stays true.
            isFog = false;
            foreach (var f in GetFaces())
            {
                if (CyrevioBoardBridge.GetAllFogTiles(gameState).Contains(f.position))
                    isFog = true;

                if (!isDiscovered && gameState.Board.RevealedFogTiles != null)
                    isDiscovered = gameState.Board.RevealedFogTiles.Contains(f.hexGridPosition);
            }
        }
    }
}
