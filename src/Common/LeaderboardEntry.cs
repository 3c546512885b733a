/*
 * Turns leaderboard rows from GameSparks responses into LeaderboardEntry values holding an id, a
 * display name, a rounded Elo, a rank and a games-played count. There are three ways in: standard
 * leaderboard data, which can read team identity instead of user identity; around-me data; and a
 * script-data list stored under a key the caller names. For the first two, the list builder loops
 * over the rows and hands each one to its single-row twin, while the custom builder maps rows
 * inline. Each builder falls back to an Elo of 1000 and a rank of 0 when those values are missing.
 */
using System.Collections.Generic;

using GameSparks.Api.Responses;
using GameSparks.Core;
using Common.Unity.DistributeEntries;

namespace Common
{
    /// <summary>
    /// Describes a entry on the leaderboard
    /// </summary>
    public class LeaderboardEntry : IEntryDataObject
    {
        /// <summary>
        /// The factories start from this empty instance and fill it in through the private setters.
        /// </summary>
        public LeaderboardEntry()
        {
        }

        /// <summary>
        /// The games-played count defaults to 0 when the caller leaves it out.
        /// </summary>
        public LeaderboardEntry(string id, string name, int elo, long rank, int gamesPlayed = 0)
        {
            Id = id;
            Name = name;
            Elo = elo;
            Rank = rank;
            GamesPlayed = gamesPlayed;
        }

        #region GSEntryData contract
        /// <summary>
        /// Entries are keyed by Id, which is the user id or, for team boards, the team id.
        /// </summary>
        public string EntryId
        {
            get { return Id; }
        }
        #endregion

        public string Id { get; private set; }

        public string Name { get; private set; }

        /// <summary>
        /// The actual Elo value
        /// </summary>
        public int Elo { get; private set; }

        /// <summary>
        /// The rank in the leaderboard.
        /// </summary>
        public long Rank { get; private set; }

        /// <summary>
        /// number of games played
        /// </summary>
        public int GamesPlayed { get; private set; }

        /// <summary>
        /// The output keeps the order of data, and an empty input gives an empty list.
        /// </summary>
        public static List<LeaderboardEntry> CreateFromLeaderboardDataResponse(GSEnumerable<LeaderboardDataResponse._LeaderboardData> data, string eloKey = "ELO", string gamesPlayedKey = "INCREASE", bool isTeamLeaderboard = false)
        {
            List<LeaderboardEntry> entries = new List<LeaderboardEntry>();

            foreach (LeaderboardDataResponse._LeaderboardData leaderboardPlayerData in data)
            {
                LeaderboardEntry entry = CreateFromLeaderboardDataResponse(leaderboardPlayerData, eloKey, gamesPlayedKey, isTeamLeaderboard);

                entries.Add(entry);
            }

            return entries;
        }

        public static LeaderboardEntry CreateFromLeaderboardDataResponse(LeaderboardDataResponse._LeaderboardData data, string eloKey = "ELO", string gamesPlayedKey = "INCREASE", bool isTeamLeaderboard = false)
        {
            LeaderboardEntry entry = new LeaderboardEntry();

            // Team boards keep their identity in BaseData under "teamId" and "teamName" rather
            // than in the user fields.
            if (isTeamLeaderboard)
            {
                entry.Id = data.BaseData.GetString("teamId");
                entry.Name = data.BaseData.GetString("teamName");
            }
            else
            {
                entry.Id = data.UserId;
                entry.Name = data.UserName;
            }

            // A missing rank becomes 0.
            entry.Rank = data.Rank.GetValueOrDefault();

            // Round here as our "ELO" that we increase can be decimal with randomness to prevent ties
            double elo = data.BaseData.GetDouble(eloKey).GetValueOrDefault(1000);
            // Math.Round rounds halves to the nearest even number, so 1500.5 becomes 1500 and
            // 1501.5 becomes 1502, while a missing value stays at 1000.
            entry.Elo = (int)System.Math.Round(elo);

            entry.GamesPlayed = (int)data.GetNumberValue(gamesPlayedKey); // NUMBER_PLAYED

            return entry;
        }
        public static List<LeaderboardEntry> CreateFromAroundMeLeaderbordResponse(GSEnumerable<AroundMeLeaderboardResponse._LeaderboardData> data, string eloKey = "ELO", string gamesPlayedKey = "INCREASE")
        {
            List<LeaderboardEntry> entries = new List<LeaderboardEntry>();

            foreach (AroundMeLeaderboardResponse._LeaderboardData leaderboardPlayerData in data)
            {
                LeaderboardEntry entry = CreateFromAroundMeLeaderbordResponse(leaderboardPlayerData, eloKey, gamesPlayedKey);

                entries.Add(entry);
            }

            return entries;
        }

        /// <summary>
        /// Around-me rows are always read as users, because this builder has no team option.
        /// </summary>
        public static LeaderboardEntry CreateFromAroundMeLeaderbordResponse(AroundMeLeaderboardResponse._LeaderboardData data, string eloKey = "ELO", string gamesPlayedKey = "INCREASE")
        {
            LeaderboardEntry entry = new LeaderboardEntry();

            entry.Id = data.UserId;
            entry.Name = data.UserName;
            entry.Rank = data.Rank.GetValueOrDefault();

            // Round here as our "ELO" that we increase can be decimal with randomness to prevent ties
            double elo = data.BaseData.GetDouble(eloKey).GetValueOrDefault(1000);
            entry.Elo = (int)System.Math.Round(elo);

            entry.GamesPlayed = (int)data.GetNumberValue(gamesPlayedKey); // NUMBER_PLAYED

            return entry;
        }

        /// <summary>
        /// Returns an empty list when scriptData has no leaderboardsKey entry.
        /// </summary>
        public static List<LeaderboardEntry> CreateFromCustomResponse(GSData scriptData, string leaderboardsKey, string eloKey = "ELO", string gamesPlayedKey = "INCREASE")
        {
            List<LeaderboardEntry> entries = new List<LeaderboardEntry>();

            if (scriptData.ContainsKey(leaderboardsKey))
            {
                List<GSData> leaderboardData = scriptData.GetGSDataList(leaderboardsKey);
                foreach (GSData leaderboardPlayerData in leaderboardData)
                {
                    LeaderboardEntry entry = new LeaderboardEntry();

                    entry.Id = leaderboardPlayerData.GetString("userId");
                    entry.Name = leaderboardPlayerData.GetString("userName");
                    // The rank is read as an int and widened to long, and it falls back to 0 when
                    // missing.
                    entry.Rank = leaderboardPlayerData.GetInt("rank").GetValueOrDefault(0);

                    // Round here as our "ELO" that we increase can be decimal with randomness to prevent ties
                    double elo = leaderboardPlayerData.GetDouble(eloKey).GetValueOrDefault(1000);
                    entry.Elo = (int)System.Math.Round(elo);

                    // A missing games-played number counts as 0.
                    entry.GamesPlayed = (int)leaderboardPlayerData.GetNumber(gamesPlayedKey).GetValueOrDefault(0); // NUMBER_PLAYED

                    entries.Add(entry);
                }
            }

            return entries;
        }
    }
}
