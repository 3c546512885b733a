/*
 * Static AI queries over a two-player game state: finding cards in a hand, summing principality
 * attributes, checking build costs and ranking settlement spots by neighbouring resource regions.
 * Most lookups go through RivalsPrincipalityManager for the given player's principality. The
 * opponent is taken as the other of players 0 and 1. The Check…Competition methods compare both
 * players' totals and return either a caller-supplied strategy class or a fallback.
 */
using System;
using System.Linq;
using Common.GameLogic.Model;
using Rivals.AI;
using Rivals.GameLogic;
using Rivals.GameLogic.Model;
using Rivals.GameLogic.Rules;
using UnityEngine;
using System.Collections.Generic;

namespace Rivals.Helper
{
	internal static class RivalsInformationBridge
	{
		/// <summary>
		/// Returns the index of the first hand card whose definition id equals cardId. If none
		/// matches, it logs an error and returns -1, which callers must check before indexing.
		/// </summary>
		internal static int GetHandCardIndex(CommonGameState gameState, RivalsCardIds cardId, int playerIndex)
		{
			List<RivalsGameCardState> handcards = gameState.RivalsGameState.PlayerState[playerIndex].HandCards;

			for (int index = 0; index < handcards.Count; ++index)
			{
				if (handcards[index].CardData.GetCardDefinition().Id == cardId)
				{
					return index;
				}
			}
			
			Debug.LogError("Card " + cardId + " could not be found in AI handcards.");
			return -1;
		}

		internal static int GetVictoryPoints (CommonGameState commonGameState,int playerIndex)
		{
			int ret = GetTotalAttributePoints(commonGameState, RivalsCardAttribute.VictoryPoint,playerIndex);
			return ret;
		}

		internal static int GetTotalAttributePoints(CommonGameState commonGameState, RivalsCardAttribute attribute, int playerIndex, bool withHandcards=false)
		{
			return GetTotalAttributePoints(commonGameState.RivalsGameState, attribute, playerIndex, withHandcards);
		}

		/// <summary>
		/// Gives the player's principality total for the attribute. When withHandcards is true, the
		/// amount RivalsAiUtils.GetHandcardPoints reports for that attribute is added on top.
		/// </summary>
		internal static int GetTotalAttributePoints(RivalsGameState gameState, RivalsCardAttribute attribute, int playerIndex, bool withHandcards=false)
		{
			RivalsPrincipalityState principalityState = gameState.GetPrincipalityStateForPlayer(playerIndex);
			int regionAttribute = RivalsPrincipalityManager.regions.GetAttributeAmount(principalityState, attribute);
			if (withHandcards)
			{
				regionAttribute+=RivalsAiUtils.GetHandcardPoints(attribute);
			}
			return regionAttribute;
		}

