using System;
using UnityEngine;
using Rivals.GameLogic.Model;

namespace Rivals.GameLogic.Utilities
{
    /// <summary>
    /// Converts between grid positions and world positions on the XZ plane. Each face is 2 * RADIUS
    /// = 0.8 units wide and high before spacing is applied.
    /// </summary>
    public class QuadGridWorldSpace
    {
        public const float RADIUS = 0.40f;

        public QuadGridWorldSpace(){

        }

        static public float FaceHeight { get{ return RADIUS*2; } }
        static public float FaceWidth { get{ return RADIUS*2; } }

        static public void GetFacePosition(Vector3 worldPosition, Vector2 spacing, ref CardGridPosition outFacePosition)
        {
            // World x and world z map to grid X and Y. For example, x = 1.7 with spacing.x = 1
            // gives 1.7 / 0.8 = 2.125, which rounds to 2.
            Vector2 hex = PixelToQuad(worldPosition.x / spacing.x, worldPosition.z / spacing.y);
            outFacePosition.PositionX = (int)hex.x;
            outFacePosition.PositionY = (int)hex.y;
        }

        static public CardGridPosition GetFacePosition(Vector3 worldPosition, Vector2 spacing)
        {
            Vector2 hex = PixelToQuad(worldPosition.x / spacing.x, worldPosition.z / spacing.y);
            return new CardGridPosition((int)hex.x, (int)hex.y);
        }

        static public Vector3 GetWorldPosition(CardGridPosition facePosition, Vector2 spacing)
        {
            Vector2 position = QuadToPixel(facePosition.PositionX, facePosition.PositionY);
            Vector2 worldPosition = new Vector2(position.x * spacing.x, position.y * spacing.y);
            // World y is always 0. Grid Y is placed on world z.
            return new Vector3(worldPosition.x, 0, worldPosition.y);
        }

        /// <summary>
        /// Adjust a cube coordinate so it represents a a container
        /// that contains the point represented in the cube coordinate.
        /// i.e. bring the fractional part to a Integer by rouding the
        /// fractional part.
        /// </summary>
        /// <param name="h">coordinate</param>
        /// <returns>new coordinate</returns>
        static private Vector3 CubeRound(Vector3 h)
        {
            float rx = Mathf.Round(h.x);
            float ry = Mathf.Round(h.y);
            float rz = Mathf.Round(h.z);

            float x_diff = Mathf.Abs(rx - h.x);
            float y_diff = Mathf.Abs(ry - h.y);
            float z_diff = Mathf.Abs(rz - h.z);

            // Rounds all three components, then rebuilds the one with the largest rounding error
            // so that rx + ry + rz stays 0. For example, (1.4, -0.6, -0.8) rounds to (1, -1, -1);
            // ry has the larger error, so it becomes 0, giving (1, 0, -1).
            if (x_diff > y_diff && x_diff > z_diff)
                rx = -ry - rz;
            else if (y_diff > z_diff)
                ry = -rx - rz;
            else
                rz = -rx - ry;

            return new Vector3(rx, ry, rz);
        }

        /// <summary>
        /// Convert a cube coordinate to a quad coordinate.
        /// </summary>
        /// <param name="h">cube</param>
        /// <returns>quad</returns>
        static private Vector2 CubeToQuad(Vector3 h)
        {
            float x = h.x;
            float y = h.z;
            return new Vector2(x, y);
        }

        /// <summary>
        /// Returns a pixel position as a quad coordinate.
        /// </summary>
        /// <param name="x">x</param>
        /// <param name="y">y</param>
        /// <returns>quad coordinate</returns>
        static private Vector2 PixelToQuad(float x, float y)
        {
            // Mathf.Round sends .5 to the even integer. For example, x = 2.0 gives 2.0 / 0.8 =
            // 2.5, which rounds to 2.
            float q = Mathf.Round(x / FaceWidth);
            float r = Mathf.Round(y / FaceHeight);

            // The middle cube component is a placeholder. CubeToQuad keeps only x and z.
            return CubeToQuad(new Vector3(q, 0, r));
        }

        /// <summary>
        /// Return a quad coordinate as a pixel position.
        /// </summary>
        /// <param name="hex">quad coordinate</param>
        /// <returns>pixel position</returns>
        static private Vector2 QuadToPixel(Vector2 hex)
        {
            return QuadToPixel(hex.x, hex.y);
        }

        /// <summary>
        /// Return a quad coordinate as a pixel position.
        /// </summary>
        /// <param name="xValue">x value</param>
        /// <param name="yValue">y value</param>
        /// <returns>pixel position</returns>
        static private Vector2 QuadToPixel(float xValue, float yValue)
        {
            // For example, grid (2, -1) becomes (1.6, -0.8) before spacing is applied.
            float x = xValue * FaceWidth;
            float y = yValue * FaceHeight;
            return new Vector2(x, y);
        }
    }
}
