/*
 * Turns one tournament document from the server, read through GameSparks GSData, into a tournament
 * snapshot with ranked player and guild lists. Its properties have private setters and are
 * assigned only in CreateFromGSData. That method first copies the basic fields and fills defaults
 * for optional keys. It then builds, sorts and numbers PlayerRanks, and only after that
 * GuildRanks. The order matters because guild exclusion counts each guild's members who are still
 * eligible in PlayerRanks and QuitterIds. The instance methods answer eligibility questions
 * against this same state.
 */
using System;
using System.Collections.Generic;
using GameSparks.Core;
using Common;
using Common.Net;

namespace Common.Net {
    public class TournamentInformation
    {
        public String Id { get; private set; }
        public String Name { get; private set; }
        public String Description { get; private set; }
        public HashSet<ExpansionsEnum> SelectedExpansions { get; private set; }
        public HashSet<string> SelectedScenarios { get; private set; }
        public int MinGamesToPlay { get; private set; }
        public int MaxGamesQuitByPlayer { get; private set; }
        public DateTime StartDate { get; private set; }
        public DateTime EndDate { get; private set; }
        public TournamentType TournamentType { get; private set; }
        public TournamentState TournamentState { get; private set; }
        public List<String> ParticipantIds { get; private set; }
        public List<String> QuitterIds { get; private set; } // Participants who left the tournament
        public int[] CoinRewards { get; private set; } // Number of coins won by first, second and third place.
        public int MinElo { get; private set; }
        public int MaxElo { get; private set; }
        public int MinLevel { get; private set; }
        public int MaxLevel { get; private set; }
        public int MinKarma { get; private set; }
        public float MinPercentageGuildMembersNeedToPlay { get; private set; }
        public int ParticipationFee { get; private set; }
        /// <summary>
        /// Filled only when the document has participantDetails; otherwise it stays empty and
        /// CanLocalPlayerPlay returns false.
        /// </summary>
        public List<TournamentPlayerRank> PlayerRanks = new List<TournamentPlayerRank>();
        /// <summary>
        /// Filled only for OPEN_GUILD tournaments whose document carries guildDetails.
        /// </summary>
        public List<TournamentGuildRank> GuildRanks = new List<TournamentGuildRank>();

