/*
 * Adds per-player played and quit game counts to the shared rank fields.
 */
using UnityEngine;


namespace Common.Net {
    public class TournamentPlayerRank : BaseTournamentRank {
        public int gamesPlayed;
        public int gamesQuit;
    }
}
