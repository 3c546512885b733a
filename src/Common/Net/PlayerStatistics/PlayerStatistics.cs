/*
 * Builds the rows of the multiplayer player list from the in-game state of a delayed controller
 * event and the lobby's player details. CreatePlayerStatistics makes one entry per in-game player,
 * sorts the entries by victory points, gives them ranks and then publishes the list through the
 * static CurrentPlayerStatistics, replacing any earlier list. GetMaxValues scans such a list for
 * the highest value in each category. GetVictoryCardsPoints supplies the card-based victory points
 * that GetMaxValues compares, choosing the rule by expansion.
 */
using System;
using System.Collections.Generic;
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Utilities;
using Cyrevio.GameLogic.Rules;
using Common.GameLogic.Controllers;
using Common.Net.PlayerStatistics;

namespace Common.Net
{
    namespace PlayerStatistics
    {
        /// <summary>
        /// Container for player statistics used for displaying the multi player player list.
        /// </summary>
        public class PlayerStatistics
        {
            /// <summary>
            /// Lobby details of the player whose Index matches this entry's in-game position, or
            /// null when the lobby list has no such player.
            /// </summary>
            public PlayerDetails details;
            /// <summary>
            /// Position of the player in the in-game player list, which stays fixed when the list
            /// is later sorted by victory points.
            /// </summary>
            public int index;
            /// <summary>
            /// Dense rank starting at 1, filled in only after sorting, so tied players share a
            /// rank.
            /// </summary>
            public int rank;
            public int defenderOfCyrevioPoints;
            public int armySize;
            public int islandPoints;
            public int victoryPoints;
            public int roadsBuilt;
            public PlayerStatisticState statisticState;

            /// <summary>
            /// Current player statistics of this lobby.
            /// </summary>
            public static List<PlayerStatistics> CurrentPlayerStatistics { get; private set; }

            public PlayerStatistics()
            {
                // do nothing
            }

            /// <summary>
            /// Creates the player statistics from ingame delayed event and the playerslist from the lobby.
            /// </summary>
            /// <param name="delayedEvent"></param>
            /// <param name="playersList"></param>
            public static void CreatePlayerStatistics(DelayedControllerEvent delayedEvent, List<PlayerDetails> playersList)
            {
                var playerStats = new List<PlayerStatistics>();
                playerStats.Clear();

                // One entry is built per in-game player state, so the lobby list holding more or
                // fewer players does not change the count.
                List<CyrevioPlayerState> ingamePlayerStats = delayedEvent.CyrevioGameState.Player;
                for (int i = 0; i < ingamePlayerStats.Count; i++)
                {
                    CyrevioPlayerState ingamePlayerStat = ingamePlayerStats[i];
                    // instantiate the player stats
                    var playerStat = new PlayerStatistics();
                    // Find returns null when no lobby player has this Index, which leaves details
                    // null for this entry.
                    playerStat.details = playersList.Find(p => p.Index == ingamePlayerStats.IndexOf(ingamePlayerStat));
                    playerStat.index = i;
                    playerStat.armySize = BaseCheckLargestArmyRule.GetArmySizeOfPlayer(delayedEvent.CyrevioGameState, i);
                    playerStat.victoryPoints = CyrevioGameUtils.GetVictoryPointsForCurrentExpansion(i, delayedEvent.CyrevioGameState, true, -1);
                    playerStat.statisticState = delayedEvent.CyrevioGameState.StatisticState.PlayerStatistics[i];
                    // The nullable inventory counters fall back to 0 when they are unset.
                    playerStat.defenderOfCyrevioPoints = ingamePlayerStat.Inventory.DefenderOfCyrevioPoints ?? 0;
                    playerStat.islandPoints = ingamePlayerStat.Inventory.IslandPoints ?? 0;
                    playerStat.roadsBuilt = BaseCheckLongestRoadRule.CalculateRoadLengthOfPlayer(delayedEvent.CyrevioGameState, i);

                    playerStats.Add(playerStat);
                }
                // sort player stats by victory points
                playerStats.Sort((s1, s2) => s2.victoryPoints.CompareTo(s1.victoryPoints));
                // The rank goes up by one only when the victory points drop below those of the
                // previous entry, so 10, 10, 8 and 5 points give ranks 1, 1, 2 and 3. Starting
                // prevVPs at int.MaxValue lets the first entry take rank 1.
                int rank = 0; // ranks begin at 1
                int prevVPs = int.MaxValue;
                foreach (PlayerStatistics statsForPlayer in playerStats)
                {
                    // if the victory points of the player was lower as the previous player in the sorted list
                    // we can count this player one rank higher as the previous
                    if(statsForPlayer.victoryPoints < prevVPs)
                    {
                        prevVPs = statsForPlayer.victoryPoints;
                        rank++;
                    }
                    statsForPlayer.rank = rank;
                }

                // The static list is replaced as a whole, so code that kept the earlier list still
                // sees the old values.
                CurrentPlayerStatistics = playerStats;
            }

