/*
 * Scores the Marketplace card for the AI and supplies its placement candidates. Candidates come
 * straight from the candidate rule for the Marketplace definition, evaluated for the AI player.
 * The special score chooses a strategy class and turns it into a value through the AI manager for
 * this card's type. Trade competition is delegated to the information bridge, passing 2 with
 * classes 1 and 3.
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
    public class MarketplaceAICard : RivalsAICardBase
    {
        public MarketplaceAICard(int uid, RivalsCardData cardData, RivalsAICardLocation loc) : base(uid, cardData, loc)
        {
        }

        public override List<CardGridPosition> GetOrderedCandidates(RivalsGameState rivalsGameState)
        {
            int aiId = RivalsAiUtils.GetAiPlayerIndex();

            return RivalsCandidateRule.GetCandidates(CardDefinitionsResourceComponent.Instance.GetCardDefinitionById(RivalsCardIds.Marketplace), rivalsGameState, aiId);
        }

        protected override RivalsAIStrategyClass GetCompetitionTradeClass(CommonGameState gameState, int playerIndex, bool useSpecialHandling = false)
        {
            return RivalsInformationBridge.CheckTradeCompetition(gameState, cardData, useSpecialHandling, 2, RivalsAIStrategyClass.StrategyClass1, RivalsAIStrategyClass.StrategyClass3, playerIndex);
        }

        protected override int GetSpecial(CommonGameState gameState, int playerIndex, bool useSpecialHandling = false)
        {
            RivalsPrincipalityState playerState = gameState.RivalsGameState.GetPrincipalityStateForPlayer(playerIndex);
            RivalsPrincipalityState opponentState = gameState.RivalsGameState.GetPrincipalityStateForPlayer(RivalsInformationBridge.GetOpponentId(playerIndex));

            int playerVictoryPoints = RivalsPrincipalityManager.regions.GetAttributeAmount(playerState, RivalsCardAttribute.VictoryPoint);

            // Being close to victory beats every other check. For example, with 10 required points
            // and 8 held, 10 - 8 = 2 ≤ 2, so class 3 is used.
            if (gameState.RivalsGameState.MatchState.RequiredVictoryPoints - playerVictoryPoints <= 2)
            {
                return MonoBehaviourSingleton<RivalsAIManager>.Instance.GetStrategyValue(cardType, RivalsAIStrategyClass.StrategyClass3);
            }

            // Walks dice values 1 through 6. The first value where the player owns fewer regions
            // than the opponent returns the card's configured class and stops the loop.
            for (int i = 1; i < 7; i++)
            {
                int playerRegionCount = RivalsPrincipalityManager.regions.GetAmountOfRegionsForDiceValue(playerState, i);
                int opponentRegionCount = RivalsPrincipalityManager.regions.GetAmountOfRegionsForDiceValue(opponentState, i);

                if (playerRegionCount < opponentRegionCount)
                {
                    RivalsAIStrategyClass sc = MonoBehaviourSingleton<RivalsAIManager>.Instance.GetStrategyClass(RivalsCardIds.Marketplace);
                    return MonoBehaviourSingleton<RivalsAIManager>.Instance.GetStrategyValue(cardType, sc);
                }
            }

            // Reached only when the player trails the opponent on no dice value.
            return MonoBehaviourSingleton<RivalsAIManager>.Instance.GetStrategyValue(cardType, RivalsAIStrategyClass.StrategyClass3);
        }
    }
}
