using Cyrevio.GameLogic.Utilities;
using GameSparks.Core;
using System;
using System.Collections.Generic;
using Cyrevio.GameLogic.Rules;
using UnityEngine;

namespace Common.Net.PlayerStatistics
{

    /// <summary>
    /// Container class for server statistics used in stats view.
    /// This class is a singleton.
    /// </summary>
    /// 
    /// <remarks>
    /// An empty container is created that only contains the local player and the xp. 
    /// This "empty" container is necessary for game types that do not get player
    /// statistics from the GameSparks server, lile AI games and the platform pass and play.
    /// </remarks>
    public class ServerStatistics
    {
        private ServerStatistics()
            : base()
        {
            // do nothing
        }

        /// <summary>
        /// Current player statistics.
        /// </summary>
        public static ServerStatistics CurrentServerStats { get; private set; }

        /// <summary>
        /// List of statistic containers for all players playing the game.
        /// </summary>
        public List<StatsForPlayer> AllPlayersStats { get; private set; }

        /// <summary>
        /// List of all guilds stats.
        /// </summary>
        public List<StatsForGuild> GuildStats { get; private set; }

        /// <summary>
        /// Statistics container for local player only.
        /// </summary>
        /// <remarks>
        /// It contains GameSparks server statistics information for the local player only.
        /// </remarks>
        public StatsForPlayer LocalPlayersStats { get; private set; }

        /// <summary>
        /// Guild stats of tournament.
        /// </summary>
        public StatsForGuild LocalPlayersGuildStats { get; private set; }

        /// <summary>
        /// Gets a value indicating if this is a tournament game.
        /// </summary>
        public bool IsTournament
        {
            get
            {
                return TournamentInfo != null;
            }
        }

        /// <summary>
        /// Gets the tournament information for updating the UI. May be null if this is no tournament
        /// see <see cref="IsTournament"/>
        /// </summary>
        public TournamentInformation TournamentInfo { get; private set; }

