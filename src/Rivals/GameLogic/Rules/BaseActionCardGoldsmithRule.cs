/*
 * Runs the Goldsmith card during Base_ActionPhase: the active player pays 3 gold from fields in
 * their principality and gains 2 resources, of any of six kinds, on fields. SetupGoldsmithAction
 * fills the action's SpecialTradeState with the amounts, the allowed resources and the gold fields
 * that can pay. The AddToSelected methods then count picks per grid position until the totals
 * match exactly. IsValidGoldsmithPlay checks those totals and the hand card before
 * ApplyGoldsmithPlay lowers and raises card rotations, marks the card as played and discards it.
 */
using System.Collections.Generic;
using Rivals.GameLogic.Model;
using Common.GameLogic.Model;

namespace Rivals.GameLogic.Rules
{
	public static class BaseActionCardGoldsmithRule
	{
		/// <summary>
		/// Gold paid per play; it is also the least total gold a player needs before the card
		/// counts as playable.
		/// </summary>
		public const int goldCosts = 3;
		/// <summary>
		/// Resources gained per play, spread over one or more selected fields.
		/// </summary>
		public const int gainedResources = 2;

		public static bool IsValidGoldsmithEnter(CommonGameActionState action, CommonGameState commonGameState, bool validationBeforeApply)
		{
			RivalsGameState gameState = commonGameState.RivalsGameState;

			if (action.PlayerId.Value != gameState.MatchState.GetActivePlayerId(gameState))
			{
				return false;
			}

			if (!GoldsmithCardPlayable(commonGameState, action.PlayerId.Value))
			{
				return false;
			}

			if (validationBeforeApply && !BaseBuildHandCardRule.IsActionHandCardIndexMatching(gameState, action.RivalsGameActionState, action.PlayerId.Value, RivalsCardIds.Goldsmith))
			{
				return false;
			}

			return true;
		}

		public static bool GoldsmithCardPlayable(CommonGameState commonGameState, int playerID)
		{
			if (commonGameState.ContextState.CurrentContextId.RivalsContextId.Value != RivalsGameActionContextId.Base_ActionPhase)
			{
				return false;
			}

			if (!BaseBuildHandCardRule.HasPlayerCardOfID(commonGameState.RivalsGameState, playerID, RivalsCardIds.Goldsmith))
			{
				return false;
			}

			RivalsPrincipalityState principalityState = commonGameState.RivalsGameState.GetPrincipalityStateForPlayer(playerID);
			// Gold is summed over the whole principality, so 1 gold on one field plus 2 on another
			// already meets the cost of 3.
			int totalGoldAmount = RivalsPrincipalityManager.regions.GetAttributeAmount(principalityState, RivalsCardAttribute.Gold);

			// The player needs enough gold to pay the action.
			if (totalGoldAmount < goldCosts)
			{
				return false;
			}

			return true;
		}

		public static void SetupGoldsmithAction(RivalsGameState gameState, RivalsGameActionState action, int playerID)
		{
			// PossibleResourcesForPay must be set before AddPossibleFieldsToPayToAction runs,
			// because that method filters fields by it.
			action.SpecialTradeState = BaseSpecialTradeState.CreateEmpty();
			action.SpecialTradeState.RequiredAmount = goldCosts;
			action.SpecialTradeState.GainedAmount = gainedResources;
			action.SpecialTradeState.PossibleResourcesForPay = new List<RivalsCardAttribute>() { RivalsCardAttribute.Gold };
			action.SpecialTradeState.PossibleResourcesForGain = new List<RivalsCardAttribute>() { RivalsCardAttribute.Brick, RivalsCardAttribute.Gold, RivalsCardAttribute.Grain, RivalsCardAttribute.Lumber, RivalsCardAttribute.Ore, RivalsCardAttribute.Wool };

			AddPossibleFieldsToPayToAction(gameState, action, playerID);
		}

		public static void AddPossibleFieldsToPayToAction(RivalsGameState gameState, RivalsGameActionState action, int playerID)
		{
			// Candidate fields are region cards, special ones included, whose resource is gold and
			// which currently hold at least one unit.
			RivalsPrincipalityState principalityState = gameState.BoardState.Principalities[playerID];
			List<RivalsCardData> cards = RivalsPrincipalityManager.regions.GetRegionCardsIncludingSpecial(principalityState);

			// Only possible to pay with fields containing gold.
			foreach (RivalsCardData field in cards)
			{
				RivalsCardAttribute fieldAttribute = field.GetResourceType();
				RivalsGameCardState cardState = field.GetCardState(principalityState);
				if (action.SpecialTradeState.PossibleResourcesForPay.Contains(fieldAttribute) && cardState.GetTotalAttributeAmountFromRotation() > 0)
				{
					action.SpecialTradeState.PossibleFieldsForPay.Add(field.GridPosition);
				}
			}
		}