        public static TournamentInformation CreateFromGSData(GSData data) {

            TournamentInformation tournamentInfo = new TournamentInformation();

            // Basic Data //
            GSData innerDataId = data.GetGSData("_id");
            // The id arrives as a nested object whose "$oid" entry holds the ObjectId string, in
            // extended-JSON form.
            tournamentInfo.Id = innerDataId.GetString("$oid");
            tournamentInfo.Name = data.GetString("name");
            tournamentInfo.Description = data.GetString("description");
            tournamentInfo.SelectedExpansions = new HashSet<ExpansionsEnum>();
            // The helper fills the set passed in from the "expansions" key, so the set must exist
            // before the call.
            Expansions.GetExpansionsHashSetFromGSData (data, tournamentInfo.SelectedExpansions, "expansions");
            List<string> scenarioIds = data.GetStringList("scenarios");
            tournamentInfo.SelectedScenarios = new HashSet<string>(scenarioIds);
            // Unlike the optional keys further down, these counts are read without a ContainsKey
            // check, so the document is expected to carry them.
            tournamentInfo.MinGamesToPlay = (int)data.GetInt("minGames");
            tournamentInfo.MaxGamesQuitByPlayer = (int)data.GetInt("maxGamesQuit");
            tournamentInfo.StartDate = GetDateTime(data.GetString("date_from"));
            tournamentInfo.EndDate = GetDateTime(data.GetString("date_to"));
            tournamentInfo.ParticipantIds = data.GetStringList("participantIds");
            // An absent quitterIds becomes an empty list, so the Contains calls in the exclusion
            // and play checks always have a list to search.
            if (data.ContainsKey("quitterIds")) {
                tournamentInfo.QuitterIds = data.GetStringList("quitterIds");
            } else {
                tournamentInfo.QuitterIds = new List<string>();
            }
            // Enum.Parse needs the exact member name; an unknown name throws ArgumentException.
            tournamentInfo.TournamentState = (TournamentState)Enum.Parse (typeof(TournamentState), data.GetString ("tournamentState"));
            tournamentInfo.TournamentType = (TournamentType)Enum.Parse (typeof(TournamentType), data.GetString ("tournamentType"));
            // An absent Elo, level or karma bound becomes -1, while an absent fee becomes 0.
            tournamentInfo.MinElo = data.ContainsKey("minElo") ? (int)data.GetInt("minElo") : -1;
            tournamentInfo.MaxElo = data.ContainsKey("maxElo") ? (int)data.GetInt("maxElo") : -1;
            tournamentInfo.MinLevel = data.ContainsKey("minLevel") ? (int)data.GetInt("minLevel") : -1;
            tournamentInfo.MaxLevel = data.ContainsKey("maxLevel") ? (int)data.GetInt("maxLevel") : -1;
            tournamentInfo.MinKarma = data.ContainsKey("minKarma") ? (int)data.GetInt("minKarma") : -1;
            tournamentInfo.ParticipationFee = data.ContainsKey("participationFee") ? (int)data.GetInt("participationFee") : 0;
            // Coins won
            if (data.ContainsKey("coinsWon")) {
                List<int> coinRewards = data.GetIntList("coinsWon");
                tournamentInfo.CoinRewards = new int[coinRewards.Count];
                for (int i=0; i<coinRewards.Count; ++i) {
                    tournamentInfo.CoinRewards[i] = coinRewards[i];
                }
            } else {
                tournamentInfo.CoinRewards = new int[] { 0, 0, 0 };
            }

            // Participant Details //
            if (data.ContainsKey("participantDetails")) {
                var participantDetails = data.GetGSDataList ("participantDetails");
                foreach (var detail in participantDetails) {
                    TournamentPlayerRank details = new TournamentPlayerRank ();
                    details.id = detail.GetString ("playerId");
                    details.name = detail.GetString ("playerName");
                    double? elo = detail.GetDouble ("tournamentStrength");
                    // A missing strength counts as 0. Math.Round rounds halves to even by default,
                    // so 1500.5 becomes 1500 and 1501.5 becomes 1502.
                    details.elo = (int)Math.Round (elo ?? 0d);
                    details.gamesPlayed = detail.ContainsKey("gamesPlayed") ? (int)detail.GetNumber("gamesPlayed") : 0;
                    details.gamesQuit = detail.ContainsKey("gamesQuit") ? (int)detail.GetNumber("gamesQuit") : 0;
                    tournamentInfo.PlayerRanks.Add (details);
                }
                // Sort the array by their tournamentStrength.
                tournamentInfo.PlayerRanks.Sort((a, b) => {
                    // Exclusion reads QuitterIds, MinGamesToPlay and MaxGamesQuitByPlayer, so this
                    // sort must stay after those are assigned.
                    bool aIsExcluded = tournamentInfo.IsPlayerExcludedFromRanklist(a);
                    bool bIsExcluded = tournamentInfo.IsPlayerExcludedFromRanklist(b);
                    if (aIsExcluded || bIsExcluded) {
                        if (aIsExcluded) {
                            return bIsExcluded ? 0 : 1; 
                        } else {
                            return -1;
                        }
                    }
                    return -a.elo.CompareTo(b.elo);
                });
                // Dense ranking: equal elos share a number and the next lower elo takes the next
                // number with no gap. For elos 1600, 1550, 1550, 1400 the ranks are 1, 2, 2, 3.
                // Excluded entries get -1, and because they were sorted last they never break the
                // sequence.
                int counter = 0;
                int lastRank = int.MaxValue;
                foreach (TournamentPlayerRank rank in tournamentInfo.PlayerRanks) {
                    if (tournamentInfo.IsPlayerExcludedFromRanklist(rank)) {
                        rank.rank = -1;
                        continue;
                    }
                    if (rank.elo < lastRank) {
                        counter++;
                        lastRank = rank.elo;
                    }
                    rank.rank = counter;
                }
            }

            // Guild Details //
            if (tournamentInfo.TournamentType == TournamentType.OPEN_GUILD && data.ContainsKey("guildDetails")) {
                // An absent threshold becomes 0. No non-negative ratio is below 0, so with 0 no
                // guild is excluded by this test.
                tournamentInfo.MinPercentageGuildMembersNeedToPlay = data.GetFloat ("minGuildMembersNeedToPlay") ?? 0;
                var guildDetails = data.GetGSDataList ("guildDetails");
                foreach (var detail in guildDetails) {
                    TournamentGuildRank rankDetails = new TournamentGuildRank ();
                    rankDetails.id = detail.GetString ("guildId");
                    rankDetails.name = detail.GetString ("guildName");
                    double? elo = detail.GetDouble ("tournamentStrength");
                    rankDetails.elo = (int)Math.Round (elo ?? 0d);
                    if (detail.ContainsKey("playerIds")) {
                        rankDetails.playerIds = detail.GetStringList("playerIds");
                    }
                    tournamentInfo.GuildRanks.Add(rankDetails);
                }
                // Sort the array by their tournamentStrength.
                tournamentInfo.GuildRanks.Sort((a, b) => {
                    bool aIsExcluded = tournamentInfo.IsGuildExcludedFromRanklist(a);
                    bool bIsExcluded = tournamentInfo.IsGuildExcludedFromRanklist(b);
                    if (aIsExcluded || bIsExcluded) {
                        if (aIsExcluded) {
                            return bIsExcluded ? 0 : 1; 
                        } else {
                            return -1;
                        }
                    }
                    return -a.elo.CompareTo(b.elo);
                });
                // Same dense numbering as for players, with -1 for excluded guilds.
                int counter = 0;
                int lastRank = int.MaxValue;
                foreach (TournamentGuildRank rank in tournamentInfo.GuildRanks) {
                    if (tournamentInfo.IsGuildExcludedFromRanklist(rank)) {
                        rank.rank = -1;
                        continue;
                    }
                    if (rank.elo < lastRank) {
                        counter++;
                        lastRank = rank.elo;
                    }
                    rank.rank = counter;
                }
            }

            return tournamentInfo;
        }

