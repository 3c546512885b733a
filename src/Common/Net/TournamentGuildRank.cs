using System.Collections.Generic;

namespace Common.Net
{
    /// <summary>
    /// Representation of guild tournament rank.
    /// </summary>
    public class TournamentGuildRank : BaseTournamentRank
    {
        /// <summary>
        /// A list of player ids in the guild
        /// </summary>
        public List<string> playerIds = new List<string>();
    }
}
