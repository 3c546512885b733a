/*
 * Read-only checks on the game state used by the event card rules. They report whether a given
 * player or any player is protected against the next event card, whether the opponent holds the
 * strength advantage, and whether a player owns unit cards with trade or strength points. The
 * opponent is derived by assuming two players: the opponent of id 1 is 0, and the opponent of any
 * other id is 1.
 */
using Common.GameLogic.Model;
using Rivals.GameLogic.Model;
using System.Collections.Generic;

namespace Rivals.GameLogic.Rules
{
	public static class BaseSharedEventCardRule
	{

		public static bool IsActivePlayerProtectedAgainstEvent(CommonGameState commonGameState, int playerID)
		{
			// A null protection list means no player is protected.
			if (commonGameState.RivalsGameState.IntermediateState.PlayerProtectedAgainstNextEventCard == null
				|| !commonGameState.RivalsGameState.IntermediateState.PlayerProtectedAgainstNextEventCard.Contains(playerID))
			{
				return false;
			}
			return true;
		}

		public static bool IsAnyPlayerProtectedAgainstEvent(CommonGameState commonGameState)
		{
			// Both a null list and an empty list mean nobody is protected.
			if (commonGameState.RivalsGameState.IntermediateState.PlayerProtectedAgainstNextEventCard == null
					|| commonGameState.RivalsGameState.IntermediateState.PlayerProtectedAgainstNextEventCard.Count < 1)
			{
				return false;
			}
			return true;
		}

		public static bool HasEnemyStrengthAdvantage(CommonGameState commonGameState, int playerID)
		{
			// Any id other than 1 maps to opponent 1, so ids are expected to be 0 or 1.
			var enemy = playerID == 1 ? 0 : 1;
			if (!commonGameState.RivalsGameState.BoardState.Principalities[enemy].HasStrengthAdvantage)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Returns whether the player has at least one deploy card available with strength or trade points which fit on ogre invasion
		/// </summary>
		/// <param name="commonGameState"></param>
		/// <param name="playerID"></param>
		/// <returns></returns>
		public static bool HasPlayerStrengthOrTradePoint(CommonGameState commonGameState, int playerID)
		{
			var principality = commonGameState.RivalsGameState.GetPrincipalityStateForPlayer(playerID);
			List<RivalsCardData> specialDeckDeploymentCards = new List<RivalsCardData>();

			var cards = RivalsPrincipalityManager.cards.GetCardsOfAllUnitSubTypes(principality);
			foreach (var card in cards)
			{
				var cardState = card.GetCardState(principality);
				// Cards with neither trade nor strength points are skipped. A single qualifying
				// card makes the result true, and the list is only used for its count.
				if (cardState.GetTotalAttributesOfType(RivalsCardAttribute.TradePoint) == 0
					&& cardState.GetTotalAttributesOfType(RivalsCardAttribute.StrengthPoint) == 0)
				{
					continue;
				}
				specialDeckDeploymentCards.Add(card);
			}
			if (specialDeckDeploymentCards.Count == 0)
			{
				return false;
			}
			return true;
		}
	}
}
