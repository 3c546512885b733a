/*
 * Validates and sets up the Merchant Caravan action card as a resource trade: the active player
 * pays two resources of any kind from their regions and gains two of any kind.
 * IsValidMerchantCaravanEnter controls entry to the card. SetupMerchantCaravanAction fills the
 * action's SpecialTradeState, and IsValidMerchantCaravanPlay checks that trade once the player has
 * filled it in. ApplyMerchantCaravanPlay marks the card played and passes the trade itself to the
 * Goldsmith rule, whose payment helpers this card reuses.
 */
using System.Collections.Generic;
using Common.GameLogic.Model;
using Rivals.GameLogic.Model;

namespace Rivals.GameLogic.Rules
{
	public static class BaseActionCardMerchantCaravanRule
	{
		/// <summary>
		/// Number of resources the player must give up, and also the minimum total a principality
		/// needs before the card is playable.
		/// </summary>
		public const int payedResources = 2;
		public const int gainedResources = 2;

		/// <summary>
		/// With validationBeforeApply false, only the active-player and playability checks run;
		/// with it true, the action's hand-card index must also point at a Merchant Caravan card.
		/// </summary>
		public static bool IsValidMerchantCaravanEnter(CommonGameActionState action, CommonGameState commonGameState, bool validationBeforeApply)
		{
			RivalsGameState gameState = commonGameState.RivalsGameState;
			if (action.PlayerId.Value != gameState.MatchState.GetActivePlayerId(gameState))
			{
				return false;
			}
			if (!MerchantCaravanCardPlayable(commonGameState, action.PlayerId.Value))
			{
				return false;
			}

			if (validationBeforeApply && !BaseBuildHandCardRule.IsActionHandCardIndexMatching(gameState, action.RivalsGameActionState, action.PlayerId.Value, RivalsCardIds.MerchantCaravan))
			{
				return false;
			}
			return true;
		}

		public static bool MerchantCaravanCardPlayable(CommonGameState commonGameState, int playerID)
		{
			if(commonGameState.ContextState.CurrentContextId.RivalsContextId.Value != RivalsGameActionContextId.Base_ActionPhase)
			{
				return false;
			}

			if(!BaseBuildHandCardRule.HasPlayerCardOfID(commonGameState.RivalsGameState, playerID, RivalsCardIds.MerchantCaravan))
			{
				return false;
			}

			RivalsPrincipalityState principality = commonGameState.RivalsGameState.GetPrincipalityStateForPlayer(playerID);
			// Counts every resource across the player's regions regardless of type, so a
			// principality holding 1 Brick and 1 Ore (total 2) passes, while one holding a single
			// resource (total 1) does not.
			int amountOfResources = RivalsPrincipalityManager.regions.GetTotalAmountOfResources(principality);
			if(amountOfResources < payedResources)
			{
				return false;
			}

			return true;
		}

		public static void SetupMerchantCaravanAction(RivalsGameState gameState, RivalsGameActionState action, int playerID)
		{
			// A fresh trade state is built on each setup, so selections from an earlier setup do
			// not carry over.
			action.SpecialTradeState = BaseSpecialTradeState.CreateEmpty();
			action.SpecialTradeState.RequiredAmount = payedResources;
			action.SpecialTradeState.GainedAmount = gainedResources;
			action.SpecialTradeState.PossibleResourcesForPay = new List<RivalsCardAttribute>()
			{
				RivalsCardAttribute.Brick,
				RivalsCardAttribute.Gold,
				RivalsCardAttribute.Grain,
				RivalsCardAttribute.Lumber,
				RivalsCardAttribute.Ore,
				RivalsCardAttribute.Wool
			};
			action.SpecialTradeState.PossibleResourcesForGain = new List<RivalsCardAttribute>()
			{
				RivalsCardAttribute.Brick,
				RivalsCardAttribute.Gold,
				RivalsCardAttribute.Grain,
				RivalsCardAttribute.Lumber,
				RivalsCardAttribute.Ore,
				RivalsCardAttribute.Wool
			};

			// The Goldsmith rule adds the player's fields that can be paid from, so both cards
			// share one payment selection path.
			BaseActionCardGoldsmithRule.AddPossibleFieldsToPayToAction(gameState, action, playerID);
		}

		public static bool IsValidMerchantCaravanPlay(CommonGameActionState action, CommonGameState commonGameState, bool validationBeforeApply)
		{
			RivalsGameState gameState = commonGameState.RivalsGameState;
			if (action.PlayerId.Value != gameState.MatchState.GetActivePlayerId(gameState))
			{
				return false;
			}

			if (validationBeforeApply)
			{
				if (!BaseActionCardGoldsmithRule.EnoughPayedResources(action.RivalsGameActionState))
				{
					return false;
				}
				if (!BaseActionCardGoldsmithRule.EnoughGainedResources(action.RivalsGameActionState))
				{
					return false;
				}

				if (!BaseBuildHandCardRule.IsActionHandCardIndexMatching(gameState, action.RivalsGameActionState, action.PlayerId.Value, RivalsCardIds.MerchantCaravan))
				{
					return false;
				}
			}
			return true;
		}

		public static void ApplyMerchantCaravanPlay(CommonGameState commonGameState, RivalsGameActionState action, int playerID)
		{
			BaseSharedRules.MarkPlayActionCard(commonGameState.RivalsGameState, action, playerID);
			BaseActionCardGoldsmithRule.ApplyGoldsmithPlay(commonGameState, action, playerID);
		}
	}
}
