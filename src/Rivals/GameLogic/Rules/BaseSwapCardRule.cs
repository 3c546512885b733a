/*
 * Rules for swapping cards between a player's hand and the shared draw stacks. Dropping moves a
 * hand card onto a draw stack, and drawing moves the top card of a draw stack into the hand.
 * Paying spends resource fields and stores the chosen stack index in the intermediate state. Stack
 * search then moves the selected cards of that stack into the hand and clears the index. Each
 * IsValid method first requires the acting player to be the active player, and its deeper checks
 * run only when validationBeforeApply is set. The Apply methods that move cards record the
 * affected card and stack in a fresh AiData.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Rivals.GameLogic.Model;
using Common.GameLogic.Model;

namespace Rivals.GameLogic.Rules
{
	public class BaseSwapCardRule
	{

		/// <summary>
		/// Fallback used when no hand card index is given; it is negative, so the bounds check in
		/// IsValidDropCard rejects it.
		/// </summary>
		public static int INVALIDE_STACK = -1;

		public static bool IsValidDropCard(CommonGameActionState actionState, RivalsGameState gameState, bool validationBeforeApply)
		{
			if (actionState.PlayerId.Value != gameState.MatchState.GetActivePlayerId(gameState))
			{
				return false;
			}

			if (validationBeforeApply)
			{
				// The bounds check must come before the hand is indexed, because the index comes
				// from the action unchecked.
				int handCardIndex = actionState.RivalsGameActionState.DrawStackInteraction.HandCardIndex.GetValueOrDefault(INVALIDE_STACK);
				if (handCardIndex < 0 || handCardIndex >= gameState.PlayerState[actionState.PlayerId.Value].HandCards.Count)
				{
					return false;
				}
				RivalsGameCardState card = gameState.PlayerState[actionState.PlayerId.Value].HandCards[handCardIndex];
				if (!BaseDrawCardRule.AbleToDropCardToDrawStack(card, gameState, actionState.RivalsGameActionState.DrawStackInteraction.StackIndex))
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Does no bounds checks of its own; it expects IsValidDropCard with validationBeforeApply
		/// to have passed for the same stack and hand indices.
		/// </summary>
		public static void ApplyDropCard(RivalsGameState gameState, RivalsGameActionState actionState, int playerID)
		{
			int stackIndex = actionState.DrawStackInteraction.StackIndex;
			int cardIndex = actionState.DrawStackInteraction.HandCardIndex.GetValueOrDefault(INVALIDE_STACK);
			RivalsGameCardState card = gameState.PlayerState[playerID].HandCards[cardIndex];

			// The card goes to the end of the stack, the opposite end from index 0, where
			// ApplyDrawCard takes cards.
			gameState.DrawStacks[stackIndex].Cards.Add(card);
			gameState.PlayerState[playerID].HandCards.RemoveAt(cardIndex);

			actionState.AiData = AIData.CreateEmpty();
			actionState.AiData.AffectedCardsForAI.Add(card.CardData);
			actionState.AiData.AffectedStackForAI.Add(stackIndex);
		}

		public static bool IsValidDrawCard(CommonGameActionState actionState, RivalsGameState gameState, bool validationBeforeApply)
		{
			if (actionState.PlayerId.Value != gameState.MatchState.GetActivePlayerId(gameState))
			{
				return false;
			}

			if (validationBeforeApply && !BaseDrawCardRule.AbleToDrawCardsFromHandCardStack(gameState, actionState.RivalsGameActionState.DrawStackInteraction.StackIndex))
			{
				return false;
			}

			return true;
		}

		public static void ApplyDrawCard(RivalsGameState gameState, RivalsGameActionState actionState, int playerID)
		{
			int stackIndex = actionState.DrawStackInteraction.StackIndex;
			RivalsGameCardState card = gameState.DrawStacks[stackIndex].Cards[0];

			// remember card index from hand for AI handling
			actionState.HandCardIndex = gameState.PlayerState[playerID].HandCards.Count;

			// Removing by reference takes out the first occurrence, which is the top card read
			// above.
			gameState.DrawStacks[stackIndex].Cards.Remove(card);
			gameState.PlayerState[playerID].HandCards.Add(card);

			actionState.AiData = AIData.CreateEmpty();
			actionState.AiData.AffectedCardsForAI.Add(card.CardData);
			actionState.AiData.AffectedStackForAI.Add(stackIndex);
		}

		public static bool IsValidSkipSwapACard(CommonGameActionState actionState, RivalsGameState gameState, bool validationBeforeApply)
		{
			if (actionState.PlayerId.Value != gameState.MatchState.GetActivePlayerId(gameState))
			{
				return false;
			}
			return true;
		}

		public static void ApplySkipSwapACard(RivalsGameState gameState, RivalsGameActionState actionState, int playerID)
		{
			// nothing to do here log contains action and confirm-/redo-stacks contains state to recover to do something with PlayerID if required
		}

		public static bool EnoughResourcesPayedForHandCardSwap(CommonGameActionState action, RivalsGameState gameState)
		{
			// The total from the selected fields must exactly equal RequiredAttributeAmount, so
			// overpaying fails too, and a null required amount also fails.
			if (action.RivalsGameActionState.BuildCost.GetTotalAttributesBySelectedFields(gameState, action.PlayerId.Value) != action.RivalsGameActionState.RequiredAttributeAmount ||
				action.RivalsGameActionState.RequiredAttributeAmount == null)
			{
				return false;
			}
			return true;
		}

		public static void AddResourceFieldForPayment(RivalsGameActionState action, RivalsGameCardState card)
		{
			// Each call adds one more unit to pay from that field; calling it twice for the same
			// card stores 2 for its position.
			if (action.BuildCost.SelectedFields.ContainsKey(card.CardData.GridPosition))
			{
				action.BuildCost.SelectedFields[card.CardData.GridPosition]++;
			}
			else
			{
				action.BuildCost.SelectedFields.Add(card.CardData.GridPosition, 1);
			}
		}

		public static bool IsValidPayResources(CommonGameActionState action, RivalsGameState gameState, bool validationBeforeApply)
		{
			if (action.PlayerId.Value != gameState.MatchState.GetActivePlayerId(gameState))
			{
				return false;
			}
			RivalsPrincipalityState principality = gameState.GetPrincipalityStateForPlayer(action.PlayerId.Value);
			// The regions of the principality must hold at least the required amount in total;
			// when no amount is required, this check is skipped.
			int regionAmount = RivalsPrincipalityManager.regions.GetTotalAmountOfResources(principality);
			if (action.RivalsGameActionState.RequiredAttributeAmount != null &&
					regionAmount < action.RivalsGameActionState.RequiredAttributeAmount)
			{
				return false;
			}

			// Before apply, the payment must match exactly and the target stack must allow
			// drawing.
			if (validationBeforeApply)
			{
				if (!EnoughResourcesPayedForHandCardSwap(action, gameState))
				{
					return false;
				}

				if (!BaseDrawCardRule.AbleToDrawCardsFromHandCardStack(gameState, action.RivalsGameActionState.DrawStackInteraction.StackIndex))
				{
					return false;
				}
			}

			return true;
		}

		public static void ApplyPayResources(RivalsGameState gameState, RivalsGameActionState action, int playerID)
		{
			RivalsPrincipalityState principality = gameState.BoardState.Principalities[playerID];

			foreach (var entry in action.BuildCost.SelectedFields)
			{
				RivalsGameCardState card = RivalsPrincipalityManager.cards.GetCardAtPosition(principality, entry.Key);
				card.DecreaseRotation(entry.Value, principality);
			}

			// Stores the stack index for the following search step; ApplyStackSearch sets it back
			// to null.
			gameState.IntermediateState.StackIndex = action.DrawStackInteraction.StackIndex;
		}

		public static bool IsValidEnterPayResources(CommonGameActionState action, RivalsGameState gameState, bool validationBeforeApply)
		{
			if (action.PlayerId.Value != gameState.MatchState.GetActivePlayerId(gameState))
			{
				return false;
			}
			// The same check as IsValidPayResources without the exact-payment and stack checks, so
			// entering the payment step only needs enough resources in total.
			RivalsPrincipalityState principality = gameState.GetPrincipalityStateForPlayer(action.PlayerId.Value);
			int regionAmount = RivalsPrincipalityManager.regions.GetTotalAmountOfResources(principality);
			if (action.RivalsGameActionState.RequiredAttributeAmount != null &&
					regionAmount < action.RivalsGameActionState.RequiredAttributeAmount)
			{
				return false;
			}
			return true;
		}
		/// Cancel doesn't have to be checked validationBeforeApply, since the confirm-/logEntry-action stack will be emptied at cancel action.
		public static bool IsValidCancelPayResources(CommonGameActionState action, RivalsGameState gameState, bool validationBeforeApply)
		{
			if (action.PlayerId.Value != gameState.MatchState.GetActivePlayerId(gameState))
			{
				return false;
			}
			return true;
		}

		public static bool IsValidStackSearch(CommonGameActionState action, RivalsGameState gameState, bool validationBeforeApply)
		{
			if (action.PlayerId.Value != gameState.MatchState.GetActivePlayerId(gameState))
			{
				return false;
			}

			if (validationBeforeApply)
			{
				// Both the stack-level check and the selection-size check must pass.
				if (!BaseDrawCardRule.CanSelectedCardsBeDrawnFromStack(gameState, action.RivalsGameActionState))
				{
					return false;
				}
				if (!BaseStackSearchRule.IsCardSelectionValid(gameState, action.RivalsGameActionState))
				{
					return false;
				}
			}
			return true;
		}

		public static void ApplyStackSearch(RivalsGameState gameState, RivalsGameActionState action, int playerID)
		{
			int stackIndex = action.DrawSelectedCards.DrawStackIndex;
			List<RivalsGameCardState> cards = gameState.DrawStacks[stackIndex].Cards;

			action.AiData = AIData.CreateEmpty();
			action.AiData.AffectedStackForAI.Add(stackIndex);

			// copy cards from stack to hand...
			foreach (int cardIndex in action.DrawSelectedCards.SelectedCardIndices)
			{
				RivalsGameCardState card = cards[cardIndex];
				gameState.PlayerState[playerID].HandCards.Add(card);
				action.AiData.AffectedCardsForAI.Add(card.CardData);
			}
			// ... and remove the cards from the stack (in reverse order!)
			BaseDrawCardRule.RemoveSelectedCardIndicesFromStack(action, cards);

			// Ends the search by clearing the stack index that ApplyPayResources set.
			gameState.IntermediateState.StackIndex = null;

		}
	}
}
