/*
 * Implements the traveling merchant trade: the player pays up to two gold from their region cards
 * and gains the same amount of any listed resource. SetupTravelingMerchantAction fills a fresh
 * SpecialTradeState with the amounts, the payable and gainable resource types, and the grid
 * positions of gold regions that currently hold gold. The two AddToSelected methods then count
 * picks per grid position, one unit per call. IsValidTravelingMerchantPlay checks that the player
 * owns gold and, before apply, that the paid total stays within the allowance and matches the
 * gained total. ApplyTravelingMerchantPlay then lowers rotation on the paid cards and raises it on
 * the gained ones.
 */
using UnityEngine;
using Common.GameLogic.Model;
using System.Collections.Generic;
using Rivals.GameLogic.Model;

namespace Rivals.GameLogic.Rules
{
	/*
	 * Payment Rule:
	 * Trade in up to 2 gold for the same amount of any other resources.
	 */
	public static class BaseEventCardTravelingMerchantRule
	{

		/// <summary>
		/// goldCosts is the most gold that can be paid and gainedResources the most resources that
		/// can be gained; the validity checks clamp these to what the player owns or has paid.
		/// </summary>
		public const int goldCosts = 2;
		public const int gainedResources = 2;

		public static void SetupTravelingMerchantAction(RivalsGameState gameState, RivalsGameActionState action, int playerID)
		{
			action.SpecialTradeState = BaseSpecialTradeState.CreateEmpty();
			action.SpecialTradeState.RequiredAmount = goldCosts;
			action.SpecialTradeState.GainedAmount = gainedResources;

			action.SpecialTradeState.PossibleResourcesForPay = new List<RivalsCardAttribute> { RivalsCardAttribute.Gold };
			action.SpecialTradeState.PossibleResourcesForGain = new List<RivalsCardAttribute>
			{
				RivalsCardAttribute.Brick, RivalsCardAttribute.Gold, RivalsCardAttribute.Grain, RivalsCardAttribute.Lumber, RivalsCardAttribute.Ore, RivalsCardAttribute.Wool
			};
			// This must run after PossibleResourcesForPay is set, because the field filter reads
			// that list.
			AddPossibleFieldsToPayToAction(gameState, action, playerID);
		}

		public static void AddPossibleFieldsToPayToAction(RivalsGameState gameState, RivalsGameActionState action, int playerID)
		{
			var principality = gameState.GetPrincipalityStateForPlayer(playerID);
			var resourceCards = RivalsPrincipalityManager.regions.GetRegionCardsIncludingSpecial(principality);
			foreach (var card in resourceCards)
			{
				var resouceType = card.GetResourceType();
				var cardState = card.GetCardState(principality);
				// A region qualifies only if its resource type is payable and it holds at least
				// one unit. PossibleFieldsForPay is only appended to and never cleared here.
				if (action.SpecialTradeState.PossibleResourcesForPay.Contains(resouceType) && cardState.GetTotalAttributeAmountFromRotation() > 0)
				{
					action.SpecialTradeState.PossibleFieldsForPay.Add(card.GridPosition);
				}
			}
		}

		/// <summary>
		/// Once the paid total equals min(gold owned, RequiredAmount), further picks are refused.
		/// For example, a player with 1 gold can make one pick and a player with 5 gold can make
		/// two. Non-gold or empty cards are also refused.
		/// </summary>
		public static bool AddToSelectedFieldsPay(CommonGameState commonGameState, CommonGameActionState action, RivalsGameCardState card)
		{
			// it's not allowed to select more gold to pay
			if (SelectedPayedGoldValid(commonGameState, action))
			{
				return false;
			}
			// check if it is a valid resource for pay
			if (!action.RivalsGameActionState.SpecialTradeState.PossibleResourcesForPay.Contains(card.CardData.GetResourceType())
				|| card.GetTotalAttributeAmountFromRotation() <= 0)
			{
				return false;
			}

			if (action.RivalsGameActionState.SpecialTradeState.SelectedFieldsPay.ContainsKey(card.CardData.GridPosition))
			{
				// Counts are kept per position, so picking the same card twice stores 2, and Apply
				// later subtracts that in a single call.
				action.RivalsGameActionState.SpecialTradeState.SelectedFieldsPay[card.CardData.GridPosition]++;
			}
			else
			{
				action.RivalsGameActionState.SpecialTradeState.SelectedFieldsPay.Add(card.CardData.GridPosition, 1);
			}
			return true;
		}

