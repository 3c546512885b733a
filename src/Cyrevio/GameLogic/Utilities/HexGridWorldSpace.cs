using Cyrevio.GameLogic.Model;
using System;
using System.Collections.Generic;
using UnityEngine;


namespace Cyrevio.GameLogic.Utilities
{
    /// <summary>
    /// Mapping the model, client, server logic of a HexGrid (declared in GameLogic.Model) to the world space and its actual visual representation
    /// </summary>
    public static class HexGridWorldSpace
    {
        /// <summary>
        /// With RADIUS 0.5, FaceHeight is 0.5 * cos(30°) * 2 ≈ 0.866 and FaceWidth is 1.0, that is
        /// 2 * RADIUS.
        /// </summary>
        public const float RADIUS = 0.5f;

        /// <summary>
        /// Face height
        /// </summary>
        public static float FaceHeight => RADIUS * Mathf.Cos(Mathf.PI / 6.0f) * 2;

        /// <summary>
        /// Face width
        /// </summary>
        public static float FaceWidth => 1.0f;

        /// <summary>
        /// Pointy top oriented face
        /// </summary>
        /// <param name="worldPosition"></param>
        /// <returns></returns>
        public static FacePosition GetFacePosition(Vector3 worldPosition)
        {
            // World z is negated into hex y. GetWorldPosition negates it back, so the two
            // round-trip.
            Vector2 facePosition = PixelToHex(worldPosition.x, -1 * worldPosition.z);

            return new FacePosition(facePosition); 
        }

        /// <summary>
        /// Our Z axis goes inwards, so we have to flip the vertical component
        /// </summary>
        /// <param name="facePosition"></param>
        /// <returns></returns>
        public static Vector3 GetWorldPosition(FacePosition facePosition)
        {
            Vector2 v = HexToPixel(facePosition.AsVector);

            return new Vector3(v.x, 0, -v.y); 
        }

        /// <summary>
        /// Get the edge of a (pointy topped) face this world position belongs to
        /// </summary>
		public static EdgePosition GetEdgePosition(Vector3 worldPosition)
		{
            FacePosition facePos = GetFacePosition(worldPosition);

            List<FacePositionDistancePair> distances = GetDistancesOfFaceNeighbors(facePos, worldPosition);

            // The nearest neighbour's centre picks the edge this face shares with that neighbour.
            return new EdgePosition(facePos, distances[0].Position);
        }

        /// <summary>
        /// Assumes that the edge position is correctly setup for the facing neighbours
        /// </summary>
        public static Quaternion GetEdgeRotation(EdgePosition edgePosition)
        {
            Vector3 faceA = GetWorldPosition(edgePosition.FaceA);
            Vector3 faceB = GetWorldPosition(edgePosition.FaceB);

            // The direction runs from FaceB to FaceA, so swapping the faces turns the rotation by
            // 180 degrees.
            return Quaternion.LookRotation(faceA - faceB);
        }

        public static Vector3 GetWorldPosition(EdgePosition edgePosition)
        {
            Vector3 faceA = GetWorldPosition(edgePosition.FaceA);
            Vector3 faceB = GetWorldPosition(edgePosition.FaceB);

            // The edge lies at the midpoint of the two face centres.
            Vector3 result = faceA + faceB;
            result /= 2.0f;

            return result;
        }

        /// <summary>
        /// Get the corner of a (pointy topped) face this world position belongs to.
        /// </summary>
        public static CornerPosition GetCornerPosition(Vector3 worldPosition)
        {
            FacePosition facePos = GetFacePosition(worldPosition);

            List<FacePositionDistancePair> distances = GetDistancesOfFaceNeighbors(facePos, worldPosition);

            // The face and its two nearest neighbours are the three faces that meet at the corner.
            return new CornerPosition(facePos, distances[0].Position, distances[1].Position);
        }

        public static Vector3 GetWorldPosition(CornerPosition cornerPosition)
        {
            Vector3 faceA = GetWorldPosition(cornerPosition.FaceA);
            Vector3 faceB = GetWorldPosition(cornerPosition.FaceB);
            Vector3 faceC = GetWorldPosition(cornerPosition.FaceC);

            // The centroid of three mutually adjacent face centres is their shared corner.
            Vector3 result = faceA + faceB + faceC;
            result /= 3.0f;

            return result;
        }

        /// <summary>
        /// Either gives as the face position, edge position or corner position in the world
        /// </summary>
        public static Vector3 GetWorldPosition(HexGridPosition position)
        {
            switch (position.PosType)
            {
                case HexGridPositionType.Face:
                    return GetWorldPosition(position.AsFacePos);

                case HexGridPositionType.Edge:
                    return GetWorldPosition(position.AsEdgePos);

                case HexGridPositionType.Corner:
                    return GetWorldPosition(position.AsCornerPos);
            }

            // An unhandled position type yields the origin.
            return Vector3.zero;
        }

