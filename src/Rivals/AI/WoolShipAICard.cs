/*
 * Gives the AI its placement, scoring and trading behaviour for the Wool Ship card. The
 * constructor marks the card as a trade ship and builds a Wool trade resource model. Placement
 * candidates come from the rule for the WoolShip definition. The relation value uses the WoolShip
 * strategy class only when the player can make use of wool. Playability is tied to whether a
 * start-trade-resource action is offered.
 */
using Common.GameLogic.Model;
using Rivals.GameLogic;
using Rivals.GameLogic.Model;
using Rivals.GameLogic.Rules;
using Rivals.Helper;
using System.Collections.Generic;

namespace Rivals.AI
{
	public class WoolShipAICard : RivalsAICardBase
	{
		public WoolShipAICard (int uid, RivalsCardData cardData, RivalsAICardLocation loc)
			: base (uid, cardData, loc)
		{
			// These two fields are set here because the base constructor receives no trade
			// information.
			tradePriority = RivalsTradePriority.TradeShip;
			tradeResources = RivalsAIResourceUtils.GenerateTradeShipResourceModel (RivalsCardAttribute.Wool);
		}

		public override List<CardGridPosition> GetOrderedCandidates (RivalsGameState rivalsGameState)
		{
			int currentPlayerIndex = RivalsAiUtils.GetAiPlayerIndex();
			List<CardGridPosition> candidates = RivalsCandidateRule.GetCandidates (CardDefinitionsResourceComponent.Instance.GetCardDefinitionById (RivalsCardIds.WoolShip), rivalsGameState, currentPlayerIndex);
			return candidates;
		}

		protected override int GetRelationAI (CommonGameState gameState, int playerIndex)
		{
            // Reads the strategy class configured for WoolShip by id, not this object's own
            // strategyClass field.
            RivalsAIStrategyClass specialHandlingClass = Common.Unity.Utilities.MonoBehaviourSingleton<Rivals.Unity.AI.RivalsAIManager>.Instance.GetStrategyClass (RivalsCardIds.WoolShip);

			RivalsPrincipalityState principalityState = gameState.RivalsGameState.GetPrincipalityStateForPlayer(playerIndex);
			List<RivalsCardData> woolRegions = RivalsPrincipalityManager.regions.GetRegionCardsOfType(principalityState, RivalsCardAttribute.Wool);
			List<RivalsCardData> weaverCards = RivalsPrincipalityManager.cards.GetCardsOfType (principalityState, RivalsCardIds.WeaversShop);
			// Example: one wool region and no Weavers Shop fails both tests, so StrategyClass4 is
			// used; two wool regions or any Weavers Shop selects the configured class.
			if (woolRegions.Count > 1 || weaverCards.Count > 0) {
                return Common.Unity.Utilities.MonoBehaviourSingleton<Rivals.Unity.AI.RivalsAIManager>.Instance.GetStrategyValue (cardType, specialHandlingClass);
            }
            return Common.Unity.Utilities.MonoBehaviourSingleton<Rivals.Unity.AI.RivalsAIManager>.Instance.GetStrategyValue (cardType, RivalsAIStrategyClass.StrategyClass4);
		}

		protected override RivalsAIStrategyClass GetCompetitionTradeClass(Common.GameLogic.Model.CommonGameState gameState, int playerIndex, bool useSpecialHandling = false)
		{
			// Same shared trade check as other trade cards, here with StrategyClass3 and
			// StrategyClass4.
			return RivalsInformationBridge.CheckTradeCompetition (gameState, cardData, useSpecialHandling, 2, RivalsAIStrategyClass.StrategyClass3, RivalsAIStrategyClass.StrategyClass4, playerIndex);
		}

		public override RivalsAITradeData GetTradeData (CommonGameState gameState, RivalsResourceModel currentResource, RivalsResourceModel ratio)
		{
			// Ignores this card's tradeResources and builds the trade data only from the given
			// current resources and ratio.
			return RivalsAIResourceUtils.CreateTradeData (gameState, currentResource, ratio);
		}

		public override bool AbleToPlay (CommonGameState gameState, List<CommonGameActionState> actionList)
		{
			// The card counts as playable exactly when GetFilledAction finds an action; no
			// resource or cost check is made here.
			var action = GetFilledAction (gameState, actionList);
			if (action == null)
				return false;
			return true;
		}

		public override CommonGameActionState GetFilledAction (CommonGameState gameState, List<CommonGameActionState> actionList)
		{
			// List.Find returns the first start-trade-resource action, or null when none is
			// offered.
			return actionList.Find (a => a.CommonActionId.RivalsActionId.Equals (RivalsGameActionId.Base_StartTradeResource));
		}
	}
}
