namespace Cyrevio.Unity.Components
{
    /// <summary>
    /// Index of a tile's sprite in CyrevioTileGameComponent.tiles, in the order of TileTypes.
    /// </summary>
    public enum CyrevioTileSprite
    {
        /// <summary>
        /// Values are array indexes, so reordering or renumbering shifts every sprite.
        /// </summary>
        UndefinedTile = 0,
        SandTile = 1,
        ForestTile = 2,
        HillTile = 3,
        MountainTile = 4,
        PastureTile = 5,
        FieldTile = 6,
        WaterTile = 7,
        GoldTile = 8,
    }
}
