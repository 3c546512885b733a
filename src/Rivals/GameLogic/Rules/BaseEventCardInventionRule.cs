/*
 * Prepares, validates and applies the invention event for one player. Setup counts the player's
 * building cards that carry progress points, capped at two, and stores that as the number of
 * resources to choose. It then lists as candidates the grid positions of the cards returned by
 * GetResourceCardsNotMaxedOut. AddResourceToSelected appends chosen positions, IsValid checks the
 * count and the candidate supply (and, with validationBeforeApply, the selection itself), and
 * Apply raises each selected card's rotation by one. Setup must run first, because it creates the
 * InventionCard that every other method reads.
 */
using Common.GameLogic.Model;
using Rivals.GameLogic.Model;
using System.Collections.Generic;

namespace Rivals.GameLogic.Rules
{
	public static class BaseEventCardInventionRule
	{

		public static void Setup(CommonGameActionState action, CommonGameState commonGameState)
		{
			
			action.RivalsGameActionState.InventionCard = BaseInventionCard.CreateEmpty();
			action.RivalsGameActionState.InventionCard.Selected = new List<CardGridPosition>();
			// Counting stops at two: three buildings with progress points still give 2, one gives
			// 1, and none gives 0.
			int candidatesCount = 0;
			var principality = commonGameState.RivalsGameState.GetPrincipalityStateForPlayer(action.PlayerId.Value);
			var buildingCards = RivalsPrincipalityManager.cards.GetHashedCardsByCategory(principality, RivalsCardCategory.Building);
			foreach (var card in buildingCards)
			{
				var cardState = card.GetCardState(principality);
				// Cards that have no state in this principality are skipped and do not count.
				if (cardState == null)
				{
					continue;
				}
				else
				{
					var progressPoints = cardState.GetTotalAttributesOfType(RivalsCardAttribute.ProgressPoint);
					if (progressPoints > 0)
					{
						candidatesCount++;
						if (candidatesCount >= 2)
						{
							break;
						}
					}
				}
			}
			// A count of 0 makes IsValid reject the action later.
			action.RivalsGameActionState.InventionCard.ResourcesToChoose = candidatesCount;
			var candidateCards = RivalsPrincipalityManager.regions.GetResourceCardsNotMaxedOut(principality);
			foreach (var candCard in candidateCards)
			{
				action.RivalsGameActionState.InventionCard.Candidates.Add(candCard.CardData.GridPosition);
			}
		}

		public static bool IsValid(CommonGameActionState action, CommonGameState gameState, bool validationBeforeApply = false)
		{
			var numberCards = action.RivalsGameActionState.InventionCard.ResourcesToChoose;
			// ResourcesToChoose is nullable. A null value passes this check but then fails in
			// CanChooseResources, while 0 or a negative value fails here.
			if (numberCards != null && !(numberCards > 0))
			{
				return false;
			}
			if (!CanChooseResources(gameState.RivalsGameState, action))
			{
				return false;
			}
			// The selection is checked only right before apply, so partial selections pass earlier
			// validation.
			if (validationBeforeApply && !IsSelectionSetupValid(action))
			{
				return false;
			}
			return true;
		}

		public static void Apply(RivalsGameState gameState, CommonGameActionState actionState)
		{
			var spliteSelection = actionState.RivalsGameActionState.InventionCard.Selected;
			var principality = gameState.GetPrincipalityStateForPlayer(actionState.PlayerId.Value);
			// Selected is a list, so a position added twice is rotated twice.
			foreach (var pos in spliteSelection)
			{
				var cardState = RivalsPrincipalityManager.cards.GetCardAtPosition(principality, pos);
				cardState.IncreaseRotation(1, gameState.BoardState.Principalities[actionState.PlayerId.Value]);
			}
		}

		/// <summary>
		/// Adds the card's position only if it is among the candidates and holds less than 3;
		/// otherwise it returns false and leaves the selection unchanged. It does not check for
		/// duplicates or cap the number of selections.
		/// </summary>
		public static bool AddResourceToSelected(CommonGameActionState actionState, RivalsGameCardState card)
		{
			bool foundInCandidates = false;
			foreach (var candidate in actionState.RivalsGameActionState.InventionCard.Candidates)
			{
				if (candidate.Equals(card.CardData.GridPosition))
				{
					foundInCandidates = true;
					break;
				}
			}
			if (!foundInCandidates)
			{
				return false;
			}
			if (card.GetTotalAttributeAmountFromRotation() >= 3)
			{
				return false;
			}
			actionState.RivalsGameActionState.InventionCard.Selected.Add(card.CardData.GridPosition);
			return true;
		}

		public static bool IsSelectionSetupValid(CommonGameActionState action)
		{
			foreach (var selectedCandidate in action.RivalsGameActionState.InventionCard.Selected)
			{
				if (!action.RivalsGameActionState.InventionCard.Candidates.Contains(selectedCandidate))
				{
					return false;
				}
			}
			var resourcesToChoose = action.RivalsGameActionState.InventionCard.ResourcesToChoose;
			if (resourcesToChoose != null)
			{
				// Selecting fewer than ResourcesToChoose fails, but selecting more is not rejected
				// here.
				if (action.RivalsGameActionState.InventionCard.Selected.Count < resourcesToChoose.Value)
				{
					return false;
				}
			}
			return true;
		}

		private static bool CanChooseResources(RivalsGameState gameState, CommonGameActionState actionState)
		{
			var resourcesToChoose = actionState.RivalsGameActionState.InventionCard.ResourcesToChoose;
			if (resourcesToChoose == null)
			{
				return false;
			}
			// For example, ResourcesToChoose 2 with only 1 candidate fails, because the selection
			// could never be filled.
			if (actionState.RivalsGameActionState.InventionCard.Candidates.Count < resourcesToChoose.Value)
			{
				return false;
			}
			return true;
		}
	}
}
