/*
 * Implements the Relocation action card, which swaps the grid positions of two cards in the active
 * player's own principality. SetupRelocationAction collects candidate positions into the action's
 * CardExchange. SelectCardForRelocation fills SelectedFirst and then SelectedSecond, and
 * IsCardSelectable limits later picks to cards that CanRelocateCards accepts as partners of the
 * first. ApplyRelocationPlay performs the swap, then marks the card played and discards it from
 * hand. Every step shares the CardExchange object, so it must exist before IsCardSelectable or the
 * selection helpers run.
 */
using System.Collections.Generic;
using Common.GameLogic;
using Common.GameLogic.Model;
using Rivals.GameLogic.Model;
using Rivals.GameLogic.Rules;

namespace Rivals.GameLogic.Rules
{
	public static class BaseActionCardRelocationRule
	{
		public static bool IsValidRelocationEnter(CommonGameActionState action, CommonGameState commonGameState, bool validationBeforeApply)
		{
			RivalsGameState gameState = commonGameState.RivalsGameState;
			if (action.PlayerId.Value != gameState.MatchState.GetActivePlayerId(gameState))
			{
				return false;
			}
			if (!RelocationPlayable(commonGameState, action.PlayerId.Value))
			{
				return false;
			}

			if (validationBeforeApply && !BaseBuildHandCardRule.IsActionHandCardIndexMatching(gameState, action.RivalsGameActionState, action.PlayerId.Value, RivalsCardIds.Relocation))
			{
				return false;
			}
			return true;
		}

		public static bool RelocationPlayable(CommonGameState commonGameState, int playerID)
		{
			if(commonGameState.ContextState.CurrentContextId.RivalsContextId.Value != RivalsGameActionContextId.Base_ActionPhase)
			{
				return false;
			}

			if(!BaseBuildHandCardRule.HasPlayerCardOfID(commonGameState.RivalsGameState, playerID, RivalsCardIds.Relocation))
			{
				return false;
			}

			return true;
		}

		public static void SetupRelocationAction(RivalsGameState gameState, RivalsGameActionState action, int playerID)
		{
			RivalsPrincipalityState principality = gameState.BoardState.Principalities[playerID];

			// CardExchange is created only when absent, and IsCardSelectable below reads
			// CardExchange.SelectedFirst, so the exchange has to exist before the loop runs.
			if(action.CardExchange == null)
			{
				action.CardExchange = BaseCardExchange.CreateEmpty();
				action.CardExchange.CandidatesRegions = new List<CardGridPosition>();
				action.CardExchange.CandidatesNonRegions = new List<CardGridPosition>();
			}

			List<RivalsCardData> cards = RivalsPrincipalityManager.cards.GetAllCards(principality);
			foreach (var card in cards)
			{
				if(IsCardSelectable(gameState, action, card.GetCardState(principality)))
				{
					// Center-region cards go to CandidatesRegions and every other selectable card
					// goes to CandidatesNonRegions.
					if(card.GetCardDefinition().PlacingType == RivalsCardLocations.CenterRegion)
					{
						action.CardExchange.CandidatesRegions.Add(card.GridPosition);
					}
					else
					{
						action.CardExchange.CandidatesNonRegions.Add(card.GridPosition);
					}
				}
			}

			// A group with exactly one candidate is emptied, so a list left non-empty holds at
			// least two positions; for example, one selectable region and three selectable other
			// cards leave CandidatesRegions empty and three entries in CandidatesNonRegions.
			if(action.CardExchange.CandidatesRegions.Count == 1)
			{
				action.CardExchange.CandidatesRegions.Clear();
			}
			if(action.CardExchange.CandidatesNonRegions.Count == 1)
			{
				action.CardExchange.CandidatesNonRegions.Clear();
			}
		}

		public static bool IsValidRelocationPlay(CommonGameActionState action, CommonGameState commonGameState, bool validationBeforeApply)
		{
			RivalsGameState gameState = commonGameState.RivalsGameState;
			if (action.PlayerId.Value != gameState.MatchState.GetActivePlayerId(gameState))
			{
				return false;
			}

			if (validationBeforeApply)
			{
				if (!BaseBuildHandCardRule.IsActionHandCardIndexMatching(gameState, action.RivalsGameActionState, action.PlayerId.Value, RivalsCardIds.Relocation))
				{
					return false;
				}
			}
			return true;
		}

		public static void ApplyRelocationPlay(CommonGameState commonGameState, RivalsGameActionState action, int playerID)
		{
			RivalsGameState gameState = commonGameState.RivalsGameState;
			RivalsPrincipalityState principality = gameState.BoardState.Principalities[playerID];

			// The swap uses the two grid positions stored during selection, so SelectedFirst and
			// SelectedSecond must both be set before this call.
			RivalsPrincipalityManager.cards.SwapCardsAtPositions(principality, action.CardExchange.SelectedFirst, action.CardExchange.SelectedSecond);

			BaseSharedRules.MarkPlayActionCard(gameState, action, playerID);
			// The discard uses the hand-card index held in the action, the same index the
			// validators check against the Relocation card.
			BaseBuildHandCardRule.ApplyDiscardHandCardAtIndex(gameState, action, playerID);
		}

