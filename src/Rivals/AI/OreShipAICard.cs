/*
 * Handles AI decisions for the Ore Ship card: where it can go, how valuable it is, and how it
 * trades. The constructor gives it the trade-ship priority and an ore-specific trade list built by
 * the resource utilities. The relation score rises when the principality already produces or
 * processes ore. Playability only depends on whether a start-trade action is offered. Unlike the
 * caravan, no hand index is written into that action.
 */
using Common.GameLogic.Model;
using Common.Unity.Utilities;
using Rivals.GameLogic;
using Rivals.GameLogic.Model;
using Rivals.GameLogic.Rules;
using Rivals.Helper;
using Rivals.Unity.AI;
using System.Collections.Generic;

namespace Rivals.AI
{
    public class OreShipAICard : RivalsAICardBase
    {
        public OreShipAICard(int uid, RivalsCardData cardData, RivalsAICardLocation loc) : base(uid, cardData, loc)
        {
            tradePriority = RivalsTradePriority.TradeShip;
            tradeResources = RivalsAIResourceUtils.GenerateTradeShipResourceModel(RivalsCardAttribute.Ore);
        }

        public override List<CardGridPosition> GetOrderedCandidates(RivalsGameState rivalsGameState)
        {
            int aiId = RivalsAiUtils.GetAiPlayerIndex();

            return RivalsCandidateRule.GetCandidates(CardDefinitionsResourceComponent.Instance.GetCardDefinitionById(RivalsCardIds.OreShip), rivalsGameState, aiId);
        }

        /// <summary>
        /// Checks the given player's principality, which is not necessarily the AI's.
        /// </summary>
        protected override int GetRelationAI(CommonGameState gameState, int playerIndex)
        {
            RivalsAIStrategyClass sc = MonoBehaviourSingleton<RivalsAIManager>.Instance.GetStrategyClass(RivalsCardIds.OreShip);
            RivalsPrincipalityState principalityState = gameState.RivalsGameState.GetPrincipalityStateForPlayer(playerIndex);

            List<RivalsCardData> oreCards = RivalsPrincipalityManager.regions.GetRegionCardsOfType(principalityState, RivalsCardAttribute.Ore);
            List<RivalsCardData> ironCards = RivalsPrincipalityManager.cards.GetCardsOfType(principalityState, RivalsCardIds.IronFoundry);

            // If AI has two ore regions or one iron facility, this card is more valuable
            if (oreCards.Count > 1 || ironCards.Count > 0)
            {
                return MonoBehaviourSingleton<RivalsAIManager>.Instance.GetStrategyValue(cardType, sc);
            }

            // With neither condition met, the value falls back to class 4.
            return MonoBehaviourSingleton<RivalsAIManager>.Instance.GetStrategyValue(cardType, RivalsAIStrategyClass.StrategyClass4);
        }

        protected override RivalsAIStrategyClass GetCompetitionTradeClass(CommonGameState gameState, int playerIndex, bool useSpecialHandling = false)
        {
            // Same bridge call the Marketplace uses, also passing 2, but with classes 3 and 4
            // instead of 1 and 3.
            return RivalsInformationBridge.CheckTradeCompetition(gameState, cardData, useSpecialHandling, 2, RivalsAIStrategyClass.StrategyClass3, RivalsAIStrategyClass.StrategyClass4, playerIndex);
        }

        public override RivalsAITradeData GetTradeData(CommonGameState gameState, RivalsResourceModel currentResource, RivalsResourceModel ratio)
        {
            return RivalsAIResourceUtils.CreateTradeData(gameState, currentResource, ratio);
        }

        /// <summary>
        /// Returns true exactly when GetFilledAction finds a start-trade action. Nothing in the
        /// action is changed.
        /// </summary>
        public override bool AbleToPlay(CommonGameState gameState, List<CommonGameActionState> actionList)
        {
            CommonGameActionState filledAction = GetFilledAction(gameState, actionList);

            return filledAction != null;
        }

        public override CommonGameActionState GetFilledAction(CommonGameState gameState, List<CommonGameActionState> actionList)
        {
            // Returns the first Base_StartTradeResource action in the list, or null.
            return actionList.Find(delegate (CommonGameActionState a) { return a.CommonActionId.RivalsActionId.Equals(RivalsGameActionId.Base_StartTradeResource); });
        }
    }
}
