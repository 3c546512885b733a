/*
 * Static helpers the AI layer calls to classify cards and game actions, to read which decision
 * context the game is in, and to query or move entries in the card-tracking lists held by the
 * RivalsAIManager singleton. The AI seat is worked out as the opposite of the local networked
 * player's index, so those helpers only yield seat 0 or 1. Card-location helpers search the
 * manager's per-location lists by card id, sometimes also by theme set, and act on the first
 * match. The wrappers at the end forward to the information bridge with the AI player index filled
 * in.
 */
namespace Rivals.AI
{
	using Rivals.GameLogic.Model;
	using Rivals.Unity.AI;
	using System;
	using System.Collections.Generic;

	internal static class RivalsAiUtils
	{
		/// <summary>
		/// Action cards are classified before the placing type is looked at, so an action card is
		/// always ActionCard whatever its PlacingType says.
		/// </summary>
		internal static RivalsAICardType GetCardType(RivalsGameCardDefinition cardDef)
		{
			return cardDef.IsActionCard() ? RivalsAICardType.ActionCard : GetCardTypeByCategory(cardDef.PlacingType);
		}

		/// <summary>
		/// Maps a board location to the AI's card category: center roads and settlements share one
		/// category, and all expansion slots except cities fall under GreenBorder.
		/// </summary>
		internal static RivalsAICardType GetCardTypeByCategory(RivalsCardLocations location)
		{
			switch (location)
			{
				case RivalsCardLocations.CenterRoad:
				case RivalsCardLocations.CenterSettlement:
					return RivalsAICardType.SettlementRoad;

				case RivalsCardLocations.CenterCity:
					return RivalsAICardType.City;

				case RivalsCardLocations.ExpansionRoad:
				case RivalsCardLocations.ExpansionRegion:
				case RivalsCardLocations.ExpansionSettlement:
					return RivalsAICardType.GreenBorder;

				case RivalsCardLocations.ExpansionCity:
					return RivalsAICardType.RedBorder;

				// Center regions, sea slots, decoupled regions and any location not listed here
				// all give INVALID.
				case RivalsCardLocations.CenterRegion:
				case RivalsCardLocations.Sea:
				case RivalsCardLocations.ExpansionDecoupledRegion:
					return RivalsAICardType.INVALID;

				default:
					return RivalsAICardType.INVALID;
			}
		}

		/// <summary>
		/// When asked to lower the strategy, adds one to its numeric value and caps it at 3: a
		/// class of value 1 becomes 2, and a class already at 3 stays 3; otherwise the strategy
		/// comes back unchanged.
		/// </summary>
		internal static RivalsAIStrategyClass ShouldDecreaseStrategy(RivalsAIStrategyClass strategy, bool calculateLowerStrategy)
		{
			return calculateLowerStrategy ? (RivalsAIStrategyClass)Math.Min((int)strategy + 1, 3) : strategy;
		}

		/// <summary>
		/// Scores a settlement card for a player by picking a strategy class for the card and
		/// looking up its value for the card's type and that class.
		/// </summary>
		internal static int GetDecissionNumberForSettlement(
			RivalsGameState rivalsGameState, RivalsAICardBase card, int playerIndex)
		{
			RivalsPrincipalityState principalityState = rivalsGameState.GetPrincipalityStateForPlayer(playerIndex);
			List<RivalsCardData> listSettlement =
				RivalsPrincipalityManager.cards.GetCardsOfType(principalityState, RivalsCardIds.Settlement);
			bool flag1 = listSettlement.Count <= 0;
			// Expansion settlement candidates are the free spots where this player could still
			// place a settlement.
			List<CardGridPosition> candidateList =
				GameLogic.Rules.RivalsCandidateRule.CreateExpansionSettlementCandidates(
					rivalsGameState, playerIndex);
			bool flag2 = candidateList.Count > 0;
			RivalsAIStrategyClass strategyClass = RivalsAIManager.Instance.GetStrategyClass(card.GetCardId());
			// The branch is taken whenever there is no candidate position, whatever the settlement
			// count is; the card's emergency strategy class then replaces its normal one.
			if (flag1 && !flag2 || !flag2)
			{
				strategyClass = RivalsAIManager.Instance.GetStrategyClassEmergency(card.GetCardId());
			}

			return RivalsAIManager.Instance.GetStrategyValue(card.GetCardType(), strategyClass);
		}

