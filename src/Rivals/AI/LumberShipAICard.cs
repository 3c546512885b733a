/*
 * Rates the lumber trade ship for the AI and reports when it can act. Its trade offers come from
 * the shared trade-ship generator for Lumber, and placement candidates come from the general
 * candidate rule for the LumberShip definition. The relation score rises to the configured class
 * only when the player already gathers lumber. The competition class and the trade data are both
 * delegated to shared helpers. The card counts as playable whenever the generic start-trade action
 * is offered.
 */
using System;
using System.Collections.Generic;
using Common.GameLogic.Model;
using Common.Unity.Utilities;
using Rivals.GameLogic;
using Rivals.GameLogic.Model;
using Rivals.GameLogic.Rules;
using Rivals.Helper;
using Rivals.Unity.AI;
namespace Rivals.AI
{
	public class LumberShipAICard : RivalsAICardBase
	{
		public LumberShipAICard(int uid, RivalsCardData cardData, RivalsAICardLocation loc) : base(uid, cardData, loc)
		{
			this.tradePriority = RivalsTradePriority.TradeShip;
			// The offer list is built once here and reused by the base class on every query.
			this.tradeResources = RivalsAIResourceUtils.GenerateTradeShipResourceModel(RivalsCardAttribute.Lumber);
		}
		public override List<CardGridPosition> GetOrderedCandidates(RivalsGameState rivalsGameState)
		{
			int aiPlayerIndex = RivalsAiUtils.GetAiPlayerIndex();
			// Candidates are computed for the AI player and returned in the order the rule gives
			// them.
			List<CardGridPosition> candidates = RivalsCandidateRule.GetCandidates(CardDefinitionsResourceComponent.Instance.GetCardDefinitionById(RivalsCardIds.LumberShip), rivalsGameState, aiPlayerIndex);
			return candidates;
		}
		protected override int GetRelationAI(CommonGameState gameState, int playerIndex)
		{
			RivalsAIStrategyClass strategyClass = MonoBehaviourSingleton<RivalsAIManager>.Instance.GetStrategyClass(RivalsCardIds.LumberShip);
			RivalsPrincipalityState principalityStateForPlayer = gameState.RivalsGameState.GetPrincipalityStateForPlayer(playerIndex);
			List<RivalsCardData> regionCardsOfType = RivalsPrincipalityManager.regions.GetRegionCardsOfType(principalityStateForPlayer, RivalsCardAttribute.Lumber);
			List<RivalsCardData> cardsOfType = RivalsPrincipalityManager.cards.GetCardsOfType(principalityStateForPlayer, RivalsCardIds.LumberCamp);
			// More than one lumber region, or any LumberCamp, selects the configured class. For
			// example, one lumber region and no camp gives StrategyClass4, while two lumber
			// regions give the configured class.
			if (regionCardsOfType.Count > 1 || cardsOfType.Count > 0)
			{
				return MonoBehaviourSingleton<RivalsAIManager>.Instance.GetStrategyValue(this.cardType, strategyClass);
			}
			return MonoBehaviourSingleton<RivalsAIManager>.Instance.GetStrategyValue(this.cardType, RivalsAIStrategyClass.StrategyClass4);
		}
		protected override RivalsAIStrategyClass GetCompetitionTradeClass(CommonGameState gameState, int playerIndex, bool useSpecialHandling=false)
		{
			// Uses the same arguments as GrainShipAICard; LargeTradeShipAICard passes
			// StrategyClass1 where this passes StrategyClass3.
			return RivalsInformationBridge.CheckTradeCompetition(gameState, this.cardData, useSpecialHandling, 2, RivalsAIStrategyClass.StrategyClass3, RivalsAIStrategyClass.StrategyClass4, playerIndex);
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
			// Matches the generic Base_StartTradeResource action, not a ship-specific one, and
			// returns it without filling any fields.
			return actionList.Find((CommonGameActionState a) => a.CommonActionId.RivalsActionId.Equals(RivalsGameActionId.Base_StartTradeResource));
		}
	}
}