            /// <summary>
            /// Each ref maximum is only ever raised, and only by a positive value. The caller's
            /// starting values therefore act as floors, and a category in which every player has 0
            /// keeps its starting value. Under the CaK rules only defender points are compared and
            /// army size is left untouched; under all other rules it is the reverse.
            /// </summary>
            public static void GetMaxValues(DelayedControllerEvent delayed, List<PlayerStatistics> playerStats, 
                ref int maxRoads, ref int maxIslands, ref int maxVictoryCards, ref int maxDefenders, ref int maxArmySize)
            {
                var ruleID = delayed.CyrevioGameState.StaticState.RuleId;
                // At most four entries are examined. Entries after the fourth are ignored, and the
                // Count check skips positions that shorter lists do not have.
                for (int i = 0; i < 4; i++)
                {
                    if (i < playerStats.Count)
                    {
                        var st = playerStats[i];
                        if (CyrevioGameUtils.IsCakOrCakSfExpansion(ruleID))
                        {
                            // in CaK the max prior is defenders
                            if (st.defenderOfCyrevioPoints > 0 && maxDefenders < st.defenderOfCyrevioPoints)
                            {
                                maxDefenders = st.defenderOfCyrevioPoints;
                            }
                        }
                        else
                        {
                            if (st.armySize > 0 && maxArmySize < st.armySize)
                            {
                                maxArmySize = st.armySize;
                            }
                        }
                        
                        if (st.islandPoints > 0 && maxIslands < st.islandPoints)
                        {
                            maxIslands = st.islandPoints;
                        }

                        // Victory-card points are not stored in the entry, so they are recomputed
                        // from the game state, using i as the player index.
                        int vc = GetVictoryCardsPoints(delayed, i);
                        if (vc > 0 && maxVictoryCards < vc)
                        {
                            maxVictoryCards = vc;
                        }

                        int roads = st.roadsBuilt;
                        if (roads > 0 && maxRoads < roads)
                        {
                            maxRoads = roads;
                        }
                    }
                }
            }

            /// <summary>
            /// Calculates the victory points for a player from all development cards
            /// based on the current rule.
            /// </summary>
            /// <param name="delayedEvent"></param>
            /// <param name="playerIdx"></param>
            /// <returns>The victory point amount from all development cards.</returns>
            public static int GetVictoryCardsPoints(DelayedControllerEvent delayedEvent, int playerIdx)
            {
                int victoryPoints = 0;
                var state = delayedEvent.CyrevioGameState;
                var ruleID = state.StaticState.RuleId;
                // CaK and CaK-Sf games count victory points from progress cards. Every other rule
                // counts victory points from development cards.
                if (CyrevioGameUtils.IsCakOrCakSfExpansion(ruleID))
                {
                    victoryPoints = CakVictoryPointsRule.GetProgressCardVictoryPoints(playerIdx, state);
                }
                else
                {
                    victoryPoints = BaseVictoryPointsRule.GetDevCardVictoryPoints(playerIdx, state);
                }

                return victoryPoints;
            }
        }
    }

}
