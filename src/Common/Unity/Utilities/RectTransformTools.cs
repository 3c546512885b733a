using UnityEngine;

namespace Common.Unity.Utilities
{
    /// <summary>The corners of UI rectangles in the 3D scene, to move scene objects onto UI elements.</summary>
    public static class RectTransformTools
    {
        /// <summary>The four corners of a rectangle and its center.</summary>
        public class Boundary
        {
            /// <param name="corners">bottom left, top left, top right, bottom right (as RectTransform.GetWorldCorners)</param>
            public Boundary(Vector3[] corners)
            {
                BottomLeft = corners[0];
                TopLeft = corners[1];
                TopRight = corners[2];
                BottomRight = corners[3];
            }

            public Vector3 BottomLeft { get; private set; }
            public Vector3 TopLeft { get; private set; }
            public Vector3 TopRight { get; private set; }
            public Vector3 BottomRight { get; private set; }

            public Vector3 Center
            {
                // The average of the corners. Example: x 0, 0, 2, 2 and y 0, 1, 1, 0 give (1,
                // 0.5).
                get { return (BottomLeft + TopLeft + TopRight + BottomRight) / 4f; }
            }
        }

        /// <summary>
        /// The corners of the rect transform in world space, on the plane zDistance in front of the camera: the
        /// screen points of an overlay canvas (one without a camera) are put there through the camera, those of a
        /// canvas drawn by a camera are seen through that camera first.
        /// </summary>
        public static Vector3[] GetWorldSpaceBoundsOfRectTransform(RectTransform rectTransform, Camera camera, float zDistance)
        {
            // GetWorldCorners fills four entries in the order the Boundary constructor expects.
            Vector3[] corners = new Vector3[4];
            rectTransform.GetWorldCorners(corners);

            // GetComponentInParent also checks the rect transform's own object.
            Canvas canvas = rectTransform.GetComponentInParent<Canvas>();
            Camera canvasCamera = canvas != null ? canvas.rootCanvas.worldCamera : null;

            for (int i = 0; i < corners.Length; i++)
            {
                Vector2 screenPoint = RectTransformUtility.WorldToScreenPoint(canvasCamera, corners[i]);
                // zDistance is measured from the camera along its view. All corners get the same
                // depth, so a tilted canvas still yields a flat rectangle facing the camera.
                corners[i] = camera.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, zDistance));
            }
            return corners;
        }

        /// <summary>The corners of GetWorldSpaceBoundsOfRectTransform in the local space of targetParent.</summary>
        public static Vector3[] GetLocalSpaceBoundsOfRectTransform(RectTransform rectTransform, Camera camera, float zDistance, Transform targetParent)
        {
            Vector3[] corners = GetWorldSpaceBoundsOfRectTransform(rectTransform, camera, zDistance);
            for (int i = 0; i < corners.Length; i++)
            {
                // InverseTransformPoint undoes the parent's position, rotation and scale.
                corners[i] = targetParent.InverseTransformPoint(corners[i]);
            }
            return corners;
        }
    }
}
