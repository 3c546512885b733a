/*
 * Guild row in a tournament ranking. Its tooltip reports the guild's progress from the members
 * whose player ranks count. If the guild is excluded from the ranklist, that count is set against
 * the member total and the required percentage; otherwise it is given with the games those members
 * played. Its context menu has a single entry for showing the guild.
 */
using System;
using System.Collections.Generic;
using Common.Net;
using Common.Screens;
using UnityGameBase.Core.Globalization;

namespace GameHub.Screens
{
    public class TournamentGuildRankEntry : BaseTournamentRankEntry<TournamentGuildRank>
    {
        protected override string GetInfo()
        {
            var guild = this.info.GuildRanks.Find((TournamentGuildRank g) => g.id == this.RankEntry.id);

            // Members are matched by player id. Only members with a player rank in this tournament
            // are taken, and of those only the ones not excluded from the ranklist are counted.
            List<TournamentPlayerRank> guildPlayersRanksPlayed = this.info.PlayerRanks.FindAll((TournamentPlayerRank p) => guild.playerIds.Contains(p.id));
            List<TournamentPlayerRank> guildPlayersRanksPlayedAndCounted = guildPlayersRanksPlayed.FindAll(p => !this.info.IsPlayerExcludedFromRanklist(p));

            if (this.info.IsGuildExcludedFromRanklist(this.RankEntry))
            {
                int numMembers = guild.playerIds.Count;
                // The required fraction becomes a whole percent by truncation: 0.75 gives 75, and
                // 0.555 gives 55.
                int percentageThreashold = (int) (this.info.MinPercentageGuildMembersNeedToPlay * 100);
                string guildPlayerProgress = new LString("tournament_guild_not_enough_players_played").Params(guildPlayersRanksPlayedAndCounted.Count, numMembers, percentageThreashold);
                return guildPlayerProgress;
            }
            else
            {
                int playedGames = 0;
                // Example: two counted members with 4 and 6 games give the parameters 2 and 10.
                foreach (TournamentPlayerRank playerRank in guildPlayersRanksPlayedAndCounted)
                {
                    playedGames += playerRank.gamesPlayed;
                }
                string guildPlayerInfo = new LString("tournament_guild_has_played_x_games").Params(guildPlayersRanksPlayedAndCounted.Count, playedGames);
                return guildPlayerInfo;
            }
        }


        protected override List<ContextMenuEntryVO> GetContextMenuEntries()
        {
            var menu = new List<ContextMenuEntryVO>();
            menu.Add(new ContextMenuEntryVO("guild_show_guild", this.OnShowElementProfile));
            return menu;
        }
    }
}
