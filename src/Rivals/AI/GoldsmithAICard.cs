/*
 * Rates the Goldsmith card for the AI and builds the action that plays it from the hand. The
 * constructor sets up one fixed trade offer: pay 3 gold and gain 2 generic resources. GetSpecial
 * chooses between Goldsmith's configured strategy class and StrategyClass4, depending on what gold
 * sources the player holds. GetAvailableTrades filters that one offer against the resources on
 * hand. AbleToPlay calls GetFilledAction, so even a plain playability check writes the hand index
 * into the matched action.
 */
using System;
using System.Collections.Generic;
using Common.GameLogic.Model;
using Common.Unity.Utilities;
using Rivals.GameLogic;
using Rivals.GameLogic.Model;
using Rivals.Unity.AI;
namespace Rivals.AI
{
	public class GoldsmithAICard : RivalsAICardBase
	{
		public GoldsmithAICard(int uid, RivalsCardData cardData, RivalsAICardLocation loc) : base(uid, cardData, loc)
		{
			// The entry of -3 Gold is the amount paid and the +2 GenericResource is the amount
			// gained, which matches the sign convention LargeTradeShipAICard reads in its trade
			// data.
			this.tradePriority = RivalsTradePriority.Goldsmith;
			this.tradeResources = new List<RivalsResourceModel>();
			RivalsResourceModel rivalsResourceModel = new RivalsResourceModel();
			rivalsResourceModel.Set(RivalsCardAttribute.Gold, -3);
			rivalsResourceModel.Set(RivalsCardAttribute.GenericResource, 2);
			this.tradeResources.Add(rivalsResourceModel);
		}
		protected override int GetSpecial(CommonGameState gameState, int playerIndex, bool useSpecialHandling=false)
		{
			RivalsPrincipalityState principalityStateForPlayer = gameState.RivalsGameState.GetPrincipalityStateForPlayer(playerIndex);
			int attributeAmount = RivalsPrincipalityManager.regions.GetAttributeAmount(principalityStateForPlayer, RivalsCardAttribute.Gold);
			int count = RivalsPrincipalityManager.regions.GetRegionCardsOfType(principalityStateForPlayer, RivalsCardAttribute.Gold).Count;
			List<RivalsCardData> cardsOfType = RivalsPrincipalityManager.cards.GetCardsOfType(principalityStateForPlayer, RivalsCardIds.EOG_PirateShip);
			List<RivalsCardData> cardsOfType2;
			cardsOfType2 = RivalsPrincipalityManager.cards.GetCardsOfType(principalityStateForPlayer, RivalsCardIds.TollBridge);
			// Any one of four gold sources is enough: a gold amount above 1, more than one gold
			// region, or at least one EOG_PirateShip or TollBridge card. For example, a gold
			// amount of 1 with a single gold region and neither card falls through to
			// StrategyClass4. Only the two card lists are null-checked.
			if (attributeAmount > 1 || count > 1 || (cardsOfType != null && cardsOfType.Count > 0) || (cardsOfType2 != null && cardsOfType2.Count > 0))
			{
				// The class is looked up by the Goldsmith id, not taken from this.strategyClass.
				RivalsAIStrategyClass strategyClass = MonoBehaviourSingleton<RivalsAIManager>.Instance.GetStrategyClass(RivalsCardIds.Goldsmith);
				return MonoBehaviourSingleton<RivalsAIManager>.Instance.GetStrategyValue(this.cardType, strategyClass);
			}
			return MonoBehaviourSingleton<RivalsAIManager>.Instance.GetStrategyValue(this.cardType, RivalsAIStrategyClass.StrategyClass4);
		}
		public override List<RivalsResourceModel> GetAvailableTrades(RivalsResourceModel availableResources, CommonGameState gameState)
		{
			// Returns null here, not an empty list, so callers must handle both results.
			if (this.tradeResources == null)
			{
				return null;
			}
			List<RivalsResourceModel> list = new List<RivalsResourceModel>();
			foreach (RivalsResourceModel rivalsResourceModel in this.tradeResources)
			{
				// Each offer is kept only when AbleToTrade accepts it, so the result can be empty.
				if (availableResources.AbleToTrade(rivalsResourceModel))
				{
					list.Add(rivalsResourceModel);
				}
			}
			return list;
		}
		public override RivalsAITradeData GetTradeData(CommonGameState gameState, RivalsResourceModel currentResource, RivalsResourceModel ratio)
		{
			return RivalsAIResourceUtils.CreateTradeData(gameState, currentResource, ratio);
		}
		public override bool AbleToPlay(CommonGameState gameState, List<CommonGameActionState> actionList)
		{
			return this.GetFilledAction(gameState, actionList) != null;
		}
		public override CommonGameActionState GetFilledAction(CommonGameState gameState, List<CommonGameActionState> actionList)
		{
			// Find returns the first Goldsmith-enter action in the list, or null if there is none.
			CommonGameActionState commonGameActionState = actionList.Find((CommonGameActionState a) => a.CommonActionId.RivalsActionId.Equals(RivalsGameActionId.Base_ActionCardGoldsmithEnter));
			if (commonGameActionState != null)
			{
				// The matched action in the caller's list is changed in place. It gets the index
				// of the first Goldsmith in the AI player's hand, whatever gameState player is
				// meant; FindIndex yields -1 when no Goldsmith is held.
				commonGameActionState.RivalsGameActionState.HandCardIndex = new int?(gameState.RivalsGameState.PlayerState[RivalsAiUtils.GetAiPlayerIndex()].HandCards.FindIndex((RivalsGameCardState c) => c.CardData.GetCardDefinition().Id == RivalsCardIds.Goldsmith));
			}
			return commonGameActionState;
		}
	}
}