        /// <summary>
        /// Creates a <see cref="ServerStatistics"/> from GS data received from server.
        /// </summary>
        /// <param name="scriptData"></param>
        /// <returns>The <see cref="ServerStatistics"/> instance.</returns>
        /// <remarks>This method accesses the fields of <see cref="CurrentServerStats"/>
        /// and sets the structure of the data received from GameSparks server.</remarks>
        public static ServerStatistics CreatePlayerStatsListFromScriptData(GSData scriptData)
        {
            // Every factory replaces the static instance. Callers holding the previous instance
            // keep the old data, and CurrentServerStats only ever shows the latest parse.
            CurrentServerStats = new ServerStatistics();
            CurrentServerStats.AllPlayersStats = new List<StatsForPlayer>();
            CurrentServerStats.GuildStats = new List<StatsForGuild>();

            // maybe the gs data is null
            // in this case there should be no statistics available
            // and only the local player with the XP info
            if (scriptData != null && scriptData.ContainsKey("win_lose"))
            {
                List<GSData> playersWithStatsGS = scriptData.GetGSDataList("win_lose");

                // Only the entry whose playerId equals the logged-in user gets xp, coins and karma
                // and becomes LocalPlayersStats. If no entry matches, LocalPlayersStats stays null
                // in this branch. If several match, the last one wins.
                string myId = CommonNetworking.Instance.LocalPlayer.LoggedInUserId;

                foreach (GSData gsData in playersWithStatsGS)
                {
                    var playerStatsContainer = new StatsForPlayer();

                    playerStatsContainer.PlayerId = gsData.GetString("playerId");
                    playerStatsContainer.EloIncrease = gsData.GetFloat("increaseElo") ?? 0.0f;
                    // A player without "eloBefore" is shown as starting from 1000.
                    playerStatsContainer.EloBefore = gsData.GetFloat("eloBefore") ?? 1000.0f;

                    if (playerStatsContainer.PlayerId == myId)
                    {
                        int xpEarned = gsData.GetInt("xpEarned") ?? 0;
                        playerStatsContainer.XpEarned = xpEarned;
                        int coins = gsData.GetInt("coinsEarned") ?? 0;
                        playerStatsContainer.CoinsEarned = coins;
                        int newKarma = gsData.GetInt("karma") ?? 0;
                        playerStatsContainer.NewKarma = newKarma;
                        
                        CurrentServerStats.LocalPlayersStats = playerStatsContainer;
                    }

                    CurrentServerStats.AllPlayersStats.Add(playerStatsContainer);
                }

                // tournament stats
                if (scriptData.ContainsKey("tournament"))
                {
                    // TournamentInfo is set before both loops because player and guild ranks are
                    // looked up in its PlayerRanks and GuildRanks.
                    CurrentServerStats.TournamentInfo = TournamentInformation.CreateFromGSData(scriptData.GetGSData("tournament"));

                    List<GSData> winLosePlayerTourns = scriptData.GetGSDataList("tournament_win_lose");
                    foreach (GSData gsData in winLosePlayerTourns)
                    {
                        string playerId = gsData.GetString("playerId");
                        var playerStatsContainer = CurrentServerStats.AllPlayersStats.Find(p => p.PlayerId == playerId);
                        playerStatsContainer.TournamentEloIncrease = gsData.GetFloat("increaseTournamentStrength") ?? 0.0f;
                        float tournamentStrength = gsData.GetFloat("tournamentStrength") ?? 1000.0f;
                        // Math.Round rounds halves to the even number: 1000.5 gives 1000, 1001.5
                        // gives 1002.
                        playerStatsContainer.NewTournamentElo = (int)Math.Round(tournamentStrength);
                        
                        // find rank
                        var tournamentRank = CurrentServerStats.TournamentInfo.PlayerRanks.Find(p => p.id == playerId);
                        // -1 marks a player who has no entry in the tournament's rank list.
                        playerStatsContainer.TournamentRank = tournamentRank != null ? tournamentRank.rank : -1; 
                    }

                    // if tournament is OPEN_GUILD, also read guild stats
                    if (CurrentServerStats.TournamentInfo.TournamentType == TournamentType.OPEN_GUILD && scriptData.ContainsKey("tournament_guild_win_lose"))
                    {
                        // The local player's guild is found once, as the first guild rank whose
                        // playerIds contain the local id. Its stats are picked out of the loop
                        // below by GuildId.
                        var localPlayersTourGuildRank = CurrentServerStats.TournamentInfo.GuildRanks.Find(g => (g.playerIds.Contains(myId)));

                        List<GSData> winLoseGuilds = scriptData.GetGSDataList("tournament_guild_win_lose");
                        foreach (GSData gsData in winLoseGuilds)
                        {
                            var guildStats = new StatsForGuild();
                            guildStats.GuildId = gsData.GetString("guildId");
                            guildStats.GuildName = gsData.GetString("guildName");
                            // This reads "lastTournamentStrengthIncrease", unlike the player
                            // entries, which read "increaseTournamentStrength".
                            guildStats.TournamentEloIncrease = gsData.GetNumber("lastTournamentStrengthIncrease") ?? 0.0f;
                            float tournamentStrength = gsData.GetFloat("tournamentStrength") ?? 1000.0f;
                            guildStats.NewTournamentElo = (int)Math.Round(tournamentStrength);

                            // find rank
                            var tournamentRank = CurrentServerStats.TournamentInfo.GuildRanks.Find(g => g.id == guildStats.GuildId);
                            // -1 marks a guild missing from GuildRanks.
                            guildStats.TournamentRank = tournamentRank != null ? tournamentRank.rank : -1;

                            CurrentServerStats.GuildStats.Add(guildStats);

                            // save local players tournamnet guild stats
                            if (localPlayersTourGuildRank != null && localPlayersTourGuildRank.id == guildStats.GuildId)
                            {
                                CurrentServerStats.LocalPlayersGuildStats = guildStats;
                            }
                        }
                    }

                }
            }
            else
            {
                // if we dont find win_lose in the script data there probably is no information
                // besides the received coins
                CurrentServerStats.LocalPlayersStats = new StatsForPlayer();

                if (scriptData != null)
                {
                    // These keys are read from the top level of scriptData, not from a per-player
                    // entry.
                    int xpEarned = scriptData.GetInt("xpEarned") ?? 0;
                    CurrentServerStats.LocalPlayersStats.XpEarned = xpEarned;
                    int coins = scriptData.GetInt("coinsEarned") ?? 0;
                    CurrentServerStats.LocalPlayersStats.CoinsEarned = coins;
                    int newKarma = scriptData.GetInt("karma") ?? 0;
                    CurrentServerStats.LocalPlayersStats.NewKarma = newKarma;
                }
            }

            return CurrentServerStats;
        }

