namespace Common.Net
{
    /// <summary>
    /// Base representation of a tournament rank.
    /// </summary>
    public class BaseTournamentRank
    {
        /// <summary>
        /// Name of the guild or player.
        /// </summary>
        public string name;

        /// <summary>
        /// Id of guild or player.
        /// </summary>
        public string id;
        
        /// <summary>
        /// The rank gained in the tournament.
        /// </summary>
        public int rank;

        /// <summary>
        /// The used strength in tournament.
        /// </summary>
        public int elo;
    }
}