		/// <summary>
		/// Returns true only if every resource in buildCosts is covered by the player's
		/// principality amount. The first shortfall returns false, and empty costs return true.
		/// Example: a cost of 2 against 1 held gives false.
		/// </summary>
		internal static bool HasEnoughResources(RivalsGameState rivalsGameState, RivalsResourceModel buildCosts, int playerIndex)
		{
			RivalsPrincipalityState principalityState = rivalsGameState.BoardState.Principalities[playerIndex];
			foreach (KeyValuePair<RivalsCardAttribute, int> element in buildCosts.GetResources())
			{
				int regionAttribute = RivalsPrincipalityManager.regions.GetAttributeAmount(principalityState, element.Key);
				if (regionAttribute < element.Value)
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Keeps only the horizontal neighbours of gridPos that are resource regions; other
		/// neighbour kinds are skipped.
		/// </summary>
		public static List<RivalsCardData> GetRegionsNeighbors(RivalsGameState rivalsGameState, CardGridPosition gridPos, int playerIndex)
		{
			List<RivalsCardData> regionsNeighbors = new List<RivalsCardData>();
			RivalsPrincipalityState principal = rivalsGameState.BoardState.Principalities[playerIndex];
			HashSet<RivalsCardData> fields = RivalsPrincipalityManager.cards.GetHorizontalNeighborFieldData(principal, gridPos);
			foreach (RivalsCardData field in fields)
			{
				RivalsGameCardState cardState = RivalsPrincipalityManager.cards.GetCardAtPosition(principal, field.GridPosition);
				if (field.IsResource())
				{
					regionsNeighbors.Add(field);
				}
			}
			return regionsNeighbors;
		}

		/// <summary>
		/// Ranks the expansion settlement candidates by how well their neighbouring regions fit
		/// checkRegion, which needs at least two entries because indices 0 and 1 are read. With
		/// checkIsFree, occupied candidates are skipped.
		/// </summary>
		public static List<CardGridPosition> GetBestPositionBetweenRegions(RivalsGameState rivalsGameState, RivalsCardAttribute[] checkRegion, int playerIndex, bool checkIsFree = false, RivalsCardAttribute fixedType = RivalsCardAttribute.invalide)
		{
			List<CardGridPosition> positionList = new List<CardGridPosition>();
			RivalsPrincipalityState principal = rivalsGameState.BoardState.Principalities[playerIndex];
			List<CardGridPosition> settlements = RivalsCandidateRule.CreateExpansionSettlementCandidates(rivalsGameState, playerIndex);
			int settlementCount = 0;
			foreach (CardGridPosition settlement in settlements)
			{
				RivalsGameCardState cardState = RivalsPrincipalityManager.cards.GetCardAtPosition(principal, settlement);
				if (checkIsFree && cardState != null)
				{
				continue;
				}
				List<RivalsCardData> neighbors = GetRegionsNeighbors(rivalsGameState, settlement, playerIndex);
				// A fixedType region adds 2 and a region of either checkRegion type adds 1. When
				// fixedType is given, the score starts at -1, so a single fixedType neighbour
				// scores 1. Without fixedType, two matching neighbours score 2.
				int points = fixedType != RivalsCardAttribute.invalide ? -1 : 0;
				foreach (RivalsCardData region in neighbors)
				{
					if (region.GetResourceType() == fixedType)
					{
						points+=2;
					}
					else if (region.GetResourceType() == checkRegion[0]  ||  region.GetResourceType() == checkRegion[1])
					{
						points++;
					}
				}
				// A score of 2 goes to the front, so later ones precede earlier ones. A score of 1
				// goes right after the score-2 block counted by settlementCount. Any other score,
				// including 0, negatives and values above 2, is appended.
				if (points == 2)
				{
					positionList.Insert(0,settlement);
					settlementCount++;
				}
				else if (points == 1)
				{
					positionList.Insert(settlementCount,settlement);
				}
				else
				{
					positionList.Add(settlement);
				}

			}
			return positionList;
		}

		/// <summary>
		/// Returns true as soon as any hero unit in the principality has at least one strength
		/// point on its card state.
		/// </summary>
		public static bool IsStrengthHeroAvailable(RivalsGameState rivalsGameState, int playerIndex)
		{
			RivalsPrincipalityState principal = rivalsGameState.GetPrincipalityStateForPlayer(playerIndex);

			List<RivalsCardData> heroes = RivalsPrincipalityManager.cards.GetHashedCardsByCategory(principal, RivalsCardCategory.UnitHero);
			foreach (RivalsCardData hero in heroes)
			{
				RivalsGameCardState cardState = RivalsPrincipalityManager.cards.GetCardAtPosition(principal, hero.GridPosition);
				if (cardState.GetTotalAttributesOfType(RivalsCardAttribute.StrengthPoint) >= 1)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Asks whether building the card would create a strength or trade lead the player does not
		/// yet have; any other attribute returns false.
		/// </summary>
		internal static bool CanGetAdvantage(CommonGameState commonGameState, RivalsCardAttribute attribute, RivalsGameCardDefinition definition, int playerIndex)
		{
			if (attribute != RivalsCardAttribute.StrengthPoint && attribute != RivalsCardAttribute.TradePoint)
			{
				return false;
			}

			int opponentId = playerIndex == 0 ? 1 : 0;
			RivalsPrincipalityState OpponentPrincipalityState = commonGameState.RivalsGameState.GetPrincipalityStateForPlayer(opponentId);
			int opponentAttribute = RivalsPrincipalityManager.regions.GetAttributeAmount(OpponentPrincipalityState, attribute);

			RivalsPrincipalityState PrincipalityState = commonGameState.RivalsGameState.GetPrincipalityStateForPlayer(playerIndex);
			int ownAttribute = RivalsPrincipalityManager.regions.GetAttributeAmount(PrincipalityState, attribute);

			// A lead means exceeding both the opponent and a floor of 2. Example: own 2, opponent
			// 1 and a card value of 1 give a compare value of 2; the player is not ahead yet, and
			// 2+1=3 > 2, so the result is true. A player already ahead gets false.
			int compareValue = Math.Max(2,opponentAttribute);
			bool hasAdvantage = ownAttribute > compareValue;
			if (hasAdvantage == false && definition.StaticAttributes.ContainsKey(attribute) && ownAttribute + definition.StaticAttributes[attribute] > compareValue)
			{
				return true;
			}
			return false;
		}
		internal static int GetOpponentId(int playerIndex)
		{
			return playerIndex == 0 ? 1 : 0;
		}

		internal static RivalsAIStrategyClass CheckHeroStengthCompetition (CommonGameState commonGameState, RivalsAICardBase card, bool useSpecialHandling, int ownerStrengthLimit, RivalsAIStrategyClass returnStrategy, int playerIndex)
		{
			int ownerStrengthPoints = RivalsInformationBridge.GetTotalAttributePoints(commonGameState, RivalsCardAttribute.StrengthPoint , playerIndex, useSpecialHandling);
			int opponentStrengthPoints = RivalsInformationBridge.GetTotalAttributePoints(commonGameState, RivalsCardAttribute.StrengthPoint ,RivalsInformationBridge.GetOpponentId(playerIndex), useSpecialHandling);
			// Because && binds tighter than ||, this succeeds when the owner sits exactly at the
			// limit while the opponent has under 3, or when the opponent has 3 or more and the
			// card's HasSameOrMoreAfterBuild check passes. Otherwise the result is StrategyClass4.
			if (ownerStrengthPoints == ownerStrengthLimit && opponentStrengthPoints < 3 || opponentStrengthPoints >= 3
			    && card.HasSameOrMoreAfterBuild(ownerStrengthPoints,opponentStrengthPoints,RivalsCardAttribute.StrengthPoint))
			{
				return returnStrategy;
			}
			return RivalsAIStrategyClass.StrategyClass4;
		}

		internal static RivalsAIStrategyClass CheckHeroSkillCompetition (CommonGameState commonGameState, bool useSpecialHandling, int ownerSkillLimit, RivalsAIStrategyClass returnStrategy, int playerIndex)
		{
			int ownerSkillPoints = RivalsInformationBridge.GetTotalAttributePoints(commonGameState, RivalsCardAttribute.SkillPoint , playerIndex, useSpecialHandling);
			int opponentSkillPoints = RivalsInformationBridge.GetTotalAttributePoints(commonGameState, RivalsCardAttribute.SkillPoint,RivalsInformationBridge.GetOpponentId(playerIndex), useSpecialHandling);
			// Succeeds when the opponent leads by at least ownerSkillLimit. Example: with own 1
			// and limit 2, an opponent at 3 gives diff 0 and returns returnStrategy, while an
			// opponent at 2 gives -1 and StrategyClass4.
			int diff = opponentSkillPoints - (ownerSkillPoints + ownerSkillLimit);
			if (diff >= 0 && opponentSkillPoints > ownerSkillPoints)
			{
				return returnStrategy;
			}
			return RivalsAIStrategyClass.StrategyClass4;
		}

		internal static RivalsAIStrategyClass CheckTradeCompetition (CommonGameState commonGameState, RivalsCardData cardData, bool useSpecialHandling, int ownerTradeLimit, RivalsAIStrategyClass returnStrategy, RivalsAIStrategyClass returnStrategyOnFail, int playerIndex)
		{
			int ownerTradePoints = RivalsInformationBridge.GetTotalAttributePoints(commonGameState, RivalsCardAttribute.TradePoint , playerIndex, useSpecialHandling);
			int opponentTradePoints = RivalsInformationBridge.GetTotalAttributePoints(commonGameState, RivalsCardAttribute.TradePoint,RivalsInformationBridge.GetOpponentId(playerIndex), useSpecialHandling);
			// Same shape as the strength check, except the second branch needs the card's static
			// trade points to lift the owner strictly above the opponent, and failure returns
			// returnStrategyOnFail.
			if (ownerTradePoints == ownerTradeLimit && opponentTradePoints < 3 || opponentTradePoints >= 3
			    && ownerTradePoints + cardData.GetCardDefinition().StaticAttributes[RivalsCardAttribute.TradePoint] > opponentTradePoints)
			{
				return returnStrategy;
			}
			return returnStrategyOnFail;
		}

		/// <summary>
		/// Returns true when the player's amount exceeds the opponent's by at least value. Example:
		/// own 4, opponent 2 and value 2 give true.
		/// </summary>
		internal static bool HasMoreOfAttribute (CommonGameState commonGameState, int value, RivalsCardAttribute attribute, int playerIndex)
		{
			int opponent = (playerIndex == 0) ? 1 : 0;

			RivalsPrincipalityState opponentPrincipalityState = commonGameState.RivalsGameState.GetPrincipalityStateForPlayer(opponent);
			int opponentTradePoints = RivalsPrincipalityManager.regions.GetAttributeAmount(opponentPrincipalityState, attribute);
			
			RivalsPrincipalityState ownerPrincipalityState = commonGameState.RivalsGameState.GetPrincipalityStateForPlayer(playerIndex);
			int ownerTradePoints = RivalsPrincipalityManager.regions.GetAttributeAmount(ownerPrincipalityState, attribute);

			return (ownerTradePoints - opponentTradePoints >= value);
		}
	}
}