        /// <summary>
        /// Creates a <see cref="StatsForPlayer"/> from GS data.
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        /// <remarks>The return value is stored in the structure of <see cref="CurrentServerStats"/> as 
        /// <see cref="LocalPlayersStats"/>.</remarks>
        public static StatsForPlayer CreateLocalPlayerStatsFromGSData(GSData data)
        {
            // create a new empty structure
            CreateEmpty();

            int xpEarned = data.GetInt("xpEarned") ?? 0;
            CurrentServerStats.LocalPlayersStats.XpEarned = xpEarned;

            CurrentServerStats.LocalPlayersStats.EloIncrease = data.GetFloat("increaseElo") ?? 1000.0f;
            CurrentServerStats.LocalPlayersStats.EloBefore = data.GetFloat("eloBefore") ?? 1000.0f;

            // A missing "karma" gives 0, overwriting the initial 5 set by CreateEmpty.
            int newKarma = data.GetInt("karma") ?? 0;
            CurrentServerStats.LocalPlayersStats.NewKarma = newKarma;

            return CurrentServerStats.LocalPlayersStats;
        }
        
        /// <summary>
        /// Creates an empty fresh new instance.
        /// </summary>
        /// <returns>A new empty instance.</returns>
        /// <remarks>
        /// This method can be used to display local player GS infos only. 
        /// It will create a structure with zero values for xp and coins.
        /// </remarks>
        public static ServerStatistics CreateEmpty()
        {
            // empty instance
            CurrentServerStats = new ServerStatistics();

            // create local player with zero xp for statistics view in most cases if it is not loaded

            CurrentServerStats.LocalPlayersStats = new StatsForPlayer();
            CurrentServerStats.LocalPlayersStats.XpEarned = 0;
            CurrentServerStats.LocalPlayersStats.CoinsEarned = 0;
            // in most cases the current karma is set by the statistics view, this is only initial
            CurrentServerStats.LocalPlayersStats.NewKarma = 5;

            return CurrentServerStats;
        }

        /// <summary>
        /// Statistics container for a player.
        /// </summary>
        public class StatsForPlayer
        {

            public StatsForPlayer()
            {
                // do nothing
            }

            public string PlayerId { get; set; }

            public int XpEarned { get; set; }

            public int CoinsEarned { get; set; }

            public int NewKarma { get; set; }

            public float EloBefore { get; set; }

            public float EloIncrease { get; set; }

            public int NewTournamentElo { get; set; }

            public float TournamentEloIncrease { get; set; }

            /// <summary>
            /// This is -1 when the player is absent from the tournament ranks, and 0 when no
            /// tournament data was read.
            /// </summary>
            public int TournamentRank { get; set; }
        }

        /// <summary>
        /// Statistics container for a guild in tournament.
        /// </summary>
        public class StatsForGuild
        {
            public StatsForGuild()
            {
                // do nothing
            }

            public string GuildId { get; set; }

            public string GuildName { get; set; }

            public int NewTournamentElo { get; set; }

            public float TournamentEloIncrease { get; set; }

            /// <summary>
            /// This is -1 when the guild is absent from GuildRanks.
            /// </summary>
            public int TournamentRank { get; set; }
        }
    }
}