		internal static bool IsBuildAction(RivalsGameActionId actionId)
		{
			return actionId == RivalsGameActionId.Base_SelectResourcesForBuild;
		}

		internal static bool IsDrawAction(RivalsGameActionId actionId)
		{
			return actionId == RivalsGameActionId.FC_DrawStartCard ||
				   actionId == RivalsGameActionId.Base_DrawACard ||
				   actionId == RivalsGameActionId.Base_SwapHandCardDrawFromStack ||
				   actionId == RivalsGameActionId.Theme_DrawStartCardStackSearch;
		}

		/// <summary>
		/// Treats any action not owned by the local player as an AI action; an action with no
		/// PlayerId is read as player -1, so it counts as AI unless the local index is also -1.
		/// </summary>
		internal static bool IsAiAction(Common.GameLogic.Model.CommonGameActionState action)
		{
			return Common.Net.CommonNetworking.Instance.LocalPlayer.Details.Index !=
				   action.PlayerId.GetValueOrDefault(-1);
		}

		/// <summary>
		/// Requires both a recorded played card and a definition that marks it as an action card; a
		/// null PlayedActionCard gives false without touching the definition.
		/// </summary>
		internal static bool IsActionCardPlayed(AIData aiData)
		{
			return aiData.PlayedActionCard != null && aiData.PlayedActionCard.GetCardDefinition().IsActionCard();
		}

		internal static bool IsDiscardActionPlayed(RivalsGameActionId actionId)
		{
			return actionId == RivalsGameActionId.Base_DiscardACard ||
				   actionId == RivalsGameActionId.Base_SwapHandCardDropToStack;
		}

		internal static bool IsCardRemovedFromPrincipality(RivalsGameActionId actionId)
		{
			return actionId == RivalsGameActionId.Theme_DiscardBoardCard;
		}

		/// <summary>
		/// These actions send a card from a principality back to a stack: the feud building choice,
		/// riots, the arsonist and the archer.
		/// </summary>
		internal static bool IsCardToStackFromPrincipality(RivalsGameActionId actionId)
		{
			return actionId == RivalsGameActionId.Base_EventCardFeudSelectBuilding || actionId == RivalsGameActionId.EOT_EventCardRiots
				|| actionId == RivalsGameActionId.EOT_ActionCardArsonistDiscardBuilding || actionId == RivalsGameActionId.EOT_ActionCardArcherDiscardUnit;
		}

		internal static bool IsStackSearched(RivalsGameActionId actionId)
		{
			return actionId == RivalsGameActionId.Base_SwapHandCardStackSearch;
		}

		internal static bool IsFraternalFeudSelectCards(RivalsGameActionId actionId)
		{
			return actionId == RivalsGameActionId.Base_EventCardFraternalFeudsSelectCards;
		}

		/// <summary>
		/// Returns the other of seats 0 and 1: a local index of 1 gives 0, and any other local
		/// index, including 0, gives 1.
		/// </summary>
		internal static int GetAiPlayerIndex()
		{
			return Common.Net.CommonNetworking.Instance.LocalPlayer.Details.Index == 1 ? 0 : 1;
		}

		/// <summary>
		/// Counts the tracked OpenStack1 and Unknown cards, then subtracts the local player's hand
		/// size minus the tracked opponent hand list size.
		/// </summary>
		internal static int GetRemainingCardsCount(RivalsGameState rivalsGameState)
		{
			int remainingCardsCount = RivalsAIManager.Instance.GetList(RivalsAICardLocation.OpenStack1).Count;
			remainingCardsCount += RivalsAIManager.Instance.GetList(RivalsAICardLocation.Unknown).Count;
			// Because of operator precedence, the whole difference is subtracted; e.g. 10
			// open-stack plus 20 unknown, a local hand of 5 and 3 tracked opponent cards gives 30
			// - (5 - 3) = 28.
			remainingCardsCount -=
				rivalsGameState.PlayerState[Common.Net.CommonNetworking.Instance.LocalPlayer.Details.Index]
					.HandCards.Count -
				RivalsAIManager.Instance.GetList(RivalsAICardLocation.HandcardsOpponent).Count;
			return remainingCardsCount;
		}

