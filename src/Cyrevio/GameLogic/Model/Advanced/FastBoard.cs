/*
 * Holds one static set of corner, edge and face objects for the whole board, keyed by position and
 * linked to each other, so logic can walk the board without querying the game state each time.
 * Init builds faces first, then corners with their shared edges, then each edge's corners, corner
 * neighbors with land and fog subsets, and finally face links. After Init, the Update, Add and
 * Remove methods refresh cached pieces, fog and chips at the positions a piece touched. Everything
 * is static, so a second Init replaces all dictionaries, and objects kept from before are no
 * longer part of the board.
 */
using System;
using System.Collections.Generic;
using Cyrevio.GameLogic.Queries;
using Cyrevio.GameLogic.Utilities;

namespace Cyrevio.GameLogic.Model.Advanced
{
    public class FastBoard
    {
        public static Dictionary<CornerPosition, FastCorner> allCorners;
        public static Dictionary<EdgePosition, FastEdge> allEdges;
        public static Dictionary<CornerPosition, FastCorner> allLandCorners;
        public static Dictionary<CornerPosition, FastCorner> allFogCorners;
        public static Dictionary<FacePosition, FastFace> allFaces;
        /// <summary>
        /// Set only at the end of Init; only UpdateBoardCorners checks it, and the other methods
        /// read the dictionaries directly, so they need Init to have run first.
        /// </summary>
        public static bool isInitialized = false;

        //updates all relevant corners for a corner piece
        public static void UpdateCorner(CyrevioGameState gameState, PositionedGamePiece piece)
        {
            HexGridPosition positionNew = piece.Position;
            HexGridPosition positionOld = piece.LastPosition;

            // Both the corner the piece left and the one it now stands on are re-read from the
            // game state, together with their fog.
            if (positionOld != null && positionOld.AsCornerPos != null && allCorners.ContainsKey(positionOld.AsCornerPos))
            {
                allCorners[positionOld.AsCornerPos].UpdatePiece(gameState, positionOld);
                allCorners[positionOld.AsCornerPos].UpdateFog(gameState);
            }
            
            if (positionNew != null && allCorners.ContainsKey(positionNew.AsCornerPos))
            {
                allCorners[positionNew.AsCornerPos].UpdatePiece(gameState, positionNew);
                allCorners[positionNew.AsCornerPos].UpdateFog(gameState);
            }
        }

        //updates all relevant edges for a edge piece
        public static void UpdateEdge(CyrevioGameState gameState, PositionedGamePiece piece)
        {
            HexGridPosition positionNew = piece.Position;
            HexGridPosition positionOld = piece.LastPosition;

            // Edges only re-read their piece; edges keep no fog.
            if (positionOld != null && allEdges.ContainsKey(positionOld.AsEdgePos))
            {
                allEdges[positionOld.AsEdgePos].UpdatePiece(gameState, positionOld);
            }

            if (positionNew != null && allEdges.ContainsKey(positionNew.AsEdgePos))
            {
                allEdges[positionNew.AsEdgePos].UpdatePiece(gameState, positionNew);
            }
        }

        //updates all relevant faces for a face piece
        public static void UpdateFace(CyrevioGameState gameState, PositionedGamePiece piece)
        {
            HexGridPosition positionNew = piece.Position;

            // Corner fog comes from the faces around it, so every corner of the changed face is
            // refreshed as well.
            if (positionNew != null && allFaces.ContainsKey(positionNew.AsFacePos))
            {
                allFaces[positionNew.AsFacePos].UpdateChip(gameState);
                allFaces[positionNew.AsFacePos].UpdateFog(gameState);
                foreach (FastCorner c in allFaces[positionNew.AsFacePos].corners)
                {
                    c.UpdatePiece(gameState, c.hexGridPosition);
                    c.UpdateFog(gameState);
                }
            }
        }

        //returns all corners that currently belong to a given player. Only valid for init/end of human Turn, bug
        //if pieces are packed together on edge and can collect resources, but there is no road, then this will be wrong
        public static List<FastCorner> GetPlayerCorners(int playerId)
        {
            List<FastCorner> list = new List<FastCorner>();
            // First pass takes both corners of each edge holding the player's piece, second pass
            // adds corners holding the player's piece; list.Contains keeps each corner once at the
            // cost of a linear scan per add.
            foreach (var pair in allEdges)
            {
                if (pair.Value.piece != null && pair.Value.piece.Piece.OwnedByPlayer == playerId)
                    foreach (var c in pair.Value.corners)
                        if (!list.Contains(c))
                            list.Add(c);
            }

            foreach (var pair in allCorners)
            {
                if (pair.Value.piece != null && pair.Value.piece.Piece.OwnedByPlayer == playerId && !list.Contains(pair.Value))
                    list.Add(pair.Value);
            }

            return list;
        }

