/*
 * Static helpers that compare card decision values across the AI hand, ordered stacks and known or
 * unknown card lists. They also estimate leftover resources after planned builds and test whether
 * a victory point card is worth taking. Results are kept in the shared static fields highestCard,
 * fromOrderedStack and remainingResources, which persist between calls until Reset.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common.GameLogic.Model;
using Common.Unity.Utilities;
using Rivals.GameLogic;
using Rivals.GameLogic.Model;
using Rivals.GameLogic.Rules;
using Rivals.Unity.AI;
using UnityEngine;

namespace Rivals.AI
{
	public static class RivalsAICardSwap
	{
		public static bool fromOrderedStack;
		public static RivalsAICardBase highestCard;

		/// <summary>
		/// Filled by HasRemainingResourcesAfterBuildingProjects and summed by ResourceCount.
		/// </summary>
		public static Dictionary<RivalsCardAttribute, int> remainingResources = new Dictionary<RivalsCardAttribute, int>();

		public static void Reset()
		{
			fromOrderedStack = false;
			highestCard = null;
			remainingResources.Clear();
		}

		public static int ResourceCount()
		{
			int count = 0;
            foreach (var res in remainingResources)
            {
                count += res.Value;
            }
			return count;
		}

		/// <summary>
		/// Takes the first two projects in list order, or only the first when the player's resource
		/// total reported for the robber is above 7, never more than the list holds. Their build
		/// costs are summed per attribute and subtracted from current amounts, and only positive
		/// remainders are stored. Attributes no project needs are stored at their full amount, even
		/// zero. Example: 9 resources and one project costing 2 of an attribute held 3 times leaves
		/// 1. Returns true if the stored amounts add up to more than zero.
		/// </summary>
		public static bool HasRemainingResourcesAfterBuildingProjects(CommonGameState gameState, List<RivalsBuildingProject> buildingProjects)
		{
			var playerState = gameState.RivalsGameState.GetPrincipalityStateForPlayer(RivalsAiUtils.GetAiPlayerIndex());
			int amountOfResources = RivalsPrincipalityManager.regions.GetTotalAmountOfResourcesForRobber(playerState);
			
			int maximumCardsToBuild = (amountOfResources > 7 ? 1 : 2);
			maximumCardsToBuild = Mathf.Min(buildingProjects.Count, maximumCardsToBuild);

			Dictionary<RivalsCardAttribute, int> totalResNeeded = new Dictionary<RivalsCardAttribute, int>();

			for (int i = 0; i < maximumCardsToBuild; i++)
			{
				RivalsResourceModel resources = buildingProjects[i].Card.GetBuildCosts();
				foreach (KeyValuePair<RivalsCardAttribute, int> el in resources.GetResources())
				{
					if (totalResNeeded.ContainsKey(el.Key))
					{
						totalResNeeded[el.Key] += el.Value;
					}
					else
					{
						totalResNeeded.Add(el.Key, el.Value);
					}
				}
			}
			remainingResources.Clear();
			foreach (var resType in RivalsAIResourceUtils.ResourceTypes)
			{
                int resNeeded = 0;
                int currentRes = RivalsPrincipalityManager.regions.GetAttributeAmount(playerState, resType);
                if (totalResNeeded.TryGetValue(resType, out resNeeded))
                {
					int remainingAmount = currentRes - resNeeded;
					if (remainingAmount > 0)
					{
						remainingResources.Add(resType, remainingAmount);
					}
                }
				else
				{
					remainingResources.Add(resType, currentRes);
				}
			}
			int count = 0;
			foreach (int value in remainingResources.Values)
			{
				count += value;
			}
			return count > 0;
		}

		/// <summary>
		/// True only when the card gives positive victory points, the AI player has at least one
		/// city expansion candidate, and no card in the AI's hand already gives positive victory
		/// points.
		/// </summary>
		public static bool ShouldGetVictoryPointCard(CommonGameState gameState, RivalsAICardBase selectedCard)
		{
			if (!selectedCard.GetDefinition().StaticAttributes.ContainsKey(RivalsCardAttribute.VictoryPoint) ||
				selectedCard.GetDefinition().StaticAttributes[RivalsCardAttribute.VictoryPoint] <= 0)
			{
				return false;
			}

			var expandCities = RivalsCandidateRule.CreateExpansionCityCandidates(gameState.RivalsGameState, RivalsAiUtils.GetAiPlayerIndex());
			if (expandCities.Count <= 0)
			{
				return false;
			}

			var playerHand = gameState.RivalsGameState.PlayerState[RivalsAiUtils.GetAiPlayerIndex()].HandCards;
			foreach (var handCard in playerHand)
			{
				if (handCard.CardData.GetCardDefinition().StaticAttributes.ContainsKey(RivalsCardAttribute.VictoryPoint) &&
					handCard.CardData.GetCardDefinition().StaticAttributes[RivalsCardAttribute.VictoryPoint] > 0)
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Rescores with an update only the first card of each stack from GetKnownStacks(true); the
		/// highest value strictly above decisionValue wins and sets fromOrderedStack. highestCard
		/// is written whenever a better candidate appears, and it keeps a value from an earlier
		/// call when nothing beats decisionValue.
		/// </summary>
		public static RivalsAICardBase TryGetCardAboveValueFromOrdereStacks(CommonGameState gameState, int decisionValue)
		{
			var stackDict = RivalsAIManager.Instance.GetKnownStacks(true);
			int highestValue = decisionValue;
            foreach (var stackDictPair in stackDict)
			{
				if (stackDictPair.Value.Count > 0 && stackDictPair.Value[0].GetDecisionValueConsideringHandCards(gameState, RivalsAiUtils.GetAiPlayerIndex(), true) > highestValue)
				{
					highestCard = stackDictPair.Value[0];
					highestValue = stackDictPair.Value[0].GetDecisionValueConsideringHandCards(gameState, RivalsAiUtils.GetAiPlayerIndex());
				}
			}

			if (highestValue > decisionValue)
			{
				fromOrderedStack = true;
				return highestCard;
			}
			return null;
		}

		/// <summary>
		/// Returns the lowest-scoring hand card strictly below decisionValue, with earlier cards
		/// winning ties, or null. A card counts as duplicated only when a later hand card shares
		/// its id, and only then is its duplicate score used. Example: threshold 10 and distinct
		/// cards scoring 8, 6, 6 return the first card scoring 6.
		/// </summary>
		public static RivalsAICardBase TryGetHandCardBelowValue(CommonGameState gameState, int decisionValue)
		{
			var handCards = RivalsAIManager.Instance.GetList(RivalsAICardLocation.HandcardsAI);
			int highestValue = decisionValue;
            RivalsAICardBase lowestCard = null;
			for (int i = 0; i < handCards.Count; ++i)
            {
                var first = handCards[i];
                var foundDuplicate = false;
                for (int j = i + 1; j < handCards.Count; ++j)
                {
                    if (handCards[j].GetCardId() == first.GetCardId())
                    {
                        foundDuplicate = true;
                    }
                }
                int firstValue = first.GetDecisionValue(gameState, RivalsAiUtils.GetAiPlayerIndex(), true);
                if (foundDuplicate)
                {
                    firstValue = first.GetDecisionValueConsideringHandCards(gameState, RivalsAiUtils.GetAiPlayerIndex());
                }
                if (firstValue < highestValue)
                {
                    lowestCard = first;
                    highestValue = firstValue;
                }
            }

            return lowestCard;
		}

		/// <summary>
		/// Pools the Known and Unknown lists and returns the highest-scoring card strictly above
		/// decisionValue, or null; unlike the stack search it sets highestCard but not
		/// fromOrderedStack.
		/// </summary>
		public static RivalsAICardBase TryGetCardAboveValue(CommonGameState gameState, int decisionValue)
		{
            var cards = new List<RivalsAICardBase>();
            cards.AddRange(RivalsAIManager.Instance.GetList(RivalsAICardLocation.Known));
            cards.AddRange(RivalsAIManager.Instance.GetList(RivalsAICardLocation.Unknown));
			int highestValue = decisionValue;
			foreach (var card in cards)
			{
				if (card.GetDecisionValueConsideringHandCards(gameState, RivalsAiUtils.GetAiPlayerIndex(), true) > highestValue)
				{
					highestCard = card;
          highestValue = card.GetDecisionValueConsideringHandCards(gameState, RivalsAiUtils.GetAiPlayerIndex());
				}
			}

			if (highestValue > decisionValue)
			{
				return highestCard;
			}
			return null;
		}
  }
}