		internal static bool CardAvailableToAi(RivalsCardIds cardId)
		{
			// card exists in stack 1, is unknown, or in ai handcards
			RivalsAICardBase aiCard =
				RivalsAIManager.Instance.GetList(RivalsAICardLocation.Stack1).Find(c => c.GetCardId() == cardId);
			// The lists are tried in the order Stack1, Unknown, HandcardsAI; the first hit ends
			// the search and only its existence matters.
			if (aiCard == null)
			{
				aiCard = RivalsAIManager.Instance.GetList(RivalsAICardLocation.Unknown).Find(c => c.GetCardId() == cardId);
				if (aiCard == null)
				{
					aiCard =
						RivalsAIManager.Instance.GetList(RivalsAICardLocation.HandcardsAI)
							.Find(c => c.GetCardId() == cardId);
					if (aiCard == null)
					{
						return false;
					}
				}
			}

			return true;
		}

		#region ContextChoices

		internal static bool IsActionPhase(Common.GameLogic.Model.CommonGameState gameState)
		{
			return gameState.ContextState.CurrentContextId.RivalsContextId.Value ==
				   RivalsGameActionContextId.Base_ActionPhase;
		}

		internal static bool IsPayResourcePhase(Common.GameLogic.Model.CommonGameState gameState)
		{
			return gameState.ContextState.CurrentContextId.RivalsContextId.Value == RivalsGameActionContextId.Base_Build;
		}

		internal static bool IsStartPhase(Common.GameLogic.Model.CommonGameState gameState)
		{
			return gameState.ContextState.CurrentContextId.RivalsContextId.Value ==
				   RivalsGameActionContextId.Base_DrawStartCard;
		}

		internal static bool IsRollDicePhase(Common.GameLogic.Model.CommonGameState gameState)
		{
			return gameState.ContextState.CurrentContextId.RivalsContextId.Value == RivalsGameActionContextId.Base_RollDice;
		}

		internal static bool IsMarketplaceBonusResource(Common.GameLogic.Model.CommonGameState gameState)
		{
			return gameState.ContextState.CurrentContextId.RivalsContextId.Value ==
				   RivalsGameActionContextId.Base_MarketplaceBonusResource;
		}

		internal static bool IsBrigittaPhase(Common.GameLogic.Model.CommonGameState gameState)
		{
			return gameState.ContextState.CurrentContextId.RivalsContextId.Value ==
				   RivalsGameActionContextId.Base_ActionCardBrigitta;
		}

		/// <summary>
		/// Counts the draw-card and all hand-card swap contexts (drop, draw, pay for a stack
		/// search, stack search) as the end of a turn.
		/// </summary>
		internal static bool IsEndTurnPhase(Common.GameLogic.Model.CommonGameState gameState)
		{
			switch (gameState.ContextState.CurrentContextId.RivalsContextId.Value)
			{
				case RivalsGameActionContextId.Base_DrawCard:
				case RivalsGameActionContextId.Base_SwapHandCardDrop:
				case RivalsGameActionContextId.Base_SwapHandCardDraw:
				case RivalsGameActionContextId.Base_SwapHandCardPayStackSearch:
				case RivalsGameActionContextId.Base_SwapHandCardStackSearch:
					return true;

				default:
					return false;
			}
		}

		internal static bool IsScoutEnterPhase(Common.GameLogic.Model.CommonGameState gameState)
		{
			return gameState.ContextState.CurrentContextId.RivalsContextId.Value ==
				   RivalsGameActionContextId.Base_ActionCardScoutEnterOrSkip;
		}

		internal static bool IsScoutPhase(Common.GameLogic.Model.CommonGameState gameState)
		{
			return gameState.ContextState.CurrentContextId.RivalsContextId.Value ==
				   RivalsGameActionContextId.Base_ActionCardScout;
		}

