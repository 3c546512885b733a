/*
 * Scores and places the Abby card for the AI. Placement looks for positions between regions of two
 * resource attributes, and the AI's current behavior picks those attributes. The special value
 * falls back to a fixed strategy class once the player is near the victory-point target.
 */
namespace Rivals.AI
{
    using System.Collections.Generic;
    using Common.GameLogic.Model;
    using Rivals.GameLogic.Model;
    using Rivals.Helper;
    using Rivals.Unity.AI;

    public class AbbyAICard : RivalsAICardBase
    {
        public AbbyAICard(int uid, RivalsCardData cardData, RivalsAICardLocation loc) : base(uid, cardData, loc)
        {
        }

        public override List<CardGridPosition> GetOrderedCandidates(RivalsGameState rivalsGameState)
        {
            RivalsAIManager currentAi = RivalsAIManager.Instance;
            RivalsCardAttribute[] attributesToCheck = null;
            // The expansive behavior looks between Lumber and Brick regions, and any other
            // behavior looks between Ore and Grain regions.
            if (currentAi.IsExpansiveBehavior())
            {
                attributesToCheck = new[] { RivalsCardAttribute.Lumber, RivalsCardAttribute.Brick };
            }
            else
            {
                attributesToCheck = new[] { RivalsCardAttribute.Ore, RivalsCardAttribute.Grain };
            }

            return RivalsAiUtils.GetBestPositionBetweenRegions(rivalsGameState, attributesToCheck, true);
        }

        protected override int GetSpecial(CommonGameState gameState, int playerIndex, bool useSpecialHandling = false)
        {
            RivalsPrincipalityState principalityState = gameState.RivalsGameState.GetPrincipalityStateForPlayer(playerIndex);
            int vpCount = RivalsPrincipalityManager.regions.GetAttributeAmount(principalityState, RivalsCardAttribute.VictoryPoint);
            // The card's own strategy class holds while more than 2 victory points are still
            // missing. With 7 required and 4 owned, 3 remain and the normal class applies; with 5
            // owned only 2 remain and StrategyClass3 is used.
            if ((gameState.RivalsGameState.MatchState.RequiredVictoryPoints - vpCount > 2))
            {
                return RivalsAIManager.Instance.GetStrategyValue(this.cardType, this.strategyClass);
            }
            else
            {
                return RivalsAIManager.Instance.GetStrategyValue(this.cardType, RivalsAIStrategyClass.StrategyClass3);
            }
        }
    }
}
