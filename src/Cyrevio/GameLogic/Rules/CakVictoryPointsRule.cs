/*
 * Totals a player's victory points under the CAK rules. The total adds points for buildings, the
 * longest path, played progress cards, defender points and owning the merchant. The Saboteur and
 * Wedding rules compare players by this total.
 */
using System.Collections.Generic;
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Queries;

namespace Cyrevio.GameLogic.Rules
{
	public static class CakVictoryPointsRule
	{

		public static int GetProgressCardVictoryPoints(int playerId, CyrevioGameState gameState)
		{
            // Each played progress card counts as one point, so the value is simply the count of
            // played cards.
            int progressVictoryPoints = gameState.Player[playerId].Inventory.PlayedCards.Count;

            return progressVictoryPoints;
		}
		
		public static int GetTotalVictoryPoints(int playerId, CyrevioGameState gameState)
		{
			int buildingsVictoryPoints = 0;
			List<PositionedGamePiece> buildings = BoardQuery.GetAllBuildingsByPlayer(gameState, playerId);
			foreach (PositionedGamePiece building in buildings)
			{
				switch (building.Piece.Type)
				{
					case GamePieceType.Settlement:
                    case GamePieceType.DestroyedCity:
                        // A destroyed city scores the same single point as a settlement.
                        ++buildingsVictoryPoints;
						break;
					case GamePieceType.City:
						buildingsVictoryPoints += 2;
						break;
					case GamePieceType.Metropol:
						buildingsVictoryPoints += 4;
						// Any other piece type returned as a building adds nothing. For example,
						// two settlements and one city give 1 + 1 + 2 = 4.
						break;
				}
			}

			// The longest path is worth 2. Continuing the example with the merchant held, the
			// total is 4 + 2 + 1 = 7, assuming no progress cards and no defender points.
			int longestRoadVictoryPoints = BaseCheckLongestRoadRule.HasPlayerLongestRoad(gameState, playerId) ? 2 : 0;
			int progressVictoryPoints = GetProgressCardVictoryPoints(playerId, gameState);
			int defenderVictoryPoints = CakDefenderOfCyrevioRule.GetDefenderPoints(gameState, playerId);
			int merchantVictoryPoints = CakProgressCardMerchantRule.HasPlayerTheMerchant(gameState, playerId) ? 1 : 0;

			return buildingsVictoryPoints + longestRoadVictoryPoints + progressVictoryPoints + defenderVictoryPoints + merchantVictoryPoints;
		}
	}
}
