/*
 * Computes a player's victory points for the seafarer setup: visible points come from the board
 * (settlements, cities, three 2-point titles and island points), and GetTotalVictoryPoints adds
 * hidden points from victory development cards on top of those.
 */
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Queries;
using Cyrevio.GameLogic.Utilities;

namespace Cyrevio.GameLogic.Rules {
    public class SeafarerVictoryPointsRule {
        //berechne devcard victory points
        private static int GetDevCardVictoryPoints(int playerId, CyrevioGameState gameState) {
            // Each victory card in the player's hand is worth one point, so the number of cards of
            // that type is the score.
            var victoryPointCards = PlayerUtil.GetCardsOfType(gameState.Player[playerId], DevelopmentCardType.Victory);
            return victoryPointCards.Count;
        }

        //berechne totalpoints
        public static int GetTotalVictoryPoints(int playerId, CyrevioGameState gameState) {
            //Berechne Siegpunkte, die direkt auf dem Brett zu sehen sind
            int visibleVictoryPoints = GetVisibleVictoryPoints(playerId, gameState);
            //Berechne Siegpunkte durch Entwicklungskarten
            int devCardVictoryPoints = GetDevCardVictoryPoints(playerId, gameState);
            return visibleVictoryPoints + devCardVictoryPoints;
        }

        /// <summary>
        /// Visible points leave out development cards, so this is the score other players can see.
        /// Each of the three title checks below adds 2 on its own, so a player holding all three
        /// gains 6.
        /// </summary>
        public static int GetVisibleVictoryPoints(int playerId, CyrevioGameState gameState) {
            int v = 0;

            //normale punkte
            int settlementCount = BoardQuery.GetAllBuildingOfTypeAndPlayer(gameState, playerId,
                GamePieceType.Settlement).Count;
            int cityCount = BoardQuery.GetAllBuildingOfTypeAndPlayer(gameState, playerId,
                GamePieceType.City).Count;
            // Settlements score one and cities two; for example, 3 settlements and 2 cities give 3
            // + 4 = 7.
            v += settlementCount + cityCount * 2;

            //longest trade route
            v += BaseCheckLongestRoadRule.HasPlayerLongestRoad(gameState, playerId) ? 2 : 0;
            //largest army
            v += BaseCheckLargestArmyRule.HasPlayerLargestArmy(gameState, playerId) ? 2 : 0;
            //harbour master
            v += BaseCheckHarborMasterRule.IsHarborMasterPlayer(gameState, playerId) ? 2 : 0;
            //island victory points
            v += SeafarerBuildSettlementRule.GetPlayerPointsForIsland(playerId, gameState);


            return v;
        }
    }
}
