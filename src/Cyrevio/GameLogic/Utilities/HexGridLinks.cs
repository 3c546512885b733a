/*
 * Answers adjacency questions on a hex grid of faces, edges and corners, and caches each answer
 * per relation the first time a position is asked about. Each public getter checks its dictionary
 * and, on a miss, calls a private AddTo builder. Some builders read other caches, so one query can
 * fill several maps: corner neighbours fill FaceToCorner, and edge neighbours fill FaceToFace. A
 * shared instance is available through Instance, and Reset empties every cache. Lookups depend on
 * the equality and hashing of the position types, and callers get the cached lists themselves, not
 * copies.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cyrevio.GameLogic.Model;
using UnityEngine;

namespace Cyrevio.GameLogic.Utilities {
    public class HexGridLinks {
        /// <summary>
        /// Face to the neighbouring faces returned by FacePosition.GetNeighbors.
        /// </summary>
        private Dictionary<FacePosition, List<HexGridPosition>> FaceToFace =
            new Dictionary<FacePosition, List<HexGridPosition>>();

        /// <summary>
        /// Face to its corners, one per HexGridCornerDirections value.
        /// </summary>
        private Dictionary<FacePosition, List<HexGridPosition>> FaceToCorner =
            new Dictionary<FacePosition, List<HexGridPosition>>();

        /// <summary>
        /// Edge to the two faces it separates.
        /// </summary>
        private Dictionary<EdgePosition, List<HexGridPosition>> EdgeToFace = new Dictionary<EdgePosition, List<HexGridPosition>>();

        /// <summary>
        /// Edge to the four edges that touch it at its ends.
        /// </summary>
        private Dictionary<EdgePosition, List<HexGridPosition>> EdgeToEdge = new Dictionary<EdgePosition, List<HexGridPosition>>();

        /// <summary>
        /// Edge to its two end corners.
        /// </summary>
        private Dictionary<EdgePosition, List<HexGridPosition>> EdgeToCorner = new Dictionary<EdgePosition, List<HexGridPosition>>();

        /// <summary>
        /// Corner to the three edges that meet there.
        /// </summary>
        private Dictionary<CornerPosition, List<HexGridPosition>> CornerToEdge = new Dictionary<CornerPosition, List<HexGridPosition>>();

        /// <summary>
        /// Corner to the three corners one edge away.
        /// </summary>
        private Dictionary<CornerPosition, List<HexGridPosition>> CornerToCorner =
            new Dictionary<CornerPosition, List<HexGridPosition>>();

        public HexGridLinks() {
        }

        /// <summary>
        /// Created on first read of Instance. The public constructor still allows separate
        /// instances, and each one has its own caches.
        /// </summary>
        private static HexGridLinks _instance = null;

        public static HexGridLinks Instance {
            get {
                if (_instance == null) {
                    _instance = new HexGridLinks();
                }

                return _instance;
            }
        }

        /// <summary>
        /// Clears all seven caches. Later queries rebuild their entries on demand.
        /// </summary>
        public void Reset() {
            FaceToFace.Clear();
            FaceToCorner.Clear();
            EdgeToFace.Clear();
            EdgeToEdge.Clear();
            EdgeToCorner.Clear();
            CornerToEdge.Clear();
            CornerToCorner.Clear();
        }

        /// <summary>
        /// Returns the cached list of the three corners one edge away, building it on the first
        /// call for this corner.
        /// </summary>
        public List<HexGridPosition> GetCornerNeighbors(CornerPosition cornerPosition) {
            if (!CornerToCorner.ContainsKey(cornerPosition)) {
                AddToCornerToCorner(cornerPosition);
            }

            return CornerToCorner[cornerPosition];
        }

        /// <summary>
        /// Overload for an edge: returns the edge's two end corners, computed by
        /// GetCornerPositions.
        /// </summary>
        public List<HexGridPosition> GetCornerNeighbors(EdgePosition edgePosition) {
            if (!EdgeToCorner.ContainsKey(edgePosition)) {
                AddToEdgeToCorner(edgePosition);
            }

            return EdgeToCorner[edgePosition];
        }

        /// <summary>
        /// Returns the three edges that meet at the corner.
        /// </summary>
        public List<HexGridPosition> GetEdgeNeighbors(CornerPosition cornerPosition) {
            if (!CornerToEdge.ContainsKey(cornerPosition)) {
                AddToCornerToEdge(cornerPosition);
            }

            return CornerToEdge[cornerPosition];
        }

        /// <summary>
        /// Returns the four edges that share an end corner with this edge.
        /// </summary>
        public List<HexGridPosition> GetEdgeNeighbors(EdgePosition edgePosition) {
            if (!EdgeToEdge.ContainsKey(edgePosition)) {
                AddToEdgeToEdge(edgePosition);
            }

            return EdgeToEdge[edgePosition];
        }

        private void AddToEdgeToCorner(EdgePosition edgePosition) {
            EdgeToCorner.Add(edgePosition, new List<HexGridPosition>());

            List<HexGridPosition> corners = GetCornerPositions(edgePosition);

            foreach (var hexGridPosition in corners) {
                EdgeToCorner[edgePosition].Add(hexGridPosition);
            }
        }

        /// <summary>
        /// The two faces next to both FaceA and FaceB are the third faces at the edge's two
        /// corners. Pairing each of the edge's faces with each of them gives the four edges that
        /// touch this one. This needs at least two shared faces, so FaceA and FaceB must be
        /// adjacent; otherwise the indexer throws.
        /// </summary>
        private void AddToEdgeToEdge(EdgePosition edgePosition) {
            EdgeToEdge.Add(edgePosition, new List<HexGridPosition>());

            List<HexGridPosition> sharedFaces = GetSharedFaces(edgePosition.FaceA, edgePosition.FaceB);

            EdgeToEdge[edgePosition].Add(new HexGridPosition(new EdgePosition(edgePosition.FaceA, sharedFaces[0].AsFacePos)));
            EdgeToEdge[edgePosition].Add(new HexGridPosition(new EdgePosition(edgePosition.FaceA, sharedFaces[1].AsFacePos)));
            EdgeToEdge[edgePosition].Add(new HexGridPosition(new EdgePosition(edgePosition.FaceB, sharedFaces[0].AsFacePos)));
            EdgeToEdge[edgePosition].Add(new HexGridPosition(new EdgePosition(edgePosition.FaceB, sharedFaces[1].AsFacePos)));
        }

        /// <summary>
        /// Each pair of the corner's three faces forms one of its edges.
        /// </summary>
        private void AddToCornerToEdge(CornerPosition cornerPosition) {
            CornerToEdge.Add(cornerPosition, new List<HexGridPosition>());

            CornerToEdge[cornerPosition].Add(new HexGridPosition(new EdgePosition(cornerPosition.FaceA, cornerPosition.FaceB)));
            CornerToEdge[cornerPosition].Add(new HexGridPosition(new EdgePosition(cornerPosition.FaceB, cornerPosition.FaceC)));
            CornerToEdge[cornerPosition].Add(new HexGridPosition(new EdgePosition(cornerPosition.FaceC, cornerPosition.FaceA)));
        }

        /// <summary>
        /// Two faces of the corner share exactly two corners, the ends of their common edge. The
        /// one that is not this corner is the neighbour across that edge. Find returns null if no
        /// such corner is found.
        /// </summary>
        private void AddToCornerToCorner(CornerPosition cornerPosition) {
            CornerToCorner.Add(cornerPosition, new List<HexGridPosition>());

            CornerToCorner[cornerPosition]
                .Add(GetSharedCorners(cornerPosition.FaceA, cornerPosition.FaceB).Find(p => !p.AsCornerPos.Equals(cornerPosition)));

            CornerToCorner[cornerPosition]
                .Add(GetSharedCorners(cornerPosition.FaceA, cornerPosition.FaceC).Find(p => !p.AsCornerPos.Equals(cornerPosition)));

            CornerToCorner[cornerPosition]
                .Add(GetSharedCorners(cornerPosition.FaceB, cornerPosition.FaceC).Find(p => !p.AsCornerPos.Equals(cornerPosition)));
        }

        /// <summary>
        /// Builds both faces' corner lists if needed, then keeps the corners of faceA that also
        /// appear for faceB. Adjacent faces yield two corners and distant faces yield none. The
        /// Contains check depends on HexGridPosition equality.
        /// </summary>
        private List<HexGridPosition> GetSharedCorners(FacePosition faceA, FacePosition faceB) {
            if (!FaceToCorner.ContainsKey(faceA)) {
                AddToFaceToCorner(faceA);
            }

            if (!FaceToCorner.ContainsKey(faceB)) {
                AddToFaceToCorner(faceB);
            }

            return FaceToCorner[faceA].FindAll(p => FaceToCorner[faceB].Contains(p));
        }

        /// <summary>
        /// Returns the faces that neighbour both faceA and faceB, i.e. their common neighbours.
        /// </summary>
        private List<HexGridPosition> GetSharedFaces(FacePosition faceA, FacePosition faceB) {
            if (!FaceToFace.ContainsKey(faceA)) {
                AddToFaceToFace(faceA);
            }

            if (!FaceToFace.ContainsKey(faceB)) {
                AddToFaceToFace(faceB);
            }

            return FaceToFace[faceA].FindAll(p => FaceToFace[faceB].Contains(p));
        }

        /// <summary>
        /// Returns the faces that two edges have in common, using EdgeToFace.
        /// </summary>
        private List<HexGridPosition> GetSharedFaces(EdgePosition edgeA, EdgePosition edgeB) {
            if (!EdgeToFace.ContainsKey(edgeA)) {
                AddToEdgeToFace(edgeA);
            }

            if (!EdgeToFace.ContainsKey(edgeB)) {
                AddToEdgeToFace(edgeB);
            }

            return EdgeToFace[edgeA].FindAll(p => EdgeToFace[edgeB].Contains(p));
        }

        /// <summary>
        /// Takes the two corners the faces share, then the edge both corners touch. If the faces
        /// are not adjacent there are fewer than two shared corners, and the indexer throws.
        /// </summary>
        public HexGridPosition GetSharedEdge(FacePosition faceA, FacePosition faceB) {
            List<HexGridPosition> sharedCorners = GetSharedCorners(faceA, faceB);

            return GetSharedEdge(sharedCorners[0].AsCornerPos, sharedCorners[1].AsCornerPos);
        }

        /// <summary>
        /// Returns the edge that appears in both corners' three-edge lists, or null if the corners
        /// are not adjacent.
        /// </summary>
        public HexGridPosition GetSharedEdge(CornerPosition cornerA, CornerPosition cornerB) {
            if (!CornerToEdge.ContainsKey(cornerA)) {
                AddToCornerToEdge(cornerA);
            }

            if (!CornerToEdge.ContainsKey(cornerB)) {
                AddToCornerToEdge(cornerB);
            }

            return CornerToEdge[cornerA].Find(edgeOfCornerA => CornerToEdge[cornerB].Contains(edgeOfCornerA));
        }

        /// <summary>
        /// An edge's faces, in the edge's own FaceA, FaceB order.
        /// </summary>
        private void AddToEdgeToFace(EdgePosition edgePosition) {
            EdgeToFace.Add(edgePosition, new List<HexGridPosition>());

            EdgeToFace[edgePosition].Add(new HexGridPosition(edgePosition.FaceA));

            EdgeToFace[edgePosition].Add(new HexGridPosition(edgePosition.FaceB));
        }

        private void AddToFaceToCorner(FacePosition facePosition) {
            FaceToCorner.Add(facePosition, GetCornersFromFace(facePosition));
        }

        private void AddToFaceToFace(FacePosition facePosition) {
            FaceToFace.Add(facePosition, GetFaceNeighbors(facePosition));
        }

        /// <summary>
        /// Axial offsets. For example, face (2,3) with RightTop gives (3,2), and with LeftBottom
        /// gives (1,4). Returns null for a value not handled by the switch.
        /// </summary>
        public HexGridPosition GetFacePositionInEdgeDirection(FacePosition faceCoordinate, HexGridEdgeDirections direction) {
            switch (direction) {
                case HexGridEdgeDirections.Left: {
                    return new HexGridPosition(new FacePosition(faceCoordinate.X - 1, faceCoordinate.Y));
                }
                case HexGridEdgeDirections.LeftBottom: {
                    return new HexGridPosition(new FacePosition(faceCoordinate.X - 1, faceCoordinate.Y + 1));
                }
                case HexGridEdgeDirections.LeftTop: {
                    return new HexGridPosition(new FacePosition(faceCoordinate.X, faceCoordinate.Y - 1));
                }
                case HexGridEdgeDirections.Right: {
                    return new HexGridPosition(new FacePosition(faceCoordinate.X + 1, faceCoordinate.Y));
                }
                case HexGridEdgeDirections.RightBottom: {
                    return new HexGridPosition(new FacePosition(faceCoordinate.X, faceCoordinate.Y + 1));
                }
                case HexGridEdgeDirections.RightTop: {
                    return new HexGridPosition(new FacePosition(faceCoordinate.X + 1, faceCoordinate.Y - 1));
                }
            }

            return null;
        }

        private List<HexGridPosition> GetFaceNeighbors(FacePosition faceCoordinate) {
            var faceCoordinates = faceCoordinate.GetNeighbors();
            return new List<HexGridPosition>(faceCoordinates.Select(face => new HexGridPosition(face)));
        }

        /// <summary>
        /// FaceA minus FaceB selects one of three edge orientations. Each corner of the edge is
        /// FaceA, FaceB and one of the two faces next to both. For example, A=(0,0) and B=(0,1)
        /// give differences 0 and -1, so the third faces are (1,0) and (-1,1). Only B at A+(0,1),
        /// A+(1,-1) or A+(1,0) is accepted. The reversed order, or faces that are not adjacent,
        /// throws.
        /// </summary>
        private List<HexGridPosition> GetCornerPositions(EdgePosition edge) {
            int xDiff = edge.FaceA.X - edge.FaceB.X;
            int yDiff = edge.FaceA.Y - edge.FaceB.Y;

            List<HexGridPosition> corners = new List<HexGridPosition>();

            if (xDiff == 0 && yDiff == -1) {
                corners.Add(new HexGridPosition(new CornerPosition(edge.FaceA, edge.FaceB,
                    new FacePosition(edge.FaceA.X + 1, edge.FaceA.Y))));

                corners.Add(new HexGridPosition(new CornerPosition(edge.FaceA, edge.FaceB,
                    new FacePosition(edge.FaceA.X - 1, edge.FaceA.Y + 1))));
            }
            else if (xDiff == -1 && yDiff == 1) {
                corners.Add(new HexGridPosition(new CornerPosition(edge.FaceA, edge.FaceB,
                    new FacePosition(edge.FaceA.X, edge.FaceA.Y - 1))));

                corners.Add(new HexGridPosition(new CornerPosition(edge.FaceA, edge.FaceB,
                    new FacePosition(edge.FaceA.X + 1, edge.FaceA.Y))));
            }
            else if (xDiff == -1 && yDiff == 0) {
                corners.Add(new HexGridPosition(new CornerPosition(edge.FaceA, edge.FaceB,
                    new FacePosition(edge.FaceA.X + 1, edge.FaceA.Y - 1))));

                corners.Add(new HexGridPosition(new CornerPosition(edge.FaceA, edge.FaceB,
                    new FacePosition(edge.FaceA.X, edge.FaceA.Y + 1))));
            }
            else {
                throw new Exception("Should never happened " + xDiff + " " + yDiff + " " + edge);
            }

            return corners;
        }

        /// <summary>
        /// Wraps the face's corner in the given direction as a Corner-typed HexGridPosition.
        /// </summary>
        private HexGridPosition GetCornerFromFace(FacePosition facePosition, HexGridCornerDirections corner) {
            HexGridPosition position = HexGridPosition.CreateEmpty();
            position.PosType = HexGridPositionType.Corner;
            position.AsCornerPos = facePosition.GetCornerByDirection(corner);
            return position;
        }

        /// <summary>
        /// Returns one corner per HexGridCornerDirections value, in enum order, without removing
        /// duplicates.
        /// </summary>
        public List<HexGridPosition> GetCornersFromFace(FacePosition facePosition) {
            List<HexGridPosition> corners = new List<HexGridPosition>();

            foreach (HexGridCornerDirections direction in Enum.GetValues(typeof(HexGridCornerDirections))) {
                corners.Add(GetCornerFromFace(facePosition, direction));
            }

            return corners;
        }

        /// <summary>
        /// Returns the corners as plain CornerPosition values from FacePosition.GetCorners, not
        /// wrapped in HexGridPosition.
        /// </summary>
        public List<CornerPosition> GetCornersFromFaceCorners(FacePosition facePosition) {
            return new List<CornerPosition>(facePosition.GetCorners());
        }

        /// <summary>
        /// Returns the corner that appears in both edges' end-corner lists, or null if the edges do
        /// not meet.
        /// </summary>
        public HexGridPosition GetSharedCorner(EdgePosition edgeA, EdgePosition edgeB) {
            return GetCornerNeighbors(edgeA).Find(p => GetCornerNeighbors(edgeB).Contains(p));
        }
    }
}
