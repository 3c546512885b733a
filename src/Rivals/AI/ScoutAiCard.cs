/*
 * Scores the Scout action card for the AI based on hand contents and the number of settlements.
 * Every branch scores it as an action card through the AI manager, not by cardType. The configured
 * class is used only when the player has exactly two settlements.
 */
using Common.GameLogic.Model;
using Common.Unity.Utilities;
using Rivals.GameLogic.Model;
using Rivals.Unity.AI;
using System.Collections.Generic;

namespace Rivals.AI
{
    public class ScoutAiCard : RivalsAICardBase
    {
        public ScoutAiCard(int uid, RivalsCardData cardData, RivalsAICardLocation loc) : base(uid, cardData, loc)
        {
        }

        protected override int GetSpecial(CommonGameState gameState, int playerIndex, bool useSpecialHandling = false)
        {
            List<RivalsGameCardState> scoutList = gameState.RivalsGameState.PlayerState[playerIndex].HandCards.FindAll(c => c.CardData.GetCardDefinition().Id == RivalsCardIds.Scout);

            // Any Scout already in the player's hand drops the value to class 4, whatever the
            // settlement count is.
            if (scoutList.Count != 0)
            {
                return MonoBehaviourSingleton<RivalsAIManager>.Instance.GetStrategyValue(RivalsAICardType.ActionCard, RivalsAIStrategyClass.StrategyClass4);
            }


            RivalsPrincipalityState aiPrincipalityStatus = gameState.RivalsGameState.GetPrincipalityStateForPlayer(playerIndex);

            int settlementAmount = RivalsPrincipalityManager.cards.GetCardsOfType(aiPrincipalityStatus, RivalsCardIds.Settlement).Count;

            //If AI still needs some settlements, it should be build as higher priority
            if (settlementAmount == 2)
            {
                // Converts the AI character's Scout value to the strategy enum after subtracting
                // 1. For example, a character value of 3 selects the enum member with underlying
                // value 2.
                RivalsAIStrategyClass sc = (RivalsAIStrategyClass)(MonoBehaviourSingleton<RivalsAIManager>.Instance.currentAI.GetCharacterValue(RivalsCardIds.Scout) - 1);

                return MonoBehaviourSingleton<RivalsAIManager>.Instance.GetStrategyValue(RivalsAICardType.ActionCard, sc);
            }
            else if (settlementAmount == 3)
            {
                // Three settlements give class 3. Any other count falls through to class 4.
                return MonoBehaviourSingleton<RivalsAIManager>.Instance.GetStrategyValue(RivalsAICardType.ActionCard, RivalsAIStrategyClass.StrategyClass3);
            }

            return MonoBehaviourSingleton<RivalsAIManager>.Instance.GetStrategyValue(RivalsAICardType.ActionCard, RivalsAIStrategyClass.StrategyClass4);
        }
    }
}