		internal static bool IsRelocationPhase(Common.GameLogic.Model.CommonGameState gameState)
		{
			return gameState.ContextState.CurrentContextId.RivalsContextId.Value ==
				   RivalsGameActionContextId.Base_ActionCardRelocation;
		}

		internal static bool IsBuildRegionsPhase(Common.GameLogic.Model.CommonGameState gameState)
		{
			return gameState.ContextState.CurrentContextId.RivalsContextId.Value ==
				   RivalsGameActionContextId.Base_BuildRegions;
		}

		/// <summary>
		/// Both the plentiful harvest dice event and the trade ships race event count as gaining a
		/// resource.
		/// </summary>
		internal static bool IsGainingResource(Common.GameLogic.Model.CommonGameState gameState)
		{
			return gameState.ContextState.CurrentContextId.RivalsContextId.Value ==
					RivalsGameActionContextId.Base_DiceEventPlentifulHarvest ||
				   gameState.ContextState.CurrentContextId.RivalsContextId.Value ==
				   RivalsGameActionContextId.Base_EventCardTradeShipsRace;
		}

		internal static bool IsGainingResourceByCelebration(Common.GameLogic.Model.CommonGameState gameState)
		{
			return gameState.ContextState.CurrentContextId.RivalsContextId.Value ==
				   RivalsGameActionContextId.Base_DiceEventCelebration;
		}

		internal static bool IsFeudSelectPossibleBuildings(Common.GameLogic.Model.CommonGameState gameState)
		{
			return gameState.ContextState.CurrentContextId.RivalsContextId.Value ==
				   RivalsGameActionContextId.Base_EventCardFeudSelectPossibleBuildings;
		}

		internal static bool IsFeudSelectBuilding(Common.GameLogic.Model.CommonGameState gameState)
		{
			return gameState.ContextState.CurrentContextId.RivalsContextId.Value ==
				   RivalsGameActionContextId.Base_EventCardFeudSelectBuilding;
		}

		internal static bool IsInventorGainingResource(Common.GameLogic.Model.CommonGameState gameState)
		{
			return gameState.ContextState.CurrentContextId.RivalsContextId.Value ==
				   RivalsGameActionContextId.Base_EventCardInvention;
		}

		internal static bool IsDiscardACard(Common.GameLogic.Model.CommonGameState gameState)
		{
			return gameState.ContextState.CurrentContextId.RivalsContextId.Value ==
				   RivalsGameActionContextId.Base_DiscardCard;
		}

		internal static bool IsTradeResourcePhase(Common.GameLogic.Model.CommonGameState gameState)
		{
			return gameState.ContextState.CurrentContextId.RivalsContextId.Value ==
				   RivalsGameActionContextId.Base_TradeResource;
		}

		internal static bool IsLargeTradeShipPhase(Common.GameLogic.Model.CommonGameState gameState)
		{
			return gameState.ContextState.CurrentContextId.RivalsContextId.Value ==
				   RivalsGameActionContextId.Base_ActiveSkillLargeTradingShip;
		}

		internal static bool IsMerchantCaravanPhase(Common.GameLogic.Model.CommonGameState gameState)
		{
			return gameState.ContextState.CurrentContextId.RivalsContextId.Value ==
				   RivalsGameActionContextId.Base_ActionCardMerchantCaravan;
		}

		internal static bool IsGoldsmithPhase(Common.GameLogic.Model.CommonGameState gameState)
		{
			return gameState.ContextState.CurrentContextId.RivalsContextId.Value ==
				   RivalsGameActionContextId.Base_ActionCardGoldsmith;
		}

		internal static bool IsBonusPlentyfulHarvest(Common.GameLogic.Model.CommonGameState gameState)
		{
			return gameState.ContextState.CurrentContextId.RivalsContextId.Value ==
				   RivalsGameActionContextId.Base_BonusResourcesAfterPlentifulHarvest;
		}

		internal static bool IsFraternalFeud(Common.GameLogic.Model.CommonGameState gameState)
		{
			return gameState.ContextState.CurrentContextId.RivalsContextId.Value ==
				   RivalsGameActionContextId.Base_EventCardFraternalFeud;
		}

