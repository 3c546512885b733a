namespace Common.Net
{
    /// <summary>
    /// How a game was found; sent to the server by name in the game information.
    /// </summary>
    public enum MatchType
    {
        UNKNOWN,
        SINGLEPLAYER,
        RANDOM,
        AUTO_MATCH,
        QUICK_MATCH,
        FREE_MATCH,
        CUSTOM_MATCH,
        REENTER_MATCH,
    }
}
