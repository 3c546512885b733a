/*
 * Lets a player trade resources between their own region cards: they pay a fixed amount of one
 * resource type and gain one unit on another field. SetupEmptyTradeResourceAction fills a fresh
 * trade with the cost for each resource and with the fields that are able to pay or gain.
 * IsTradingPossible needs at least one field of each kind. IsTradeResourceActionSetupOkay checks
 * the player's selection before ApplyTradeResource lowers the paying fields and raises the gaining
 * field by one. The start and cancel apply methods change no state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rivals.GameLogic.Model;

namespace Rivals.GameLogic.Rules
{
	public static class BaseTradeResourceRule
	{

		public static void SetupEmptyTradeResourceAction(RivalsGameState gameState, RivalsGameActionState action, int playerID)
		{

			action.Trade = BaseTradeResource.CreateEmpty();

			RivalsPrincipalityState principality = gameState.GetPrincipalityStateForPlayer(playerID);
			// The cost per resource type is written by the regions of the principality into the
			// trade's RequiredAmountForResource dictionary.
			RivalsPrincipalityManager.regions.SetupTradeResourceCosts(principality, action.Trade.RequiredAmountForResource);

			List<RivalsCardData> fields = RivalsPrincipalityManager.regions.GetRegionCardsIncludingSpecial(principality);
			foreach (RivalsCardData card in fields)
			{
				RivalsCardAttribute resourceType = card.GetResourceType();
				RivalsGameCardState cardState = card.GetCardState(principality);

				// A field can pay only if its resource type has a cost, the player's total of that
				// type reaches the cost, and the field itself holds at least one unit.
				if (action.Trade.RequiredAmountForResource.ContainsKey(resourceType))
				{
					int attributeAmount = RivalsPrincipalityManager.regions.GetAttributeAmount(principality, resourceType);
					if (attributeAmount >= action.Trade.RequiredAmountForResource[resourceType] &&
						cardState.GetTotalAttributeAmountFromRotation() >= 1)
					{
						action.Trade.PossibleFieldsForPay.Add(card.GridPosition);
					}
				}

				int rotationAmount = cardState.GetTotalAttributeAmountFromRotation();
				// A field can gain only while it holds at most 2, so the gain of 1 leaves it at 3
				// or less; a field at 2 qualifies and one at 3 does not. This applies to every
				// region card, whatever its resource type.
				if (rotationAmount <= GetMaximumAmountForPossibleGain())
				{
					action.Trade.PossibleFieldsForGain.Add(card.GridPosition);
				}
			}
		}

		public static int GetTradeGainedResourceAmount()
		{
			return 1;
		}

		public static int GetMaximumAmountForPossibleGain()
		{
			return 2;
		}
		/// Trade is possible, if there are at least one valid card, which can gain or pay a resource
		public static bool IsTradingPossible(BaseTradeResource trade)
		{
			if (trade == null)
			{
				return false;
			}
			if (trade.PossibleFieldsForGain.Count <= 0 || trade.PossibleFieldsForPay.Count <= 0)
			{
				return false;
			}
			return true;
		}

		public static void ApplyTradeResource(RivalsGameState gameState, RivalsGameActionState action, int playerID)
		{
			RivalsPrincipalityState principality = gameState.BoardState.Principalities[playerID];

			foreach (var entry in action.Trade.SelectedFieldsPay)
			{
				RivalsGameCardState card = RivalsPrincipalityManager.cards.GetCardAtPosition(principality, entry.Key);
				// Each entry lowers that field by the number of units counted for it.
				card.DecreaseRotation(entry.Value, null);
			}
			int tradeGain = GetTradeGainedResourceAmount();
			RivalsGameCardState gainCard = RivalsPrincipalityManager.cards.GetCardAtPosition(principality, action.Trade.SelectedFieldGain);
			gainCard.IncreaseRotation(tradeGain, principality);
		}

		public static void AddFieldToTradePayment(BaseTradeResource trade, RivalsGameCardState card)
		{
			if (trade.SelectedFieldsPay.ContainsKey(card.CardData.GridPosition))
			{
				// Each call adds one more unit to pay from this field, the same counting used for
				// swap payments.
				trade.SelectedFieldsPay[card.CardData.GridPosition]++;
			}
			else
			{
				trade.SelectedFieldsPay.Add(card.CardData.GridPosition, 1);
			}
		}

		public static bool IsTradeResourceActionSetupOkay(RivalsGameState gameState, RivalsGameActionState action, int playerID)
		{
			if (!IsTradingPossible(action.Trade))
			{
				return false;
			}
			// invalid GainedResourceType
			if (action.Trade.SelectedFieldGain == null || action.Trade.SelectedFieldsPay.Count <= 0)
			{
				return false;
			}

			// check paid resources
			RivalsPrincipalityState principality = gameState.BoardState.Principalities[playerID];

			RivalsCardAttribute gainResourceType = RivalsPrincipalityManager.cards.GetCardAtPosition(principality, action.Trade.SelectedFieldGain).CardData.GetResourceType();

			RivalsCardAttribute? payResourceType = null;
			int payAmount = 0;

			// All paying fields must share one resource type; the first entry sets it, and any
			// later entry of a different type fails.
			foreach (var entry in action.Trade.SelectedFieldsPay)
			{
				RivalsGameCardState card = RivalsPrincipalityManager.cards.GetCardAtPosition(principality, entry.Key);
				RivalsCardAttribute resourceType = card.CardData.GetResourceType();

				if (payResourceType == null)
				{
					payResourceType = resourceType;
				}
				if (payResourceType != resourceType)
				{
					return false;
				}

				// calculate possible resource amount
				payAmount += entry.Value;
			}

			// payResourceType is non-null here, because the earlier check guarantees at least one
			// pay entry.
			if (payResourceType.Value == RivalsCardAttribute.invalide || gainResourceType == RivalsCardAttribute.invalide)
			{
				return false;
			}
			// Trading a resource type for itself is rejected.
			if (payResourceType.Value == gainResourceType)
			{
				return false;
			}
			// The payment must exactly equal the cost for that type; with a cost of 3, paying 2
			// plus 1 from two fields passes, while 4 fails.
			if (!action.Trade.RequiredAmountForResource.ContainsKey(payResourceType.Value) ||
				payAmount != action.Trade.RequiredAmountForResource[payResourceType.Value])
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// A looser check: it sums all units paid and takes the resource type from the first entry
		/// only, without requiring the types to match. An empty payment leaves the type invalide.
		/// </summary>
		public static bool TradeEnoughResourcesPayed(RivalsPrincipalityState principality, BaseTradeResource trade)
		{
			int resourceTypeAmount = 0;
			RivalsCardAttribute resourceType = RivalsCardAttribute.invalide;
			foreach (var entry in trade.SelectedFieldsPay)
			{
				resourceTypeAmount += entry.Value;
				if (resourceType == RivalsCardAttribute.invalide)
				{
					resourceType = RivalsPrincipalityManager.cards.GetCardAtPosition(principality, entry.Key).CardData.GetResourceType();
				}
			}
			if (!trade.RequiredAmountForResource.ContainsKey(resourceType) || resourceTypeAmount != trade.RequiredAmountForResource[resourceType])
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// The trade must have been set up with possible fields; the full selection checks run only
		/// before apply.
		/// </summary>
		public static bool IsValid(RivalsGameActionState action, bool validationBeforeApply, RivalsGameState gameState, int playerID)
		{
			if (gameState.MatchState.GetActivePlayerId(gameState) != playerID)
			{
				return false;
			}
			if (!IsTradingPossible(action.Trade))
			{
				return false;
			}
			if (validationBeforeApply && !IsTradeResourceActionSetupOkay(gameState, action, playerID))
			{
				return false;
			}
			return true;
		}

		public static bool IsValidStartTradeResource(RivalsGameActionState action, bool validationBeforeApply, RivalsGameState gameState, int playerID)
		{
			if (gameState.MatchState.GetActivePlayerId(gameState) != playerID)
			{
				return false;
			}
			if (!IsTradingPossible(action.Trade))
			{
				return false;
			}
			return true;
		}

		public static void ApplyStartTradeResource(RivalsGameState gameState, RivalsGameActionState actionState, int playerID)
		{
			// nothing to do here (API only provides a possibilty how to trigger an action in view)
			// extra action to have a valid message in history
		}

		public static bool IsValidCancelTradeResource(RivalsGameActionState action, bool validationBeforeApply, RivalsGameState gameState, int playerID)
		{
			if (gameState.MatchState.GetActivePlayerId(gameState) != playerID)
			{
				return false;
			}
			return true;
		}

		public static void ApplyCancelTradeResource(RivalsGameState gameState, RivalsGameActionState actionState, int playerID)
		{
			// nothing to do here (API only provides a possibilty how to trigger an action in view)
			// extra action to have a valid message in history
		}
	}
}
