/*
 * Cached view of one board edge: the road or ship piece on it, its corners and up to two faces,
 * filled in by FastBoard.Init. parent and distance hold search state, and LongRoad follows the
 * parent chain to rebuild a road.
 */
using System;
using System.Collections.Generic;
using Cyrevio.GameLogic.Queries;
using UnityEngine;

namespace Cyrevio.GameLogic.Model.Advanced
{
    public class FastEdge
    {
        public EdgePosition position;
        public HexGridPosition hexGridPosition;
        public FastEdge parent;
        /// <summary>
        /// -1 until a search sets it.
        /// </summary>
        public int distance;
        public PositionedGamePiece piece;
        public List<FastCorner> corners;
        public bool isShip;
        public List<FastFace> faces;

        public FastEdge(CyrevioGameState gameState, HexGridPosition hexGridPosition)
        {
            parent = null;
            distance = -1;
            piece = null;
            this.hexGridPosition = hexGridPosition;
            position = hexGridPosition.AsEdgePos;
            corners = new List<FastCorner>();
            faces = new List<FastFace>();
            UpdatePiece(gameState, hexGridPosition);
        }

        public void UpdatePiece(CyrevioGameState gameState, HexGridPosition hexGridPosition)
        {
            // Null when no path piece stands here, which also clears the cached piece.
            var piece = BoardQuery.GetPathAtPosition(gameState, hexGridPosition);
            if (piece != null)
            {
                this.piece = piece;
                // isShip is only written when a piece is found.
                isShip = piece.Piece.Type == GamePieceType.Ship;
            }
            this.piece = piece;
        }

        //returns the corner that is linked with "corner" via this edge
        //if "corner" does not match any of the 2 corner in corners list, null is returned
        public FastCorner GetOpposite(FastCorner corner)
        {
            // (i + 1) % 2 maps index 0 to 1 and 1 to 0; with a single corner the other index is
            // out of range, and a corner not in the list also gives null.
            for (int i = 0; i < corners.Count; i++)
            {
                if (corners[i] == corner)
                {
                    var b = (i + 1) % 2;
                    if (b < corners.Count) return corners[b];
                }
            }

            return null;
        }

        public void GenerateFaces(FacePosition[] facePosition, Dictionary<FacePosition, FastFace> faceMap)
        {
            // Same rule as on corners: face order follows facePosition with missing positions
            // dropped, which shifts GetFaceA and GetFaceB.
            faces.Clear();
            foreach (var c in facePosition)
            {
                if (faceMap.ContainsKey(c)) faces.Add(faceMap[c]);
            }
        }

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
    }
}
