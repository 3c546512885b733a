namespace Common.Net
{
    /// <summary>
    /// Which avatar an item fits (the item definition's "sex").
    /// </summary>
    public enum ItemsSex
    {
        /// <summary>
        /// Fits either avatar; being first, it is the default value.
        /// </summary>
        Both,
        Male,
        Female,
    }
}
