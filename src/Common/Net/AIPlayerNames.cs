namespace Common.Net
{
    /// <summary>
    /// The computer players; each name is the id of its PlayerDetails (communication id), one per difficulty.
    /// </summary>
    public enum AIPlayerNames
    {
        /// <summary>
        /// Eight characters, each in three groups: plain, then _easy, then _hard. The names are
        /// used as ids, so renaming one breaks the match.
        /// </summary>
        Siegfried,
        Hildegard,
        Nassir,
        Vincent,
        Marianne,
        Louis,
        Lin,
        Jean,
        Siegfried_easy,
        Hildegard_easy,
        Nassir_easy,
        Vincent_easy,
        Marianne_easy,
        Louis_easy,
        Lin_easy,
        Jean_easy,
        Siegfried_hard,
        Hildegard_hard,
        Nassir_hard,
        Vincent_hard,
        Marianne_hard,
        Louis_hard,
        Lin_hard,
        Jean_hard,
    }
}
