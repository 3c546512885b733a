namespace Common.Net
{
    /// <summary>
    /// How a game was found; sent to the server by name in the game information.
    /// </summary>
    public enum MatchType
    {
        /// <summary>
        /// Members are read from the server's matchType string by name, so renaming one breaks
        /// parsing.
        /// </summary>
        UNKNOWN,
        SINGLEPLAYER,
        RANDOM,
        AUTO_MATCH,
        QUICK_MATCH,
        // the quick match: the mode select sets it under one name, the match connecting starts it under the other
        FREE_MATCH = QUICK_MATCH,
        CUSTOM_MATCH,
        REENTER_MATCH,
    }
}