        /// <summary>
        /// Helper to get the local offset position for a corner
        /// </summary>
        public static Vector3 GetOffsetForCorner(HexGridCornerDirections corner)
        {
            // Corner k sits at 60° * (k + 0.5). For example, corner 0 at 30° gives (0.433, 0,
            // 0.25) with RADIUS 0.5.
            float corner_angle = Mathf.PI / 3.0f * ((int)corner + 0.5f);

            return new Vector3(RADIUS * Mathf.Cos(corner_angle), 0, RADIUS * Mathf.Sin(corner_angle));
        }

        /// <summary>
        /// Helper class with the only purpose of distance testing of different edge/corner neighbors
        /// </summary>
        class FacePositionDistancePair : IComparable<FacePositionDistancePair>
        {
            public float Distance; 
            public FacePosition Position = new FacePosition();

            public FacePositionDistancePair(float distance, FacePosition position)
            {
                this.Distance = distance;
                this.Position = position; 
            }

            public int CompareTo(FacePositionDistancePair other)
            {
                // Ascending order, so index 0 is the nearest neighbour.
                return (Distance).CompareTo(other.Distance);
            }
        }

        /// <summary>
        /// Cube rounding to avoid falsely rounded positions
        /// </summary>
        private static Vector3 CubeRound(Vector3 h)
        {
            float rx = Mathf.Round(h.x);
            float ry = Mathf.Round(h.y);
            float rz = Mathf.Round(h.z);
            
            // calc diffs
            float x_diff = Mathf.Abs(rx - h.x);
            float y_diff = Mathf.Abs(ry - h.y);
            float z_diff = Mathf.Abs(rz - h.z);

            // correct the component with the largest rounding error
            if (x_diff > y_diff && x_diff > z_diff)
                rx = -ry - rz;
            else if (y_diff > z_diff)
                ry = -rx - rz;
            else
                rz = -rx - ry;

            return new Vector3(rx, ry, rz);
        }

        /// <summary>
        /// Since q + r + s = 0, we can see that cube_to_hex is easily reversible 
        /// </summary>
        private static Vector2 CubeToHex(Vector3 h)
        {
            float a = h.x;
            // Reads z because HexToCube stores r in the third component.
            float b = h.z; // only take x and z
            return new Vector2(a, b);
        }

        /// <summary>
        /// We can use q + r + s = 0 to reconstruct the third cube coordinate.
        /// </summary>
        private static Vector3 HexToCube(Vector2 h)
        {
            float q = h.x;
            float r = h.y;
            float s = -q - r; // saved as second component
            // The order (q, s, r) must match CubeToHex, which reads x and z back as (q, r).
            return new Vector3(q, s, r);
        }

        /// <summary>
        /// Formula is independent of grid origin
        /// </summary>
        private static Vector2 PixelToHex(float x, float y)
        {
            // This is the inverse of HexToPixel. For example, pixel (0.866, 0) gives q = (0.866 *
            // 1.732 / 3) / 0.5 = 1 and r = 0.
            float q = (x * Mathf.Sqrt(3f) / 3f - y / 3f) / RADIUS;
            float r = ((y * 2f / 3f) / RADIUS);

            return HexRound(new Vector2(q, r));
        }

        /// <summary>
        /// Formula to get pixel coordinates. Independent of grid origin
        /// </summary>
        private static Vector2 HexToPixel(Vector2 hex)
        {
            // Hex (1, 0) maps to (0.866, 0), and hex (0, 1) maps to (0.433, 0.75).
            float x = RADIUS * Mathf.Sqrt(3) * (hex.x + hex.y/2f );
            float y = RADIUS * 3.0f/2.0f * hex.y;

            return new Vector2(x, y);
        }

        private static Vector2 HexRound(Vector2 h)
        {
            return CubeToHex(CubeRound(HexToCube(h)));
        }

        private static List<FacePositionDistancePair> GetDistancesOfFaceNeighbors(FacePosition facePos, Vector3 worldPosition)
        {
            List<FacePositionDistancePair> distances = new List<FacePositionDistancePair>();

            // Callers read the nearest one or two entries of this list.
            foreach (var neighbour in facePos.GetNeighbors())
            {
                Vector3 neighbourWorldPosition = HexGridWorldSpace.GetWorldPosition(neighbour);

                float distance = Vector3.Distance(worldPosition, neighbourWorldPosition);

                distances.Add(new FacePositionDistancePair(distance, neighbour));
            }

            // List.Sort is not stable, so for a position equidistant from two neighbours, which
            // one comes first is not fixed.
            distances.Sort();

            return distances;
        }
    }
}
