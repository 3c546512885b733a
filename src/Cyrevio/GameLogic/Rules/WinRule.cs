#region

using System.Collections.Generic;
using Cyrevio.GameLogic.Utilities;
using Common.GameLogic.Model;

#endregion

namespace Cyrevio.GameLogic.Rules {

    public static class WinRule {

        /// <summary>
        ///     Sammle alle Verlierer und Gewinner des Standardspiels alle Spieler.
        ///     Ich habe mich für eine Variablenliste entschieden, da es im Multiplayermodus auch mehrere Gewinner und mehrere
        ///     Verlierer gibt
        /// </summary>
        public static List<int> GetWinners(CommonGameState gameState) {
            List<int> winners = GetPlayersWithWonState(gameState, true);
            return winners;
        }

        /// <summary>
        /// Every player below the target counts as a loser.
        /// </summary>
        public static List<int> GetLosers(CommonGameState gameState) {
            List<int> losers = GetPlayersWithWonState(gameState, false);
            return losers;
        }

        private static List<int> GetPlayersWithWonState(CommonGameState gameState, bool won) {
            List<int> players = new List<int>();

            foreach (CommonPlayerState playerState in gameState.CommonPlayerStates) {
                if (HasPlayerWon(gameState, playerState.Id) == won) {
                    players.Add(playerState.Id);
                }
            }

            return players;
        }

        /// <summary>
        ///     Prüft, ob der aktive Spieler die benötigten Siegpunkte erreicht hat.
        /// </summary>
        public static bool IsWon(CommonGameState gameState) {
            //iteriere durch alle commonstates
            foreach (CommonPlayerState playerState in gameState.CommonPlayerStates) {
                if (HasPlayerWon(gameState, playerState.Id) &&
                    (playerState.Id ==
                     gameState.CyrevioGameState.Match.GetActivePlayerId(gameState.CyrevioGameState))) {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// The target counts as reached at exactly the required points, since the comparison is
        /// &gt;=.
        /// </summary>
        private static bool HasPlayerWon(CommonGameState gameState, int playerId) {
            // return player's points
            int points =
                CyrevioGameUtils.GetVictoryPointsForCurrentExpansion(playerId, gameState.CyrevioGameState, true, -1);
            // if points are greater, he won
            if (points >= gameState.CyrevioGameState.StaticState.VictoryPoints) {
                return true;
            }
            return false;
        }
    }
}