        /// <summary>
        /// A null rank counts as excluded. With MinGamesToPlay 3 and MaxGamesQuitByPlayer 1, a
        /// player with 5 games and 2 quits is excluded, while one with 3 games and 1 quit is
        /// ranked.
        /// </summary>
        public bool IsPlayerExcludedFromRanklist(TournamentPlayerRank rank) {
            if (rank == null) {
                return true;
            }
            return (QuitterIds.Contains(rank.id) // Players who left do not participate in the ranking
                    || rank.gamesPlayed < MinGamesToPlay
                    || rank.gamesQuit > MaxGamesQuitByPlayer);
        }

        /// <summary>
        /// Divides the guild's listed members that are found in PlayerRanks and not excluded by all
        /// listed members. With 4 ids listed, 3 found and 1 of those excluded, the ratio is 2/4 =
        /// 0.5; with a threshold of 0.6 the guild is excluded. Members missing from PlayerRanks
        /// count against the guild.
        /// </summary>
        public bool IsGuildExcludedFromRanklist(TournamentGuildRank rank) {
            if (rank == null) {
                return true;
            }
            var players = PlayerRanks.FindAll(p => rank.playerIds.Contains(p.id));
            players = players.FindAll(p => !IsPlayerExcludedFromRanklist(p));
            // With no listed members the float division gives NaN, which compares false, so such a
            // guild is not excluded.
            float playerPerc = (float)players.Count / (float)rank.playerIds.Count;
            return playerPerc < MinPercentageGuildMembersNeedToPlay;
        }

        /// <summary>
        /// Eligibility to play differs from eligibility to rank. The player must appear in
        /// PlayerRanks, be within the quit limit and not be in QuitterIds, but too few games played
        /// does not block play.
        /// </summary>
        public bool CanLocalPlayerPlay() {
            String myId = CommonNetworking.Instance.LocalPlayer.Details.Id;
            TournamentPlayerRank myRank = PlayerRanks.Find(p => p.id == myId);
            return (myRank != null
                    && myRank.gamesQuit <= MaxGamesQuitByPlayer 
                    && !QuitterIds.Contains(myId));
        }

        /// <summary>
        /// RoundtripKind keeps a trailing Z or an offset, so ToLocalTime converts from the right
        /// zone. A string with no zone parses as Unspecified, and ToLocalTime treats that as UTC. A
        /// null provider means the current culture.
        /// </summary>
        private static DateTime GetDateTime(String dateString) {
            return DateTime.Parse (dateString, null, global::System.Globalization.DateTimeStyles.RoundtripKind).ToLocalTime ();
        }
    };
}
