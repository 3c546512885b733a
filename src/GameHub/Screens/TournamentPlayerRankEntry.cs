using System.Collections.Generic;
using Common.Net;
using Common.Screens;
using UnityGameBase.Core.Globalization;

namespace GameHub.Screens
{
    /// <summary>
    /// Tournament player rank entry.
    /// </summary>
    public class TournamentPlayerRankEntry : BaseTournamentRankEntry<TournamentPlayerRank>
    {
        /// <summary>
        /// Gets the information as a string. You may use multiline strings (\n) here.
        /// </summary>
        /// <returns>The information.</returns>
        protected override string GetInfo()
        {
            // An excluded player gets every reason that applies, each on its own line. Other
            // players get their game count. If an excluded player matches none of the three
            // checks, the text stays empty.
            string infoText = string.Empty;
            if (info.IsPlayerExcludedFromRanklist(this.RankEntry))
            {
                // player has either not played enough games or has quit the tournament
                if (RankEntry.gamesPlayed < info.MinGamesToPlay)
                {
                    // The parameters are games played and games required, for example 2 and 5.
                    infoText += new LString("tournament_player_not_enough_games_played")
                        .Params(RankEntry.gamesPlayed, info.MinGamesToPlay);
                }

                // Quitting exactly the allowed number of games is not reported; only more than
                // that is.
                if (RankEntry.gamesQuit > info.MaxGamesQuitByPlayer)
                {
                    // The newline is added only after earlier text, so the result never starts
                    // with a blank line.
                    infoText = AddLinefeedIfNeeded(infoText);
                    infoText += new LString("tournament_player_quit_too_often")
                        .Params(RankEntry.gamesQuit, info.MaxGamesQuitByPlayer);
                }

                if (info.QuitterIds.Contains(RankEntry.id))
                {
                    infoText = AddLinefeedIfNeeded(infoText);
                    infoText += new LString("tournament_player_has_quit_tournament");
                }
            }
            else
            {
                infoText += new LString("tournament_player_has_played_x_games").Params(RankEntry.gamesPlayed);
            }

            return infoText;
        }

        /// <summary>
        /// An empty or null string is returned unchanged.
        /// </summary>
        static string AddLinefeedIfNeeded(string text)
        {
            if (!string.IsNullOrEmpty(text))
            {
                text += "\n";
            }

            return text;
        }

        /// <summary>
        /// Gets the context menu entries.
        /// </summary>
        /// <returns>The context menu entries.</returns>
        protected override List<ContextMenuEntryVO> GetContextMenuEntries()
        {
            return new List<ContextMenuEntryVO>()
            {
                new ContextMenuEntryVO("contextmenu_view_player", OnShowElementProfile)
            };
        }
    }
}
