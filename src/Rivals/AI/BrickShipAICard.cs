/*
 * Lets the AI value, place and play the Brick Ship as a trade card. The constructor gives the card
 * a trade-ship priority and a Brick-based trade resource model. GetRelationAI scores higher when
 * the principality already has brick support. AbleToPlay goes through GetFilledAction, so both
 * methods look for the same start-trade action.
 */
namespace Rivals.AI
{
    using System.Collections.Generic;
    using Common.GameLogic.Model;
    using Rivals.GameLogic;
    using Rivals.GameLogic.Model;
    using Rivals.GameLogic.Rules;
    using Rivals.Helper;
    using Rivals.Unity.AI;

    public class BrickShipAICard : RivalsAICardBase
    {
        public BrickShipAICard(int uid, RivalsCardData cardData, RivalsAICardLocation loc) : base(uid, cardData, loc)
        {
            this.tradePriority = RivalsTradePriority.TradeShip;
            this.tradeResources = RivalsAIResourceUtils.GenerateTradeShipResourceModel(RivalsCardAttribute.Brick);
        }

        public override List<CardGridPosition> GetOrderedCandidates(RivalsGameState rivalsGameState)
        {
            int playerIndex = RivalsAiUtils.GetAiPlayerIndex();
            List<CardGridPosition> lowestToHighest = RivalsCandidateRule.GetCandidates(CardDefinitionsResourceComponent.Instance.GetCardDefinitionById(RivalsCardIds.BrickShip), rivalsGameState, playerIndex);
            return lowestToHighest;
        }

        protected override int GetRelationAI(CommonGameState gameState, int playerIndex)
        {
            RivalsAIStrategyClass strat = RivalsAIManager.Instance.GetStrategyClass(RivalsCardIds.BrickShip);
            RivalsPrincipalityState principalityState = gameState.RivalsGameState.GetPrincipalityStateForPlayer(playerIndex);
            List<RivalsCardData> bricksRegions = RivalsPrincipalityManager.regions.GetRegionCardsOfType(principalityState, RivalsCardAttribute.Brick);
            List<RivalsCardData> brickFactories = RivalsPrincipalityManager.cards.GetCardsOfType(principalityState, RivalsCardIds.BrickFactory);
            // More than one brick region, or at least one Brick Factory, keeps the configured
            // BrickShip class. A principality with a single brick region and no factory falls back
            // to StrategyClass4.
            if ((bricksRegions.Count > 1 || brickFactories.Count > 0))
            {
                return RivalsAIManager.Instance.GetStrategyValue(this.cardType, strat);
            }
            else
            {                
                return RivalsAIManager.Instance.GetStrategyValue(this.cardType, RivalsAIStrategyClass.StrategyClass4);
            }            
        }

        protected override RivalsAIStrategyClass GetCompetitionTradeClass(CommonGameState gameState, int playerIndex, bool useSpecialHandling = false)
        {
            return RivalsInformationBridge.CheckTradeCompetition(gameState, this.cardData, useSpecialHandling, 2, RivalsAIStrategyClass.StrategyClass3, RivalsAIStrategyClass.StrategyClass4, playerIndex);
        }

        public override RivalsAITradeData GetTradeData(CommonGameState gameState, RivalsResourceModel currentResource, RivalsResourceModel ratio)
        {
            // The trade data depends only on the state and the given resource and ratio models;
            // nothing from this card is passed in.
            return RivalsAIResourceUtils.CreateTradeData(gameState, currentResource, ratio);
        }

        public override bool AbleToPlay(CommonGameState gameState, List<CommonGameActionState> actionList)
        {
            // Playable exactly when GetFilledAction finds a matching action, so the two methods
            // always agree.
            CommonGameActionState action = this.GetFilledAction(gameState, actionList);
            return action != null;
        }

        public override CommonGameActionState GetFilledAction(CommonGameState gameState, List<CommonGameActionState> actionList)
        {
            // List.Find returns the first action whose id is Base_StartTradeResource, or null when
            // the list holds none.
            return actionList.Find((CommonGameActionState a) => { return a.CommonActionId.RivalsActionId.Equals(RivalsGameActionId.Base_StartTradeResource); });
        }
    }
}
