/*
 * Decides who holds the longest road. GenerateAllPlayerLongestRoad goes through the running
 * server's connection for each player, calls SetDirtyRoads on that player's cache and reads
 * LongestRoadLength. This gives a list indexed by player id. GenerateLongestRoadActionState
 * compares those lengths against the holder's, or against 0 without a holder. Apply commits the
 * resulting player id and clears the pending check. The calculation therefore needs the game
 * component singleton and a connection for every player.
 */
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Model.Advanced;
using Cyrevio.Unity.Components;
using Common.GameLogic.Communication;
using Common.GameLogic.Model;
using Common.Unity;
using System;
using System.Collections.Generic;

namespace Cyrevio.GameLogic.Rules {
    public class BaseCheckLongestRoadRule {

        static int NO_PLAYER = -1;
        /// <summary>
        /// A road length of at least 5 is needed to hold the title.
        /// </summary>
        static int LONGESTROAD_MINIMUM = 5;

        public static Boolean HasPlayerLongestRoad(CyrevioGameState gameState, int playerId) {
            return playerId == gameState.Match.LongestRoadPlayerId;
        }

        public static LongestRoad_GameActionState GenerateLongestRoadActionState(CyrevioGameState gameState) {
            var longestRoadActionState = LongestRoad_GameActionState.CreateEmpty();
            longestRoadActionState.NeedToShowOverlay = false;
            int x = 0;
            int longestRoadPlayerId = gameState.Match.LongestRoadPlayerId;
            longestRoadActionState.PreviousLongestRoadPlayerId = longestRoadPlayerId;
            List<int> longestRoads = GenerateAllPlayerLongestRoad(gameState);
            // The holder is judged on their newly read length, so a holder whose road has shrunk
            // is measured on the new value.
            int longestRoadLength = longestRoadPlayerId.Equals(NO_PLAYER) ? 0 : longestRoads[longestRoadPlayerId];
            foreach (var road in longestRoads) {
                // A road must be at least 5 and strictly longer than the current best, so a tie
                // leaves the title where it is.
                if (road >= LONGESTROAD_MINIMUM && road > longestRoadLength) {
                    longestRoadActionState.NeedToShowOverlay = true;
                    longestRoadLength = road;
                    longestRoadPlayerId = x;
                }
                x++;
            }
            // If the best length is below 5, the title becomes unheld. For example, the holder
            // drops to 4 and nobody else reaches 5.
            if (longestRoadLength < LONGESTROAD_MINIMUM) {
                longestRoadActionState.CurrentLongestRoadPlayerId = NO_PLAYER;
            } else {
                longestRoadActionState.CurrentLongestRoadPlayerId = longestRoadPlayerId;
            }
            return longestRoadActionState;
        }

        public static void Apply(CyrevioGameState gameState, CyrevioGameActionState action) {
            gameState.Match.LongestRoadPlayerId = action.AsLongestRoad.CurrentLongestRoadPlayerId;
            gameState.IntermediateState.NeedToCheckLongestRoad = null;
        }

        static List<int> GenerateAllPlayerLongestRoad(CyrevioGameState gameState) {
            List<int> longestRoads = new List<int>();
            for (int i = 0; i < gameState.Player.Count; i++) {

                var connection = CommonGameComponent<CyrevioGameComponent>.Instance.CyrevioServer.gameLogic.GetPlayerConnection(i);
                // SetDirtyRoads is called before every read here, while
                // CalculateRoadLengthOfPlayer skips it and reads whatever the cache holds.
                connection.PlayerController.DataCache.SetDirtyRoads();

                int roadLength =connection.PlayerController.DataCache.LongestRoadLength(i);
                longestRoads.Add(roadLength);
            }
            return longestRoads;
        }


        public static int CalculateRoadLengthOfPlayer(CyrevioGameState gameState, int playerId) {
            var connection = CommonGameComponent<CyrevioGameComponent>.Instance.CyrevioServer.gameLogic.GetPlayerConnection(playerId);
            var pCache = connection.PlayerController.DataCache;
            // When there is no cache, the player's length is reported as 0.
            if (pCache!=null) {
                int result = pCache.LongestRoadLength(playerId);
                return result;
            }
            return 0;
        }
    }
}
