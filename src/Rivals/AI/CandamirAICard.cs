/*
 * Scores and places the Candamir card for the AI. Placement uses the general candidate rule for
 * Candamir's card definition, and the special value is the card's own strategy class. The hero
 * strength and skill competition checks delegate to RivalsInformationBridge. A Gold Cache in hand
 * can override the skill result.
 */
namespace Rivals.AI
{
    using System.Collections.Generic;
    using Common.GameLogic.Model;
    using Rivals.GameLogic.Model;
    using Rivals.GameLogic.Rules;
    using Rivals.Helper;
    using Rivals.Unity.AI;

    public class CandamirAICard : RivalsAICardBase
    {
        public CandamirAICard(int uid, RivalsCardData cardData, RivalsAICardLocation loc) : base(uid, cardData, loc)
        {
        }

        public override List<CardGridPosition> GetOrderedCandidates(RivalsGameState rivalsGameState)
        {
            int playerIndex = RivalsAiUtils.GetAiPlayerIndex();
            List<CardGridPosition> lowestToHighest = RivalsCandidateRule.GetCandidates(CardDefinitionsResourceComponent.Instance.GetCardDefinitionById(RivalsCardIds.Candamir), rivalsGameState, playerIndex);
            return lowestToHighest;
        }

        protected override int GetSpecial(CommonGameState gameState, int playerIndex, bool useSpecialHandling = false)
        {
            // The special value ignores the game state, the player index and useSpecialHandling.
            return RivalsAIManager.Instance.GetStrategyValue(this.cardType, this.strategyClass);
        }

        protected override RivalsAIStrategyClass GetCompetitionStrengthClass(CommonGameState gameState, int playerIndex, bool useSpecialHandling = false)
        {
            return RivalsInformationBridge.CheckHeroStengthCompetition(gameState, this, useSpecialHandling, 3, RivalsAIStrategyClass.StrategyClass1, playerIndex);
        }

        protected override RivalsAIStrategyClass GetCompetitionSkillClass(CommonGameState gameState, int playerIndex, bool useSpecialHandling = false)
        {
            RivalsAIStrategyClass strategyClass = RivalsInformationBridge.CheckHeroSkillCompetition(gameState, useSpecialHandling, 1, RivalsAIStrategyClass.StrategyClass3, playerIndex);
            // A Gold Cache in the player's hand, with no strength hero available, replaces the
            // competition result with the card's own strategy class. The bridge call above still
            // runs first.
            foreach (RivalsGameCardState handCardState in gameState.RivalsGameState.PlayerState[playerIndex].HandCards)
            {
                if (handCardState.CardData.GetCardDefinition().Id == RivalsCardIds.EOG_GoldCache && !RivalsInformationBridge.IsStrengthHeroAvailable(gameState.RivalsGameState, playerIndex))
                {
                    return this.strategyClass;
                }
            }

            return strategyClass;
        }
    }
}
