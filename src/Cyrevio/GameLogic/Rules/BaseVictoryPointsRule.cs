/*
 * Computes a player's victory points: visible points come from settlements, cities and three
 * 2-point bonuses, hidden points from victory development cards, and GetTotalVictoryPoints adds
 * the two parts together.
 */
using Cyrevio.GameLogic.Queries;

namespace Cyrevio.GameLogic.Rules
{
    using Cyrevio.GameLogic.Model;
    using Cyrevio.GameLogic.Queries;
    using Cyrevio.GameLogic.Utilities;

    public class BaseVictoryPointsRule
    {
        public BaseVictoryPointsRule()
        {

        }

        /// <summary>
        /// Gets only the Victorie Cards count from player
        /// </summary>
        public static int GetDevCardVictoryPoints(int playerId, CyrevioGameState gameState)
        {
            // Each victory card is worth one point, so the number of matching cards is the point
            // value.
            var cards = PlayerUtil.GetCardsOfType(gameState.Player[playerId], DevelopmentCardType.Victory);
            return cards.Count;
        }

        /// <summary>
        /// Get vicory points including victory cards
        /// </summary>
        public static int GetTotalVictoryPoints(int playerId, CyrevioGameState gameState)
        {
            int visiblePoints = GetVisibleVictoryPoints(playerId, gameState);
            int cardPoints = GetDevCardVictoryPoints(playerId, gameState);

            return visiblePoints + cardPoints;
        }

        /// <summary>
        /// Gets only the Victorie points from all public objects in arena
        /// </summary>
        public static int GetVisibleVictoryPoints(int playerId, CyrevioGameState gameState)
        {
            var settlementCount = BoardQuery.GetAllBuildingOfTypeAndPlayer(gameState, playerId, GamePieceType.Settlement).Count;
            var cityCount = BoardQuery.GetAllBuildingOfTypeAndPlayer(gameState, playerId, GamePieceType.City).Count;

            // Longest road, largest army and harbor master each add 2 points when their rule
            // reports that this player holds them.
            int longestRoad = BaseCheckLongestRoadRule.HasPlayerLongestRoad(gameState, playerId) ? 2 : 0;
            int largestArmy = BaseCheckLargestArmyRule.HasPlayerLargestArmy(gameState, playerId) ? 2 : 0;
            int harborMasterBonus = BaseCheckHarborMasterRule.IsHarborMasterPlayer(gameState, playerId) ? 2 : 0;

            // Cities count double: 3 settlements, 2 cities and longest road give 3 + 4 + 2 = 9.
            return settlementCount + (cityCount * 2) + longestRoad + largestArmy + harborMasterBonus;
        }
    }
}
