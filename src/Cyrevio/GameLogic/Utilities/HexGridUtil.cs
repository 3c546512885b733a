/*
 * Stateless hex-grid helpers that compute corners, edges and direction steps directly from
 * FacePosition methods, without the caches used by HexGridLinks. Where several faces can produce
 * the same corner or edge, the results pass through a HashSet to drop duplicates, and edges are
 * sorted after they are built. Direction helpers step through HexGridEdgeDirections in declared
 * order and wrap at both ends.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cyrevio.GameLogic.Model;

namespace Cyrevio.GameLogic.Utilities {
    public static class HexGridUtil {
        /// <summary>
        /// Wraps the face's corner in the given direction as a Corner-typed HexGridPosition.
        /// </summary>
        public static HexGridPosition GetCornerFromFace(FacePosition facePosition, HexGridCornerDirections cornerDir) {
            HexGridPosition position = HexGridPosition.CreateEmpty();
            position.PosType = HexGridPositionType.Corner;
            position.AsCornerPos = facePosition.GetCornerByDirection(cornerDir);
            return position;
        }

        /// <summary>
        /// Single-face form of GetCornersFromFaces.
        /// </summary>
        public static List<HexGridPosition> GetCornersFromFace(HexGridPosition facePosition) {
            return GetCornersFromFaces(new List<HexGridPosition>() {facePosition});
        }

        /// <summary>
        /// Intersect uses CornerPosition equality and also drops duplicates. Adjacent faces give
        /// two corners, and faces that are not adjacent give none.
        /// </summary>
        public static List<CornerPosition> GetSharedCorners(FacePosition faceA, FacePosition faceB) {
            List<CornerPosition> cornerAs = faceA.GetCorners().ToList();
            List<CornerPosition> cornerBs = faceB.GetCorners().ToList();

            return cornerAs.Intersect(cornerBs).ToList();
        }

        /// <summary>
        /// An edge's two end corners are the corners its two faces share.
        /// </summary>
        public static List<CornerPosition> GetCornersForEdge(EdgePosition edgePos) {
            return GetSharedCorners(edgePos.FaceA, edgePos.FaceB);
        }

        /// <summary>
        /// Returns the edge's other end. If cornerPos is not on the edge, this returns the first
        /// shared corner. Faces that are not adjacent leave fewer than two corners, and the indexer
        /// throws.
        /// </summary>
        public static CornerPosition GetOtherCornerForEdge(CornerPosition cornerPos, EdgePosition edgePos) {
            List<CornerPosition> corners = GetCornersForEdge(edgePos);
            return corners[0].Equals(cornerPos) ? corners[1] : corners[0];
        }

        /// <summary>
        /// Corners shared by neighbouring input faces are built more than once, and the HashSet
        /// keeps each one only once. The output follows set order, not face or direction order.
        /// </summary>
        public static List<HexGridPosition> GetCornersFromFaces(List<HexGridPosition> facePositions) {
            HashSet<HexGridPosition> hashedSet = new HashSet<HexGridPosition>();

            foreach (HexGridPosition facePosition in facePositions) {
                foreach (HexGridCornerDirections direction in Enum.GetValues(typeof(HexGridCornerDirections))) {
                    hashedSet.Add(GetCornerFromFace(facePosition.AsFacePos, direction));
                }
            }

            return new List<HexGridPosition>(hashedSet);
        }

        /// <summary>
        /// Collects the face's edges, one per HexGridEdgeDirections value.
        /// </summary>
        public static List<HexGridPosition> GetEdgesFromFaces(FacePosition facePosition) {
            HashSet<HexGridPosition> hashedSet = new HashSet<HexGridPosition>();

            foreach (HexGridEdgeDirections direction in Enum.GetValues(typeof(HexGridEdgeDirections))) {
                hashedSet.Add(GetEdgeFromFace(facePosition, direction));
            }

            return new List<HexGridPosition>(hashedSet);
        }

        /// <summary>
        /// No duplicates are removed across faces, so an edge between two input faces appears
        /// twice.
        /// </summary>
        public static List<HexGridPosition> GetEdgesFromFaces(List<HexGridPosition> facePositions) {
            List<HexGridPosition> edges = new List<HexGridPosition>();

            foreach (HexGridPosition facePosition in facePositions) {
                edges.AddRange(GetEdgesFromFaces(facePosition.AsFacePos));
            }

            return edges;
        }

        /// <summary>
        /// Maps each direction to an index in GetNeighbors, counter-clockwise from Right: Right 0,
        /// RightTop 1, LeftTop 2, Left 3, LeftBottom 4, RightBottom 5. A direction not handled by
        /// the switch leaves FaceB as CreateEmpty set it.
        /// </summary>
        public static HexGridPosition GetEdgeFromFace(FacePosition facePosition, HexGridEdgeDirections edge) {
            FacePosition[] neighbors = facePosition.GetNeighbors();

            HexGridPosition position = HexGridPosition.CreateEmpty();
            position.PosType = HexGridPositionType.Edge;
            position.AsEdgePos = EdgePosition.CreateEmpty();

            position.AsEdgePos.FaceA = facePosition;
            switch (edge) {
                case HexGridEdgeDirections.Right: {
                    position.AsEdgePos.FaceB = neighbors[0];
                    break;
                }

                case HexGridEdgeDirections.RightTop: {
                    position.AsEdgePos.FaceB = neighbors[1];
                    break;
                }

                case HexGridEdgeDirections.LeftTop: {
                    position.AsEdgePos.FaceB = neighbors[2];
                    break;
                }

                case HexGridEdgeDirections.Left: {
                    position.AsEdgePos.FaceB = neighbors[3];
                    break;
                }

                case HexGridEdgeDirections.LeftBottom: {
                    position.AsEdgePos.FaceB = neighbors[4];
                    break;
                }

                case HexGridEdgeDirections.RightBottom: {
                    position.AsEdgePos.FaceB = neighbors[5];
                    break;
                }
            }

            // Sorted the same way as the edges in GetEdgeNeighborsFromCorner, so both build their
            // edges the same way.
            position.Sort();

            return position;
        }

        /// <summary>
        /// Each pair of the corner's three faces is one of its edges, and each edge is sorted like
        /// those from GetEdgeFromFace.
        /// </summary>
        public static List<HexGridPosition> GetEdgeNeighborsFromCorner(CornerPosition cornerPosition) {
            List<HexGridPosition> edges = new List<HexGridPosition>();

            edges.Add(new HexGridPosition(new EdgePosition(cornerPosition.FaceA, cornerPosition.FaceB)));
            edges.Add(new HexGridPosition(new EdgePosition(cornerPosition.FaceB, cornerPosition.FaceC)));
            edges.Add(new HexGridPosition(new EdgePosition(cornerPosition.FaceC, cornerPosition.FaceA)));

            foreach (var edge in edges) {
                edge.Sort();
            }

            return edges;
        }

        /// <summary>
        /// Adds one to the value and wraps from the last declared value to the first. For example,
        /// with values 0 to 5, 5 becomes 0. This needs the values to be contiguous.
        /// </summary>
        public static HexGridEdgeDirections GetNextEdgeDirection(HexGridEdgeDirections direction) {
            HexGridEdgeDirections nextDir = (HexGridEdgeDirections) direction + 1;

            Array edgeDirections = Enum.GetValues(typeof(HexGridEdgeDirections));

            if (direction == (HexGridEdgeDirections) edgeDirections.GetValue(edgeDirections.Length - 1)) {
                nextDir = (HexGridEdgeDirections) edgeDirections.GetValue(0);
            }

            return nextDir;
        }

        /// <summary>
        /// Steps back by one and wraps from the first declared value to the last. For example, with
        /// values 0 to 5, 0 becomes 5.
        /// </summary>
        public static HexGridEdgeDirections GetPreviewEdgeDirection(HexGridEdgeDirections direction) {
            HexGridEdgeDirections prevDir = (HexGridEdgeDirections) direction - 1;

            Array edgeDirections = Enum.GetValues(typeof(HexGridEdgeDirections));

            if (direction == (HexGridEdgeDirections) edgeDirections.GetValue(0)) {
                prevDir = (HexGridEdgeDirections) edgeDirections.GetValue(edgeDirections.Length - 1);
            }

            return prevDir;
        }
    }
}
