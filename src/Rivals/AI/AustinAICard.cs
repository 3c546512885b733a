/*
 * Scores and places the Austin card for the AI. Placement uses the general candidate rule for
 * Austin's card definition. The special value switches to a second strategy class when a Gold
 * Cache scores highly and no strength hero is available. Both hero competition checks delegate to
 * RivalsInformationBridge with fixed arguments.
 */
namespace Rivals.AI
{
    using System.Collections.Generic;
    using Common.GameLogic.Model;
    using Rivals.GameLogic.Model;
    using Rivals.GameLogic.Rules;
    using Rivals.Helper;
    using Rivals.Unity.AI;

    public class AustinAICard : RivalsAICardBase
    {
        public AustinAICard(int uid, RivalsCardData cardData, RivalsAICardLocation loc) : base(uid, cardData, loc)
        {
        }

        public override List<CardGridPosition> GetOrderedCandidates(RivalsGameState rivalsGameState)
        {
            // The player index comes from RivalsAiUtils and not from the passed state, so
            // candidates are computed for the AI player whatever state is given.
            int playerIndex = RivalsAiUtils.GetAiPlayerIndex();
            List<CardGridPosition> lowestToHighest = RivalsCandidateRule.GetCandidates(CardDefinitionsResourceComponent.Instance.GetCardDefinitionById(RivalsCardIds.Austin), rivalsGameState, playerIndex);
            return lowestToHighest;
        }

        protected override int GetSpecial(CommonGameState gameState, int playerIndex, bool useSpecialHandling = false)
        {
            // A null result skips the loop, so the card's own strategy class is returned at the
            // end.
            List<RivalsAICardBase> allGoldCaches = RivalsAIManager.Instance.FindCardToPlay(RivalsCardIds.EOG_GoldCache, playerIndex);
            if (allGoldCaches != null)
            {
                foreach (RivalsAICardBase card in allGoldCaches)
                {
                    // The first Gold Cache that scores above 100, has a known location and finds
                    // no strength hero available switches Austin to the class from
                    // GetSecoundStrategyClass. If no Gold Cache qualifies, the loop ends without
                    // returning.
                    if (card.GetDecisionValue(gameState, playerIndex) > 100 && card.IsLocationKnown() && !RivalsInformationBridge.IsStrengthHeroAvailable(gameState.RivalsGameState, playerIndex))
                    {
                        RivalsAIStrategyClass strategyClassOutsideEOG = RivalsAIManager.Instance.GetSecoundStrategyClass(this.GetCardId());
                        return RivalsAIManager.Instance.GetStrategyValue(this.cardType, strategyClassOutsideEOG);
                    }
                }
            }
            
            return RivalsAIManager.Instance.GetStrategyValue(this.cardType, this.strategyClass);
        }

        protected override RivalsAIStrategyClass GetCompetitionStrengthClass(CommonGameState gameState, int playerIndex, bool useSpecialHandling = false)
        {
            return RivalsInformationBridge.CheckHeroStengthCompetition(gameState, this, useSpecialHandling, 2, RivalsAIStrategyClass.StrategyClass2, playerIndex);
        }

        protected override RivalsAIStrategyClass GetCompetitionSkillClass(CommonGameState gameState, int playerIndex, bool useSpecialHandling = false)
        {
            return RivalsInformationBridge.CheckHeroSkillCompetition(gameState, useSpecialHandling, 2, RivalsAIStrategyClass.StrategyClass1, playerIndex);
        }
    }
}
