using GameSparks.Core;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Common.Net.PlayerStatistics
{
    /// <summary>
    /// Container for statistics retrieved from GameSparks server.
    /// </summary>
    public class Statistics
    {
        /// <summary>
        /// Private, so instances only come from CreateFromScriptData.
        /// </summary>
        private Statistics()
        {
            // do nothing
        }

        public StatsValuePair MostPlayedExpansion { get; private set; }
        public StatsValuePair MostPlayedMap { get; private set; }
        public List<StatsValuePair> GamesWonSinglePlayerPerExpansion { get; private set; }
        public List<StatsValuePair> GamesWonMultiPlayerPerExpansion { get; private set; }
        public long GamesWonAllExpansionsSinglePlayer { get; private set; }
        public long GamesWonAllExpansionsMultiPlayer { get; private set; }

        /// <summary>
        /// Copies references from stats, not their contents. A null stats leaves every current
        /// value as it was.
        /// </summary>
        public void Update(Statistics stats)
        {
            if(stats == null){ return; }
            MostPlayedExpansion = stats.MostPlayedExpansion;
            MostPlayedMap = stats.MostPlayedMap;
            GamesWonSinglePlayerPerExpansion = stats.GamesWonSinglePlayerPerExpansion;
            GamesWonMultiPlayerPerExpansion = stats.GamesWonMultiPlayerPerExpansion;
            GamesWonAllExpansionsSinglePlayer = stats.GamesWonAllExpansionsSinglePlayer;
            GamesWonAllExpansionsMultiPlayer = stats.GamesWonAllExpansionsMultiPlayer;
        }

        /// <summary>
        /// Creates the statistics from the script data received from the server.
        /// </summary>
        /// <param name="scriptData"></param>
        /// <returns></returns>
        public static Statistics CreateFromScriptData(GSData scriptData)
        {
            // Returns null when the data has no "statistics" block. Passing that result to Update
            // keeps the previous values.
            if (scriptData != null && scriptData.ContainsKey("statistics"))
            {
                GSData data = scriptData.GetGSData("statistics");

                Statistics stats = new Statistics();

                // No flag key is passed, so the most-played entries are not filtered by the
                // SINGLEPLAYER flag.
                stats.MostPlayedExpansion = GetHighestStatsValuePair(data, "mostPlayedExpansions"
                    , "EXPANSION", "COUNT-WON");
                stats.MostPlayedMap = GetHighestStatsValuePair(data, "mostPlayedMaps"
                    , "MAP", "COUNT-WON");

                // Both lists read the same "gamesWon" entries and split them by SINGLEPLAYER being
                // 1 or 0. An entry that lacks the flag passes both filters, so it is counted in
                // both lists and both totals.
                stats.GamesWonSinglePlayerPerExpansion = GetListOfStatsValuePairs(data, "gamesWon"
                    , "EXPANSION", "SUM-COUNT", "SINGLEPLAYER", 1);
                stats.GamesWonMultiPlayerPerExpansion = GetListOfStatsValuePairs(data, "gamesWon"
                    , "EXPANSION", "SUM-COUNT", "SINGLEPLAYER", 0);

                // The totals are sums of the per-expansion counts. They start at 0 on the new
                // instance, so an empty list gives 0.
                foreach (var mpExpansion in stats.GamesWonMultiPlayerPerExpansion)
                {
                    stats.GamesWonAllExpansionsMultiPlayer += mpExpansion.Value;
                }
                foreach (var mpExpansion in stats.GamesWonSinglePlayerPerExpansion)
                {
                    stats.GamesWonAllExpansionsSinglePlayer += mpExpansion.Value;
                }


                return stats;
            }

            return null;
        }

        /// <summary>
        /// Gets the highest value pair for structure "name": "x", "count": some_number
        /// which represents something like "Games Won with that expansion/map".
        /// </summary>
        /// <param name="data"></param>
        /// <param name="mainKey"></param>
        /// <param name="nameOfKeyKey"></param>
        /// <param name="nameOfValueKey"></param>
        /// <param name="additionalIntKeyKey"></param>
        /// <param name="neededIntValue"></param>
        /// <returns></returns>
        /// <remarks>See <see cref="GetListOfStatsValuePairs(GSData, string, string, string, string, int)"/>
        /// for the last values.</remarks>
        private static StatsValuePair GetHighestStatsValuePair(GSData data, string mainKey, string nameOfKeyKey, string nameOfValueKey
            , string additionalIntKeyKey = null, int neededIntValue = -1)
        {
            List<StatsValuePair> list = GetListOfStatsValuePairs(data, mainKey, nameOfKeyKey, nameOfValueKey, additionalIntKeyKey, neededIntValue);
            return GetHighestStatsValuePairFromList(list);
        }
        
        /// <summary>
        /// Finds the stats value pair with the highest value.
        /// </summary>
        /// <param name="list"></param>
        /// <returns>The stats value pair with the highest value.</returns>
        private static StatsValuePair GetHighestStatsValuePairFromList(List<StatsValuePair> list)
        {
            // find highest value pair
            long highest = -1;
            // Because highest starts at -1, a value of 0 can still be chosen. An empty list
            // returns null. On equal values the first entry wins because the comparison is strict.
            StatsValuePair result = null;
            foreach (var value in list)
            {
                if (value.Value > highest)
                {
                    result = value;
                    highest = value.Value;
                }
            }
            return result;
        }

        /// <summary>
        /// Gets a list of <see cref="StatsValuePair"/> parsed from the <see cref="GSData"/> data.
        /// </summary>
        /// <param name="data"></param>
        /// <param name="mainKey"></param>
        /// <param name="nameOfKeyKey"></param>
        /// <param name="nameOfValueKey"></param>
        /// <returns>A list of <see cref="StatsValuePair"/> filled with "name" and "value" representing
        /// a statistic.</returns>
        private static List<StatsValuePair> GetListOfStatsValuePairs(GSData data, string mainKey, string nameOfKeyKey, string nameOfValueKey
            , string additionalIntKeyKey = null, int neededIntValue = -1)
        {
            List<StatsValuePair> resultList = new List<StatsValuePair>();
            
            if (data.ContainsKey(mainKey))
            {
                List<GSData> list = data.GetGSDataList(mainKey);
                foreach (GSData element in list)
                {
                    string key = null;
                    // Elements without a "keys" block are dropped, since key then stays null.
                    if (element.ContainsKey("keys"))//key is "keys"
                    {
                        GSData keys = element.GetGSData("keys");
                        if (keys.ContainsKey(nameOfKeyKey))
                        {
                            key = keys.GetString(nameOfKeyKey);
                           
                        }
                        // The flag filter applies only when the flag is present in keys. Entries
                        // without it are kept whatever neededIntValue is.
                        if (!String.IsNullOrEmpty(additionalIntKeyKey) && keys.ContainsKey(additionalIntKeyKey))
                        {
                            int additionalValue = keys.GetInt(additionalIntKeyKey).Value;
                            if (additionalValue != neededIntValue)
                            {
                                continue;
                            }
                        }
                    }

                    // Entries with a missing or empty name are skipped.
                    if (!String.IsNullOrEmpty(key))
                    {

                        long valueInt = 0;
                        if (element.ContainsKey(nameOfValueKey))
                        {
                            // A missing or null count still yields a pair, with value 0.
                            valueInt = element.GetLong(nameOfValueKey).GetValueOrDefault(0);
                        }

                        StatsValuePair pair = new StatsValuePair(key, valueInt);
                        resultList.Add(pair);
                    }
                }
            }
            return resultList;
        }

        /// <summary>
        /// Name value pair representing a statistic.
        /// </summary>
        /// <remarks>An example for a statistic would be "most played map: pacific ocean".</remarks>
        public class StatsValuePair
        {
            public StatsValuePair(string name, long value)
            {
                this.Name = name;
                this.Value = value;
            }

            public string Name { get; private set; }

            public long Value { get; private set; }
        }
    }
}
