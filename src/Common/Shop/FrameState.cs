namespace Common.Shop
{
    /// <summary>The frame a shop entry shows: ProductUIMapping maps each to a sprite and colour.</summary>
    public enum FrameState
    {
        Normal,
        Owned,
        Locked,
        Bundle,
    }
}