		internal static bool IsTravelingMerchant(Common.GameLogic.Model.CommonGameState gameState)
		{
			return gameState.ContextState.CurrentContextId.RivalsContextId.Value ==
				   RivalsGameActionContextId.Base_EventCardTravelingMerchant;
		}

		#endregion ContextChoices

		/// <summary>
		/// Moves one tracked card to targetLocation: the search locations are tried in array order,
		/// and only the first card matching both id and theme set is moved.
		/// </summary>
		internal static void SetLocationForCard(
			RivalsCardIds id, RivalsThemeSetTypes themeSet, RivalsAICardLocation[] searchLocations,
			RivalsAICardLocation targetLocation)
		{
			for (int i = 0; i < searchLocations.Length; i++)
			{
				RivalsAICardBase aiCard =
					RivalsAIManager.Instance.GetList(searchLocations[i])
						.Find(c => c.GetCardId() == id && c.GetThemeSet() == themeSet);
				if (aiCard != null)
				{
					aiCard.SetLocation(targetLocation);
					return;
				}
			}

			// Reached when no search location holds the card, or when the array is empty; the
			// card's location then stays as it was.
			UnityEngine.Debug.LogError("Could not find built card in AI cards." + id);
		}

		/// <summary>
		/// Only the six stack locations map to an index, which is the location's numeric value
		/// minus one; any other location gives -1.
		/// </summary>
		internal static int GetStackIndex(RivalsAICardLocation location)
		{
			if (location >= RivalsAICardLocation.Stack1 && location <= RivalsAICardLocation.Stack6)
			{
				return (int)(location - 1);
			}

			return -1;
		}

		/// <summary>
		/// For the build stack or an unknown location, picks the draw stack holding the most cards;
		/// any other location is mapped by GetStackIndex.
		/// </summary>
		internal static int GetBestStackIndex(RivalsAICardLocation location, Common.GameLogic.Model.CommonGameState gameState)
		{
			if (location == RivalsAICardLocation.BuildStack || location == RivalsAICardLocation.Unknown)
			{
				// stack with most cards
				int result = 0;
				int maxCards = 0;
				for (int i = 0; i < gameState.RivalsGameState.DrawStacks.Count; i++)
				{
					RivalsCardStack stack = gameState.RivalsGameState.DrawStacks[i];
					// The strict comparison keeps the lowest index on ties, and if every stack is
					// empty the result stays 0.
					if (stack.Cards.Count > maxCards)
					{
						maxCards = stack.Cards.Count;
						result = i;
					}
				}

				return result;
			}

			return GetStackIndex(location);
		}

		/// <summary>
		/// Returns the index of the first draw stack whose theme set matches, scanning from index
		/// 0, or -1 if none match.
		/// </summary>
		internal static int GetRandomStackIndex(Common.GameLogic.Model.CommonGameState gameState,
			RivalsThemeSetTypes themeSet)
		{
			for (int i = 0; i < gameState.RivalsGameState.DrawStacks.Count; i++)
			{
				if (gameState.RivalsGameState.DrawStacks[i].ThemeSet == themeSet)
				{
					return i;
				}
			}

			return -1;
		}

		/// <summary>
		/// Picks the position in the given stack whose card the AI values most, judged against the
		/// AI's hand cards.
		/// </summary>
		internal static int GetBestCardIndexInStack(RivalsCardStack stack, Common.GameLogic.Model.CommonGameState gameState, int playerIndex)
		{
			int bestIndex = 0;
			int bestValue = 0;
			// The pool gathers unknown, known, this stack's own tracked list and the opponent's
			// hand, so a card id seen in the stack can be matched to its AI card object.
			List<RivalsAICardBase> allCards = new List<RivalsAICardBase>();
			allCards.AddRange(RivalsAIManager.Instance.GetList(RivalsAICardLocation.Unknown));
			allCards.AddRange(RivalsAIManager.Instance.GetList(RivalsAICardLocation.Known));
			// The tracked list for this stack is found by adding the stack's position in
			// DrawStacks to DrawStack0.
			allCards.AddRange(RivalsAIManager.Instance.GetList(RivalsAICardLocation.DrawStack0 + gameState.RivalsGameState.DrawStacks.IndexOf(stack)));
			allCards.AddRange(RivalsAIManager.Instance.GetList(RivalsAICardLocation.HandcardsOpponent));
			for (int i = 0; i < stack.Cards.Count; i++)
			{
				RivalsCardIds id = stack.Cards[i].CardData.GetCardDefinition().Id;
				// Takes the first pool entry with the same card id, so duplicates in the pool
				// don't change the result.
				RivalsAICardBase card = allCards.Find(c => c.GetCardId() == id);
				int value = card.GetDecisionValueConsideringHandCards(gameState, playerIndex, true);
				// Only values above 0 replace the default, so if no card scores above 0 the first
				// position, index 0, is returned; ties keep the earlier position.
				if (value > bestValue)
				{
					bestValue = value;
					bestIndex = i;
				}
			}

			return bestIndex;
		}

