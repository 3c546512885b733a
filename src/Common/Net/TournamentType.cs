namespace Common.Net
{
    /// <summary>
    /// The server's "tournamentType": a tournament of players or of guilds.
    /// </summary>
    public enum TournamentType
    {
        OPEN,
        /// <summary>
        /// ServerStatistics reads guild tournament stats only for OPEN_GUILD.
        /// </summary>
        OPEN_GUILD,
    }

    /// <summary>
    /// The server's "tournamentState".
    /// </summary>
    public enum TournamentState
    {
        ISSUED,
        RUNNING,
        COMPLETED,
    }
}
