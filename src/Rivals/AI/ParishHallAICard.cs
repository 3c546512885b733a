/*
 * Orders placement spots for the Parish Hall and decides how strongly the AI wants it. Spots whose
 * column has a City in row 0 are moved ahead of the others. The score drops to class 3 in three
 * cases: the player has more than 8 victory points and Town Hall is not available to the AI, the
 * player is within two points of winning, or 15 or fewer cards remain. Otherwise the card's
 * configured class is used.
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
    public class ParishHallAICard : RivalsAICardBase
    {
        public ParishHallAICard(int uid, RivalsCardData cardData, RivalsAICardLocation loc) : base(uid, cardData, loc)
        {
        }

        public override List<CardGridPosition> GetOrderedCandidates(RivalsGameState rivalsGameState)
        {
            List<CardGridPosition> list = new List<CardGridPosition>();

            int aiId = RivalsAiUtils.GetAiPlayerIndex();

            List<CardGridPosition> candidates = RivalsCandidateRule.GetCandidates(CardDefinitionsResourceComponent.Instance.GetCardDefinitionById(RivalsCardIds.ParishHall), rivalsGameState, aiId);
            RivalsPrincipalityState ownStatus = rivalsGameState.GetPrincipalityStateForAI();

            foreach (CardGridPosition candidate in candidates)
            {
                // Looks up the card in row 0 of the candidate's column, whatever the candidate's
                // own row is.
                RivalsGameCardState existingCard = RivalsPrincipalityManager.cards.GetCardAtPosition(ownStatus, new CardGridPosition(candidate.PositionX, 0));

                if (existingCard.CardData.GetCardDefinition().Id == RivalsCardIds.City)
                {
                    // Inserting at index 0 reverses the order among City columns. For example,
                    // candidates A (City), B, C (City) come out as C, A, B. Non-City candidates
                    // keep their original order.
                    list.Insert(0, candidate);
                }
                else
                {
                    list.Add(candidate);
                }
            }

            return list;
        }

        protected override int GetSpecial(CommonGameState gameState, int playerIndex, bool useSpecialHandling = false)
        {
            // The conditions are combined with ||, so the first true one decides. The Town Hall
            // check only matters when victory points exceed 8.
            if ((RivalsInformationBridge.GetTotalAttributePoints(gameState, RivalsCardAttribute.VictoryPoint, playerIndex, false) > 8 && !TownhallAvailable())
                || TwoOrLessPointsToVictory(gameState.RivalsGameState, playerIndex) || NotMuchCardsLeft(gameState.RivalsGameState))
            {
                return MonoBehaviourSingleton<RivalsAIManager>.Instance.GetStrategyValue(cardType, RivalsAIStrategyClass.StrategyClass3);
            }

            return MonoBehaviourSingleton<RivalsAIManager>.Instance.GetStrategyValue(cardType, strategyClass);
        }

        //Parish should be build if AI need only 2 points for victory
        private bool TwoOrLessPointsToVictory(RivalsGameState rivalsGameState, int playerIndex)
        {
            int regionPoints = RivalsInformationBridge.GetTotalAttributePoints(rivalsGameState, RivalsCardAttribute.VictoryPoint, playerIndex, false);

            int requiredPoints = rivalsGameState.MatchState.RequiredVictoryPoints;

            // Example: with 10 required points and 8 held, 8 + 2 = 10 ≥ 10, so the result is true.
            return (regionPoints + 2) >= requiredPoints;
        }

        private bool NotMuchCardsLeft(RivalsGameState rivalsGameState)
        {
            // The limit of 15 includes 15 itself.
            return RivalsAiUtils.GetRemainingCardsCount(rivalsGameState) <= 15;
        }

        private bool TownhallAvailable()
        {
            return RivalsAiUtils.CardAvailableToAi(RivalsCardIds.EOP_TownHall);
        }
    }
}
