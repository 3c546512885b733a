/*
 * Sums a player's victory points from several sources. Buildings on the board give weighted
 * points. Bonuses come from the longest road, defender points, the merchant card and island points
 * from the seafarer rules. Each played card also counts as one point.
 */
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Queries;
using Cyrevio.GameLogic.Utilities;
using System;

namespace Cyrevio.GameLogic.Rules
{
    public static class CakSfVictoryPointsRule
    {
        public static int GetTotalVictoryPoints( int playerId, CyrevioGameState gameState )
        {

            int settlementCityCount = 0;
            // Weights: settlement 1, destroyed city 1, city 2, metropol 4, and any other building
            // type 0. Example: two settlements, one city and one metropol give 2+2+4 = 8.
            foreach ( var piece in BoardQuery.GetAllBuildingsByPlayer( gameState, playerId ) )
            {
                switch ( piece.Piece.Type )
                {
                    case GamePieceType.Settlement: settlementCityCount += 1; break;
                    case GamePieceType.DestroyedCity: settlementCityCount += 1; break;
                    case GamePieceType.City: settlementCityCount += 2; break;
                    case GamePieceType.Metropol: settlementCityCount += 4; break;
                }
            }

            // Holding the longest road adds a flat 2.
            int hasLongestRoadBonus = BaseCheckLongestRoadRule.HasPlayerLongestRoad( gameState, playerId ) ? 2 : 0;
            int progressCardVictoryPoints = GetProgressCardVictoryPoints( playerId, gameState );
            int defenderPoints = CakDefenderOfCyrevioRule.GetDefenderPoints( gameState, playerId );
            int merchantCardPoints = CakProgressCardMerchantRule.HasPlayerTheMerchant( gameState, playerId ) ? 1 : 0;
            int seafarerVictoryPoints = SeafarerBuildSettlementRule.GetPlayerPointsForIsland( playerId, gameState );

            // Example: 8 from buildings plus 2 for the longest road plus 1 played card gives 11,
            // before any defender, merchant or island points.
            return settlementCityCount + hasLongestRoadBonus + progressCardVictoryPoints + defenderPoints + merchantCardPoints + seafarerVictoryPoints;
        }

        /// <summary>
        /// Every entry in PlayedCards counts as one point, whatever the card.
        /// </summary>
        private static int GetProgressCardVictoryPoints(int playerId, CyrevioGameState gameState)
        {
            return gameState.Player[playerId].Inventory.PlayedCards.Count;
        }
    }
}
