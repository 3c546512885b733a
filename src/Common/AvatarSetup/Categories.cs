namespace Common.AvatarSetup
{
    /// <summary>The categories of avatar items and colours, as the backend names them.</summary>
    public enum Categories
    {
        None,
        Color,
        Skin,
        Eye,
        Hair,
        Beard,
        Back,
        Cloth,
        Collection,
        BoardTable,
        BoardPieces,
    }

    /// <summary>The avatar's sex, as the backend names it.</summary>
    public enum Sex
    {
        /// <summary>
        /// PlayerAvatar writes this as its int value, so reordering changes stored data.
        /// </summary>
        Male,
        Female,
    }
}