		public static bool AddToSelectedFieldsPay(RivalsGameActionState action, RivalsGameCardState card)
		{
			// The check runs before adding, so through this method the paid total can reach
			// RequiredAmount but not go past it; with picks {A: 2, B: 1} the total is 3, so a
			// fourth pick is refused.
			if (EnoughPayedResources(action))
			{
				// No selection is allowed if enough resources selected.
				return false;
			}
			if (!action.SpecialTradeState.PossibleResourcesForPay.Contains(card.CardData.GetResourceType()) || card.GetTotalAttributeAmountFromRotation() <= 0)
			{
				// No selection if the field doesn't contain the needed resource or the field is empty.
				return false;
			}

			// Picking the same field again raises its count instead of adding a new entry.
			if (action.SpecialTradeState.SelectedFieldsPay.ContainsKey(card.CardData.GridPosition))
			{
				action.SpecialTradeState.SelectedFieldsPay[card.CardData.GridPosition]++;
			}
			else
			{
				action.SpecialTradeState.SelectedFieldsPay.Add(card.CardData.GridPosition, 1);
			}

			return true;
		}

		public static bool AddToSelectedFieldsGain(RivalsGameActionState action, RivalsGameCardState card)
		{
			if (EnoughGainedResources(action))
			{
				// No selection is allowed if enough resources selected.
				return false;
			}
			// A field that already holds 3 units counts as full and cannot take a gained resource.
			if (!action.SpecialTradeState.PossibleResourcesForGain.Contains(card.CardData.GetResourceType()) || card.GetTotalAttributeAmountFromRotation() >= 3)
			{
				// No selection if the field doesn't contain the needed resource or the field is full.
				return false;
			}

			if (action.SpecialTradeState.SelectedFieldsGain.ContainsKey(card.CardData.GridPosition))
			{
				action.SpecialTradeState.SelectedFieldsGain[card.CardData.GridPosition]++;
			}
			else
			{
				action.SpecialTradeState.SelectedFieldsGain.Add(card.CardData.GridPosition, 1);
			}

			return true;
		}

		/// <summary>
		/// Sums the counts of all picked fields; an empty selection gives 0.
		/// </summary>
		public static int GetTotalAmountForSelection(Dictionary<CardGridPosition, int> selection)
		{
			int totalAmount = 0;
			foreach(KeyValuePair<CardGridPosition, int> pair in selection)
			{
				totalAmount += pair.Value;
			}

			return totalAmount;
		}

		public static bool EnoughPayedResources(RivalsGameActionState action)
		{
			// Requires an exact match, so both too few and too many picks return false.
			if (GetTotalAmountForSelection(action.SpecialTradeState.SelectedFieldsPay) != action.SpecialTradeState.RequiredAmount)
			{
				return false;
			}
			return true;
		}

		public static bool EnoughGainedResources(RivalsGameActionState action)
		{
			if (GetTotalAmountForSelection(action.SpecialTradeState.SelectedFieldsGain) != action.SpecialTradeState.GainedAmount)
			{
				return false;
			}
			return true;
		}

		public static bool IsValidGoldsmithPlay(CommonGameActionState action, CommonGameState commonGameState, bool validationBeforeApply)
		{
			RivalsGameState gameState = commonGameState.RivalsGameState;

			if (action.PlayerId.Value != gameState.MatchState.GetActivePlayerId(gameState))
			{
				return false;
			}

			if (validationBeforeApply)
			{
				// Both sides must be complete, with 3 gold paid and 2 resources chosen, before the
				// play is accepted.
				if (!EnoughPayedResources(action.RivalsGameActionState) || !EnoughGainedResources(action.RivalsGameActionState))
				{
					return false;
				}

				if (!BaseBuildHandCardRule.IsActionHandCardIndexMatching(gameState, action.RivalsGameActionState, action.PlayerId.Value, RivalsCardIds.Goldsmith))
				{
					return false;
				}
			}

			return true;
		}

		public static void ApplyGoldsmithPlay(CommonGameState commonGameState, RivalsGameActionState action, int playerID)
		{
			RivalsGameState gameState = commonGameState.RivalsGameState;
			RivalsPrincipalityState principality = gameState.BoardState.Principalities[playerID];

			// Lose gold from the selected cards.

			foreach (KeyValuePair<CardGridPosition, int> selectedField in action.SpecialTradeState.SelectedFieldsPay)
			{
				// Each selected field loses as many units as it was picked; paying runs before
				// gaining, so a gold field picked on both sides is first lowered and then raised.
				RivalsGameCardState cardState = RivalsPrincipalityManager.cards.GetCardAtPosition(principality, selectedField.Key);
				cardState.DecreaseRotation(selectedField.Value, principality);
			}

			// Gain resources on the selected cards.

			foreach (KeyValuePair<CardGridPosition, int> selectedField in action.SpecialTradeState.SelectedFieldsGain)
			{
				// Each gain field is raised by its pick count.
				RivalsGameCardState cardState = RivalsPrincipalityManager.cards.GetCardAtPosition(principality, selectedField.Key);
				cardState.IncreaseRotation(selectedField.Value, principality);
			}

			// Mark the action card as played.
			BaseSharedRules.MarkPlayActionCard(gameState, action, playerID);

			// Remove the card from the hand.
			BaseBuildHandCardRule.ApplyDiscardHandCardAtIndex(gameState, action, playerID);
		}
      
	}
}