		/// <summary>
		/// Sums the given static attribute over every AI hand card; cards without that attribute
		/// add nothing, so an empty hand gives 0.
		/// </summary>
		internal static int GetHandcardPoints(RivalsCardAttribute attrib)
		{
			List<RivalsAICardBase> handcards = RivalsAIManager.Instance.GetList(RivalsAICardLocation.HandcardsAI);
			int points = 0;
			foreach (RivalsAICardBase handcard in handcards)
			{
				if (handcard.GetDefinition().StaticAttributes.ContainsKey(attrib))
				{
					points += handcard.GetDefinition().StaticAttributes[attrib];
				}
			}

			return points;
		}

		/// <summary>
		/// Appends the first BuildStack card with this id to the caller's list; if there is none,
		/// the list is left unchanged.
		/// </summary>
		internal static void AddFirstCardFromStack(List<RivalsAICardBase> allCards, RivalsCardIds cardId)
		{
			RivalsAICardBase foundInFirstStack =
				RivalsAIManager.Instance.GetList(RivalsAICardLocation.BuildStack).Find(b => b.GetCardId() == cardId);
			if (foundInFirstStack != null)
			{
				allCards.Add(foundInFirstStack);
			}
		}

		/// <summary>
		/// The bridge calls below all run with the AI player index, so each answer describes the
		/// AI's own hand, resources or principality.
		/// </summary>
		internal static int GetHandCardIndex(Common.GameLogic.Model.CommonGameState gameState, RivalsCardIds cardId)
		{
			return Rivals.Helper.RivalsInformationBridge.GetHandCardIndex(
				gameState, cardId, GetAiPlayerIndex());
		}

		internal static bool HasEnoughResources(RivalsGameState rivalsGameState, GameLogic.RivalsResourceModel buildCosts)
		{
			return Rivals.Helper.RivalsInformationBridge.HasEnoughResources(
				rivalsGameState, buildCosts, GetAiPlayerIndex());
		}

		public static List<RivalsCardData> GetRegionsNeighbors(RivalsGameState rivalsGameState,
			CardGridPosition gridPos)
		{
			return Rivals.Helper.RivalsInformationBridge.GetRegionsNeighbors(
				rivalsGameState, gridPos, GetAiPlayerIndex());
		}

		/// <summary>
		/// checkIsFree defaults to false and is passed straight through to the bridge.
		/// </summary>
		public static List<CardGridPosition> GetBestPositionBetweenRegions(RivalsGameState rivalsGameState,
			RivalsCardAttribute[] checkRegion, bool checkIsFree = false)
		{
			return Rivals.Helper.RivalsInformationBridge.GetBestPositionBetweenRegions(
				rivalsGameState, checkRegion, GetAiPlayerIndex(), checkIsFree);
		}

		public static bool IsStrengthHeroAvailable(RivalsGameState rivalsGameState)
		{
			return Rivals.Helper.RivalsInformationBridge.IsStrengthHeroAvailable(
				rivalsGameState, GetAiPlayerIndex());
		}

		internal static bool CanGetAdvantage(Common.GameLogic.Model.CommonGameState commonGameState,
			RivalsCardAttribute attribute, RivalsGameCardDefinition definition)
		{
			return Rivals.Helper.RivalsInformationBridge.CanGetAdvantage(
				commonGameState, attribute, definition, GetAiPlayerIndex());
		}
	}
}