		/// <summary>
		/// A card is selectable only when the active player owns it and its placing type is not one
		/// of the six excluded kinds below. Once a first card is chosen, that card itself is
		/// rejected and any other card must also pass CanRelocateCards against it.
		/// </summary>
		public static bool IsCardSelectable(RivalsGameState gameState, RivalsGameActionState action, RivalsGameCardState card)
		{
			int activePlayerID = gameState.MatchState.GetActivePlayerId(gameState);
			if(activePlayerID == card.CardData.OwnerPlayerID)
			{
				RivalsGameCardDefinition cardDefinition = card.CardData.GetCardDefinition();
				if(cardDefinition.PlacingType != RivalsCardLocations.ExpansionRegion &&
				   cardDefinition.PlacingType != RivalsCardLocations.ExpansionDecoupledRegion &&
				   cardDefinition.PlacingType != RivalsCardLocations.CenterCity &&
				   cardDefinition.PlacingType != RivalsCardLocations.EndOfGameItem &&
				   cardDefinition.PlacingType != RivalsCardLocations.Sea &&
				   cardDefinition.PlacingType != RivalsCardLocations.CenterSettlement)
				{
					if(action.CardExchange.SelectedFirst != null)
					{
						if(card.CardData.GridPosition.Equals(action.CardExchange.SelectedFirst))
						{
							return false;
						}

						RivalsPrincipalityState principality = gameState.BoardState.Principalities[activePlayerID];
						RivalsGameCardState selectedFirstCard = RivalsPrincipalityManager.cards.GetCardAtPosition(principality, action.CardExchange.SelectedFirst);
						return CanRelocateCards(gameState, card, selectedFirstCard);
					}

					return true;
				}
			}
			return false;
		}

		public static bool FirstCardSet(RivalsGameActionState action)
		{
			return action.CardExchange.SelectedFirst != null;
		}

		public static void ClearFirstSelected(RivalsGameActionState action)
		{
			action.CardExchange.SelectedFirst = null;
		}

		/// <summary>
		/// Accepts a pair only when both cards share an owner and one of three cases holds: equal
		/// placing types, both cards being some kind of city expansion, or a settlement expansion
		/// paired with a city expansion where each card has an adjacent city. For example, a
		/// settlement expansion with no neighbouring city cannot trade places with a city
		/// expansion, even in the same principality.
		/// </summary>
		public static bool CanRelocateCards(RivalsGameState gameState, RivalsGameCardState cardA, RivalsGameCardState cardB)
		{
			if(cardA.CardData.OwnerPlayerID != cardB.CardData.OwnerPlayerID)
			{
				return false;
			}

			RivalsGameCardDefinition a = cardA.CardData.GetCardDefinition();
			RivalsGameCardDefinition b = cardB.CardData.GetCardDefinition();
			if(a.PlacingType == b.PlacingType)
			{
				return true;
			}
			else if(a.IsAnyKindOfCityExpansion() && b.IsAnyKindOfCityExpansion())
			{
				return true;
			}
			else if(a.PlacingType == RivalsCardLocations.ExpansionSettlement && b.IsAnyKindOfCityExpansion() ||
				b.PlacingType == RivalsCardLocations.ExpansionSettlement && a.IsAnyKindOfCityExpansion())
			{
				// Allow relocation CCaRR <-> CCaSR iff both cards have an adjacent city.
				RivalsPrincipalityState principality = gameState.GetPrincipalityStateForPlayer(cardA.CardData.OwnerPlayerID.Value);
				RivalsCardData castle1 = RivalsPrincipalityManager.cards.GetAdjacentCity(principality, cardA.CardData);
				RivalsCardData castle2 = RivalsPrincipalityManager.cards.GetAdjacentCity(principality, cardB.CardData);

				if(castle1 != null && castle2 != null)
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Returns false for the six placing types that IsCardSelectable excludes plus
		/// CenterRegion, and true for every other placing type.
		/// </summary>
		public static bool IsCardExpansionButNotRegion(RivalsGameCardState card)
		{
			RivalsGameCardDefinition cardDefinition = card.CardData.GetCardDefinition();
			if(cardDefinition.PlacingType == RivalsCardLocations.ExpansionRegion ||
			   cardDefinition.PlacingType == RivalsCardLocations.ExpansionDecoupledRegion ||
			   cardDefinition.PlacingType == RivalsCardLocations.Sea ||
			   cardDefinition.PlacingType == RivalsCardLocations.CenterCity ||
			   cardDefinition.PlacingType == RivalsCardLocations.EndOfGameItem ||
			   cardDefinition.PlacingType == RivalsCardLocations.CenterSettlement ||
			   cardDefinition.PlacingType == RivalsCardLocations.CenterRegion)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Returns false without changing state when the card is not selectable. Otherwise the
		/// card's position fills SelectedFirst, or SelectedSecond if the first is already taken.
		/// Once both are set, further selections change nothing but still return true.
		/// </summary>
		public static bool SelectCardForRelocation(CommonGameState commonGameState, RivalsGameActionState action, RivalsGameCardState card)
		{
			if(!IsCardSelectable(commonGameState.RivalsGameState, action, card))
			{
				if(action.CardExchange.CandidatesNonRegions.Contains(card.CardData.GridPosition) || action.CardExchange.CandidatesRegions.Contains(card.CardData.GridPosition))
				{
					return false;
				}
				return false;
			}

			if(action.CardExchange.SelectedFirst == null)
			{
				action.CardExchange.SelectedFirst = card.CardData.GridPosition;
			}
			else if(action.CardExchange.SelectedSecond == null)
			{
				action.CardExchange.SelectedSecond = card.CardData.GridPosition;
			}
			return true;
		}
	}
}
