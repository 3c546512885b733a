/*
 * Scores the Osmund card for the AI and supplies its placement candidates from the candidate rule.
 * The special score is always the card's configured class. Strength and skill competition are
 * resolved by the information bridge. The skill check is overridden when a Gold Cache is in hand
 * and no strength hero is available.
 */
using Common.GameLogic.Model;
using Common.Unity.Utilities;
using Rivals.GameLogic.Model;
using Rivals.GameLogic.Rules;
using Rivals.Helper;
using Rivals.Unity.AI;
using System.Collections.Generic;

namespace Rivals.AI
{
    public class OsmundAICard : RivalsAICardBase
    {
        public OsmundAICard(int uid, RivalsCardData cardData, RivalsAICardLocation loc) : base(uid, cardData, loc)
        {
        }

        public override List<CardGridPosition> GetOrderedCandidates(RivalsGameState rivalsGameState)
        {
            int aiId = RivalsAiUtils.GetAiPlayerIndex();

            return RivalsCandidateRule.GetCandidates(CardDefinitionsResourceComponent.Instance.GetCardDefinitionById(RivalsCardIds.Osmund), rivalsGameState, aiId);
        }

        protected override int GetSpecial(CommonGameState gameState, int playerIndex, bool useSpecialHandling = false)
        {
            return MonoBehaviourSingleton<RivalsAIManager>.Instance.GetStrategyValue(cardType, strategyClass);
        }

        protected override RivalsAIStrategyClass GetCompetitionStrengthClass(CommonGameState gameState, int playerIndex, bool useSpecialHandling = false)
        {
            // Passes this card itself along with 1 and class 1.
            return RivalsInformationBridge.CheckHeroStengthCompetition(gameState, this, useSpecialHandling, 1, RivalsAIStrategyClass.StrategyClass1, playerIndex);
        }

        protected override RivalsAIStrategyClass GetCompetitionSkillClass(CommonGameState gameState, int playerIndex, bool useSpecialHandling = false)
        {
            // The bridge result is computed first, even in cases where the loop below ends up
            // overriding it.
            RivalsAIStrategyClass referenceSc = RivalsInformationBridge.CheckHeroSkillCompetition(gameState,useSpecialHandling, 2, RivalsAIStrategyClass.StrategyClass1, playerIndex);

            foreach (RivalsGameCardState card in gameState.RivalsGameState.PlayerState[playerIndex].HandCards)
            {
                // The first Gold Cache found decides. When a strength hero is available, the hand
                // check never overrides the bridge result.
                if (card.CardData.GetCardDefinition().Id == RivalsCardIds.EOG_GoldCache && !RivalsInformationBridge.IsStrengthHeroAvailable(gameState.RivalsGameState, playerIndex))
                {
                    return strategyClass;
                }
            }

            return referenceSc;
        }
    }
}
