/*
 * Turns the end state of a game into the payloads and lookup values sent for server statistics.
 * GetWinLoseStatsFromCommonGameActionState pairs each in-game player with its lobby details, ranks
 * the players by victory points and wraps the resulting rows in a GSData under "win_lose".
 * GetWinLoseStatsForRivals builds the same kind of payload for a two-player game, using only the
 * index of the winner. GetExpansionFromDelayedEvent and GetCurrentMapName supply the expansion and
 * the map that the game was played with.
 */
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Utilities;
using Common.GameLogic.Controllers;
using GameSparks.Core;
using System;
using System.Collections.Generic;
using Cyrevio.GameLogic.Rules;
using UnityEngine;
using Common.Unity;

namespace Common.Net.PlayerStatistics
{
    /// <summary>
    /// Utilities for obtaining statistics data formedOS to the gamesparks server
    /// </summary>
    public class StatisticsUtils
    {

        /// <summary>
        /// Holds the data for one player while it is gathered, so that the players can be sorted by
        /// victorypoints before their ranks are assigned.
        /// </summary>
        private class Player
        {
            public string communicationId;
            public string id;
            public int victorypoints;
        }

        /// <summary>
        /// Gets WinLoseStatistics which include ranks
        /// </summary>
        /// <param name="delayedEvent"></param>
        /// <param name="playersList"></param>
        public static GSData GetWinLoseStatsFromCommonGameActionState(DelayedControllerEvent delayedEvent, List<PlayerDetails> playersList)
        {
            List<CyrevioPlayerState> playerStates = delayedEvent.CyrevioGameState.Player;
            List<Dictionary<string, object>> playersWithRank = new List<Dictionary<string, object>>();


            List<Player> pr = new List<Player>();


            for (int idx = 0; idx < playerStates.Count; idx++)
            {
                var player = new Player();

                // Players without matching lobby details are logged and left out, so they get no
                // row and take up no rank.
                PlayerDetails playerDetails = playersList.Find(p => p.Index == idx);
                if (playerDetails != null)
                {
                    player.id = playerDetails.Id;
                    player.victorypoints = CyrevioGameUtils.GetVictoryPointsForCurrentExpansion(idx,
                    delayedEvent.CyrevioGameState, true, -1);
                    // The communication id is read from the common game state at the same player
                    // index.
                    player.communicationId = delayedEvent.GameState.CommonPlayerStates[playerDetails.Index].CommunicationId;
                    pr.Add(player);
                }
                else
                {
                    Debug.logger.LogError("WinLoseStatistics", "No PlayerDetails found for player idx: " + idx);
                }
            }

            // sort list by victorypoints
            pr.Sort((a, b) => (b.victorypoints.CompareTo(a.victorypoints)));

            // Uses the same dense ranking as the player list: equal victory points share a rank,
            // and the next lower total gets the following rank, so 9, 7, 7 and 4 give ranks 1, 2,
            // 2 and 3.
            int prev = int.MaxValue;
            int rank = 0;
            foreach (var item in pr)
            {
                if(item.victorypoints < prev)
                {
                    prev = item.victorypoints;
                    rank = rank + 1;
                }

                // Each row carries playerId, playerComId, rank and vp, and the rows are added in
                // rank order.
                Dictionary<string, object> win_loseDictionary = new Dictionary<string, object>();

                win_loseDictionary.Add("playerId", item.id);

                win_loseDictionary.Add("playerComId", item.communicationId);
                win_loseDictionary.Add("rank", rank);
                win_loseDictionary.Add("vp", item.victorypoints);
                playersWithRank.Add(win_loseDictionary);
            }            

            // All rows go into one list under the single key "win_lose".
            GSData scriptData = new GSData(new Dictionary<string, object>()
                    {
                        { "win_lose", playersWithRank }
                    });
            return scriptData;
        }

        /// <summary>
        /// Gets the expansion from the rule id of the current started ingame.
        /// </summary>
        /// <param name="delayedEvent"></param>
        /// <returns></returns>
        /// <remarks>Acts like a converter for 2 representations.</remarks>
        public static ExpansionsEnum GetExpansionFromDelayedEvent(DelayedControllerEvent delayedEvent)
        {
            var ruleId = delayedEvent.CyrevioGameState.StaticState.RuleId;
            var expansionId = CyrevioGameUtils.GetExpansionId(ruleId);
            // CyrevioCak and CyrevioCakSea both map to CyrevioCitiesAndKnights, and any expansion
            // id not listed here maps to None.
            switch (expansionId)
            {
                case CyrevioGameUtils.ExpansionId.CyrevioBase:
                    return ExpansionsEnum.CyrevioBaseGame;

                case CyrevioGameUtils.ExpansionId.CyrevioBaseSea:
                    return ExpansionsEnum.CyrevioSeafarer;

                case CyrevioGameUtils.ExpansionId.CyrevioCak:
                    return ExpansionsEnum.CyrevioCitiesAndKnights;

                case CyrevioGameUtils.ExpansionId.CyrevioCakSea:
                    return ExpansionsEnum.CyrevioCitiesAndKnights;

                case CyrevioGameUtils.ExpansionId.RivalsBase:
                    return ExpansionsEnum.RivalsBaseGame;

                default:
                    return ExpansionsEnum.None;
            }
        }

        /// <summary>
        /// Gets the name of the currently played map.
        /// </summary>
        /// <returns>The name of the currently played map.</returns>
        public static string GetCurrentMapName()
        {
            // The name is read from the scenario of the ScenarioSetupComponent singleton, so that
            // scenario must already be set up when this is called.
            return ScenarioSetupComponent.Instance.Scenario.ScenarioName;
        }

        /// <summary>
        /// Gets WinLoseStatistics which include ranks
        /// </summary>
        /// <param name="playersList"></param>
        /// <param name="victoriousPlayer"></param>
        public static GSData GetWinLoseStatsForRivals(List<PlayerDetails> playersList, int victoriousPlayer)
        {
            List<Dictionary<string, object>> playersWithRank = new List<Dictionary<string, object>>();
            // Exactly two rows are built, for list positions 0 and 1, so playersList needs at
            // least two entries. A victoriousPlayer other than 0 or 1 leaves both players at rank
            // 2.
            for (int i = 0; i <= 1; i++)
            {
                int rank = i == victoriousPlayer ? 1 : 2;
                Dictionary<string, object> win_loseDictionary = new Dictionary<string, object>();

                // Unlike the rows of the general payload, these rows hold only playerId and rank,
                // with no communication id and no victory points.
                win_loseDictionary.Add("playerId", playersList[i].Id);

                win_loseDictionary.Add("rank", rank);
                playersWithRank.Add(win_loseDictionary);
            }

            GSData scriptData = new GSData(new Dictionary<string, object>()
                    {
                        { "win_lose", playersWithRank }
                    });
            return scriptData;
        }
    }
}