        //init fast board for all logic
        public static void Init(CyrevioGameState gameState)
        {
            // New dictionaries on every call, so nothing from an earlier board survives.
            allCorners = new Dictionary<CornerPosition, FastCorner>();
            allEdges = new Dictionary<EdgePosition, FastEdge>();
            allLandCorners = new Dictionary<CornerPosition, FastCorner>();
            allFogCorners = new Dictionary<CornerPosition, FastCorner>();
            allFaces = new Dictionary<FacePosition, FastFace>();
            var cornerSet = CyrevioBoardBridge.GetAllCorners(gameState);
            var landCornerSet = CyrevioBoardBridge.GetAllLandCorners(gameState);
            var fogCornerSet = CyrevioBoardBridge.GetAllFogCorners(gameState);
            var tilesList = CyrevioBoardBridge.GetAllTiles(gameState);

            foreach (var tile in tilesList)
            {
                // Faces must exist before corners and edges, whose GenerateFaces looks them up in
                // allFaces.
                FastFace f = new FastFace(gameState, tile.Position);

                //update fog on face
                f.UpdateFog(gameState);
            
                allFaces.Add(tile.Position.AsFacePos, f);
            }

            //add corners
            foreach (CornerPosition cornerPos in cornerSet)
            {
                FastCorner c = new FastCorner(gameState, cornerPos.ToHexGridPosition);
                //add edges
                EdgePosition[] edgePositions = cornerPos.GetEdges();
                foreach (EdgePosition ep in edgePositions)
                {
                    // Each edge position is reached from both of its corners: the first creates
                    // the FastEdge and the second reuses it, so both corners hold the same object.
                    if (!allEdges.ContainsKey(ep))
                    {
                        //create new
                        FastEdge f = new FastEdge(gameState, ep.ToHexGridPosition);
                        c.edges.Add(f);

                        allEdges.Add(ep, f);

                        // Face positions missing from allFaces, such as off-board tiles, are
                        // skipped by GenerateFaces.
                        allEdges[ep].GenerateFaces(new FacePosition[] { ep.FaceA, ep.FaceB }, allFaces);
                    }
                    else
                    {
                        c.edges.Add(allEdges[ep]);
                    }
                }

                //generate faces of corner
                c.GenerateFaces(cornerPos.GetFaces(), allFaces);

                //add corner
                allCorners.Add(cornerPos, c);
            }

            // Edge corners can only be filled once every corner exists; an end outside cornerSet
            // is left out, so such an edge holds a single corner.
            foreach (var pair in allEdges)
            {
                var corners = HexGridUtil.GetCornersForEdge(pair.Value.position);
                foreach (var cpos in corners)
                    if (allCorners.ContainsKey(cpos))
                        pair.Value.corners.Add(allCorners[cpos]);
            }

            //generate neighborship
            foreach (var pair in allCorners)
            {
                //neighbors of corners
                foreach (var e in pair.Value.edges)
                       pair.Value.neighbors.Add(e.GetOpposite(pair.Value));

                // The neighbors just added follow edges one for one, with null for an edge that
                // has a single corner, so neighbors[i] is the corner across edges[i].
                if (landCornerSet.Contains(pair.Value.position))
                    allLandCorners.Add(pair.Value.position, pair.Value);

                if (fogCornerSet.Contains(pair.Value.position))
                    allFogCorners.Add(pair.Value.position, pair.Value);

                //update fog on corner
                pair.Value.UpdateFog(gameState);
            }

            // Face links come last because they need every corner and edge; positions absent from
            // the cache are skipped.
            foreach (var pair in allFaces)
            {
                foreach (var fp in pair.Value.position.GetNeighbors())
                    if (allFaces.ContainsKey(fp)) pair.Value.neighbors.Add(allFaces[fp]);

                foreach (var cp in pair.Value.position.GetCorners())
                    if (allCorners.ContainsKey(cp)) pair.Value.corners.Add(allCorners[cp]);

                foreach (var ep in pair.Value.position.GetEdges())
                    if (allEdges.ContainsKey(ep)) pair.Value.edges.Add(allEdges[ep]);
            }

            isInitialized = true;
        }

        /// <summary>
        /// Re-reads what stands at the piece's position, so it must run after the game state has
        /// changed; positions other than corner and edge are ignored, and a position missing from
        /// the cache makes the indexer throw KeyNotFoundException.
        /// </summary>
        public static void RemovePiece(CyrevioGameState gameState, PositionedGamePiece piece)
        {
            //simply reload the "clicker" of the corner
            if (piece.Position.PosType == HexGridPositionType.Corner)
                allCorners[piece.Position.AsCornerPos].UpdatePiece(gameState, piece.Position);
            if (piece.Position.PosType == HexGridPositionType.Edge)
                allEdges[piece.Position.AsEdgePos].UpdatePiece(gameState, piece.Position);
        }

        /// <summary>
        /// Same body as RemovePiece: the outcome depends only on the game state at call time.
        /// </summary>
        public static void AddPiece(CyrevioGameState gameState, PositionedGamePiece piece)
        {
            //simply reload the "clicker" of the corner
            if (piece.Position.PosType == HexGridPositionType.Corner)
                allCorners[piece.Position.AsCornerPos].UpdatePiece(gameState, piece.Position);
            if (piece.Position.PosType == HexGridPositionType.Edge)
                allEdges[piece.Position.AsEdgePos].UpdatePiece(gameState, piece.Position);
        }

        //updates all real corners that have fog or no fog falsely
        public static void UpdateBoardCorners(CyrevioGameState gameState)
        {
            // Does nothing before Init.
            if (!isInitialized)
                return;

            // Only the land and fog subsets are rebuilt; each corner's own isFog flag is left
            // untouched.
            allLandCorners.Clear();
            allFogCorners.Clear();
            var landCornerSet = CyrevioBoardBridge.GetAllLandCorners(gameState);
            var fogCornerSet = CyrevioBoardBridge.GetAllFogCorners(gameState);

            foreach (var pair in allCorners)
            {
                if (landCornerSet.Contains(pair.Value.position))
                    allLandCorners.Add(pair.Value.position, pair.Value);

                if (fogCornerSet.Contains(pair.Value.position))
                    allFogCorners.Add(pair.Value.position, pair.Value);
            }
        }
    }
}
