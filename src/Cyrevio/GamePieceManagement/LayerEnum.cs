namespace Cyrevio.GamePieceManagement
{
    /// <summary>
    /// Unity layers of the quick build objects (a user layer that CameraController.UserLayers leaves free).
    /// </summary>
    public enum LayerEnum
    {
        /// <summary>
        /// Raycast hits count as quick build triggers only on this layer, so trigger colliders must
        /// use it.
        /// </summary>
        QuickBuildTrigger = 29,
    }
}
