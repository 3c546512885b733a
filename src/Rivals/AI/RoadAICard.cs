/*
 * Supplies Road placement candidates and a score that yields to settlements. Candidates are copied
 * in rule order into a new list, so changes to the result do not touch the rule's list. The score
 * is 0 whenever the given player has any settlement spot available. Otherwise it is whatever the
 * settlement decision helper returns for this card.
 */
using Common.GameLogic.Model;
using Rivals.GameLogic.Model;
using Rivals.GameLogic.Rules;
using System.Collections.Generic;

namespace Rivals.AI
{
    public class RoadAICard : RivalsAICardBase
    {
        public RoadAICard(int uid, RivalsCardData cardData, RivalsAICardLocation loc) : base(uid, cardData, loc)
        {
        }

        public override List<CardGridPosition> GetOrderedCandidates(RivalsGameState rivalsGameState)
        {
            List<CardGridPosition> list = new List<CardGridPosition>();

            int aiId = RivalsAiUtils.GetAiPlayerIndex();

            List<CardGridPosition> candidates = RivalsCandidateRule.GetCandidates(CardDefinitionsResourceComponent.Instance.GetCardDefinitionById(RivalsCardIds.Road), rivalsGameState, aiId);

            foreach (CardGridPosition candidate in candidates)
            {
                list.Add(candidate);
            }

            return list;
        }

        protected override int GetSpecial(CommonGameState gameState, int playerIndex, bool useSpecialHandling = false)
        {
            //if at least one settlement can be build just build settlement
            List<CardGridPosition> settlementCandidates = RivalsCandidateRule.CreateSettlementCandidates(gameState.RivalsGameState, playerIndex);

            if (settlementCandidates.Count > 0)
            {
                return 0;
            }

            // Only reached when no settlement candidate exists.
            return RivalsAiUtils.GetDecissionNumberForSettlement(gameState.RivalsGameState, this, playerIndex);
        }
    }
}