		/// <summary>
		/// Gain picks are refused for gold cards... for cards already holding 3 or more; that check
		/// uses the card's current amount, not picks still pending. The total is not limited here
		/// and is enforced by SelectedGainedResourcesValid instead.
		/// </summary>
		public static bool AddToSelectedFieldsGain(RivalsGameActionState action, RivalsGameCardState card)
		{
			// check if it is a valid resource for gain
			if (!action.SpecialTradeState.PossibleResourcesForGain.Contains(card.CardData.GetResourceType())
				|| card.GetTotalAttributeAmountFromRotation() >= 3)
			{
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

		public static bool SelectedPayedGoldValid(CommonGameState commonGameState, CommonGameActionState action)
		{
			var statePcl = commonGameState.RivalsGameState.GetPrincipalityStateForPlayer(action.PlayerId.Value);
			var totalGold = RivalsPrincipalityManager.regions.GetAttributeAmount(statePcl, RivalsCardAttribute.Gold);
			// Example: with 1 gold owned and RequiredAmount 2, the target is 1; with 4 gold owned
			// it is 2. The result is true only when the selection total from
			// GetTotalAmountForSelection equals that target.
			var availableGoldCount = Mathf.Min(totalGold, action.RivalsGameActionState.SpecialTradeState.RequiredAmount);
			bool isValid = BaseActionCardGoldsmithRule.GetTotalAmountForSelection(action.RivalsGameActionState.SpecialTradeState.SelectedFieldsPay) == availableGoldCount;
			return isValid;
		}

		public static bool SelectedGainedResourcesValid(RivalsGameActionState action)
		{
			var totalSelectedPayAmount = BaseActionCardGoldsmithRule.GetTotalAmountForSelection(action.SpecialTradeState.SelectedFieldsPay);
			// The gain total must equal the paid total capped by GainedAmount: paying 1 gold
			// requires exactly 1 gain pick, and paying 2 requires 2.
			var possibleGainAmount = Mathf.Min(totalSelectedPayAmount, action.SpecialTradeState.GainedAmount);
			bool isValid = BaseActionCardGoldsmithRule.GetTotalAmountForSelection(action.SpecialTradeState.SelectedFieldsGain) == possibleGainAmount;
			return isValid;
		}

		public static bool IsValidTravelingMerchantPlay(CommonGameActionState action, CommonGameState commonGameState, bool validationBeforeApply = false)
		{
			var statePcl = commonGameState.RivalsGameState.GetPrincipalityStateForPlayer(action.PlayerId.Value);

			// player needs at least 1 gold
			var totalGold = RivalsPrincipalityManager.regions.GetAttributeAmount(statePcl, RivalsCardAttribute.Gold);
			// With no gold nothing can be paid, so the card cannot be played.
			if (totalGold <= 0)
			{
				return false;
			}
			// payed gold valid
			if (validationBeforeApply && BaseActionCardGoldsmithRule.GetTotalAmountForSelection(action.RivalsGameActionState.SpecialTradeState.SelectedFieldsPay) > 0)
			{
				// up to 2 gold (the computer player pays only what its building project lacks)
				if (BaseActionCardGoldsmithRule.GetTotalAmountForSelection(action.RivalsGameActionState.SpecialTradeState.SelectedFieldsPay) > Mathf.Min(totalGold, action.RivalsGameActionState.SpecialTradeState.RequiredAmount))
				{
					// Paying more than min(gold, RequiredAmount) fails, while paying less is
					// accepted. An empty pay selection skips both of these checks.
					return false;
				}
				// payed == gained
				if (!SelectedGainedResourcesValid(action.RivalsGameActionState))
				{
					return false;
				}
			}
			return true;
		}

		public static void ApplyTravelingMerchantPlay(CommonGameState commonGameState, RivalsGameActionState action, int playerID)
		{
			var gameState = commonGameState.RivalsGameState;
			var playerPcl = gameState.BoardState.Principalities[playerID];
			// Paid fields are lowered before gained fields are raised. Gold is also gainable, so
			// the same gold card can appear in both maps.
			foreach (var selectedPayField in action.SpecialTradeState.SelectedFieldsPay)
			{
				var cardState = RivalsPrincipalityManager.cards.GetCardAtPosition(playerPcl, selectedPayField.Key);
				cardState.DecreaseRotation(selectedPayField.Value, playerPcl);
			}
			foreach (var selectedGainField in action.SpecialTradeState.SelectedFieldsGain)
			{
				var cardState = RivalsPrincipalityManager.cards.GetCardAtPosition(playerPcl, selectedGainField.Key);
				cardState.IncreaseRotation(selectedGainField.Value, playerPcl);
			}

		}
	}
}
