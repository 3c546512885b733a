/*
 * Values a resource-amplifying card for one resource type, passed in by the constructor.
 * checkRegion holds that type twice and is the pattern handed to the best-position helpers, both
 * for placement and for scoring. Scoring looks only at the best position: how many of its
 * neighboring regions produce the same resource. Along the way it may register that position with
 * the AI manager as blocked.
 */
using Common.GameLogic.Model;
using Common.Unity.Utilities;
using Rivals.GameLogic.Model;
using Rivals.Helper;
using Rivals.Unity.AI;
using System.Collections.Generic;

namespace Rivals.AI
{
    public class ResourceAmplifierAICard : RivalsAICardBase
    {
        protected RivalsCardAttribute[] checkRegion;
        protected RivalsCardAttribute usedResourceType;

        public ResourceAmplifierAICard(int uid, RivalsCardData cardData, RivalsAICardLocation loc,RivalsCardAttribute resource) : base(uid, cardData, loc)
        {
            usedResourceType = resource;
            checkRegion = new RivalsCardAttribute[] { usedResourceType, usedResourceType };
        }

        public override List<CardGridPosition> GetOrderedCandidates(RivalsGameState rivalsGameState)
        {
            return RivalsAiUtils.GetBestPositionBetweenRegions(rivalsGameState, checkRegion, true);
        }

        protected override int GetRelationAI(CommonGameState gameState, int playerIndex)
        {
            RivalsPrincipalityState principalityState = gameState.RivalsGameState.GetPrincipalityStateForPlayer(playerIndex);
            int ownVictoryPoints = RivalsPrincipalityManager.regions.GetAttributeAmount(principalityState, RivalsCardAttribute.VictoryPoint);

            // Maps player 0 to 1 and any other index to 0.
            int opponentId = (playerIndex == 0) ? 1 : 0;
            RivalsPrincipalityState opponentState = gameState.RivalsGameState.GetPrincipalityStateForPlayer(opponentId);
            int opponentVictoryPoints = RivalsPrincipalityManager.regions.GetAttributeAmount(opponentState, RivalsCardAttribute.VictoryPoint);

            // Example: with 10 required points and 7 held, 10 - 7 = 3 ≤ 3, so class 4 is used
            // before any position is examined.
            if (gameState.RivalsGameState.MatchState.RequiredVictoryPoints - ownVictoryPoints <= 3)
            {
                return MonoBehaviourSingleton<RivalsAIManager>.Instance.GetStrategyValue(cardType, RivalsAIStrategyClass.StrategyClass4);
            }

            List<CardGridPosition> positionsToPlace = RivalsInformationBridge.GetBestPositionBetweenRegions(gameState.RivalsGameState, checkRegion, playerIndex, true, RivalsCardAttribute.invalide);

            if (positionsToPlace.Count > 0)
            {
                // Only the first, best-ranked position is judged.
                List<RivalsCardData> neighbors = RivalsInformationBridge.GetRegionsNeighbors(gameState.RivalsGameState, positionsToPlace[0], playerIndex);

                int sameResource = neighbors.FindAll(r => r.GetResourceType() == usedResourceType).Count;

                // Two matching neighbors give the configured class. One gives class 3. Zero, or no
                // positions at all, falls through to class 4.
                if (sameResource == 2)
                {
                    if (strategyClass == RivalsAIStrategyClass.StrategyClass1)
                    {
                        // Try to block enemy from building useful cards
                        MonoBehaviourSingleton<RivalsAIManager>.Instance.AddBlockedField(positionsToPlace[0], GetCardId());
                    }


                    return MonoBehaviourSingleton<RivalsAIManager>.Instance.GetStrategyValue(cardType, strategyClass);
                }
                else if (sameResource == 1)
                {
                    return MonoBehaviourSingleton<RivalsAIManager>.Instance.GetStrategyValue(cardType, RivalsAIStrategyClass.StrategyClass3);
                }
            }

            return MonoBehaviourSingleton<RivalsAIManager>.Instance.GetStrategyValue(cardType, RivalsAIStrategyClass.StrategyClass4);
        }
    }
}
