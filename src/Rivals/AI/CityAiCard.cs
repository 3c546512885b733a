/*
 * Scores and places the City card for the AI. Placement returns the city candidates in a new list.
 * The special value compares the city counts in both principalities with what is left on the city
 * and settlement build stacks. That comparison decides between the normal and the emergency
 * strategy class.
 */
namespace Rivals.AI
{
    using System.Collections.Generic;
    using Common.GameLogic.Model;
    using Rivals.GameLogic.Model;
    using Rivals.GameLogic.Rules;
    using Rivals.Helper;
    using Rivals.Unity.AI;

    public class CityAiCard : RivalsAICardBase
    {
        public CityAiCard(int uid, RivalsCardData cardData, RivalsAICardLocation loc) : base(uid, cardData, loc)
        {
        }

        public override List<CardGridPosition> GetOrderedCandidates(RivalsGameState rivalsGameState)
        {
            List<CardGridPosition> candidateCardSlots = new List<CardGridPosition>();
            int playerIndex = RivalsAiUtils.GetAiPlayerIndex();

            List<CardGridPosition> notExpansionCandidates = RivalsCandidateRule.CreateCityCandidates(rivalsGameState, playerIndex);

            // Candidates are copied into a fresh list, so the caller receives a list separate from
            // the one CreateCityCandidates returned.
            foreach (CardGridPosition cardSlot in notExpansionCandidates)
            {
                candidateCardSlots.Add(cardSlot);
            }

            return candidateCardSlots;
        }

        protected override int GetSpecial(CommonGameState gameState, int playerIndex, bool useSpecialHandling = false)
        {
            RivalsPrincipalityState myPrincipalityState = gameState.RivalsGameState.GetPrincipalityStateForPlayer(playerIndex);
            RivalsPrincipalityState oppPrincipalityState = gameState.RivalsGameState.GetPrincipalityStateForPlayer(RivalsInformationBridge.GetOpponentId(playerIndex));

            List<RivalsCardData> cityCardsFromMyFarm = RivalsPrincipalityManager.cards.GetCardsOfType(myPrincipalityState, RivalsCardIds.City);
            List<RivalsCardData> cityCardsFromOppFarm = RivalsPrincipalityManager.cards.GetCardsOfType(oppPrincipalityState, RivalsCardIds.City);

            // The number of cards in the city build stack drives the scarcity flags below: 2 left
            // counts as rare, and 0 left means none can be built.
            int cityCardsBuildInCityStackNow = gameState.RivalsGameState.BuildStacks[StackType.CityStack].Cards.Count;

            bool anyCityLeftOnCityStack = cityCardsBuildInCityStackNow > 0;
            bool lessCitiesInMyFarmThanInOpponent = cityCardsFromMyFarm.Count < cityCardsFromOppFarm.Count;

            // True only when 1 or 2 cards remain on the city stack.
            bool iNeedCityCardsButAreRare = cityCardsBuildInCityStackNow <= 2 && anyCityLeftOnCityStack;

            List<CardGridPosition> expansionCards = RivalsCandidateRule.CreateExpansionCityCandidates(gameState.RivalsGameState, playerIndex);
            bool noOpportunityForExpansion = expansionCards.Count <= 0;

            bool iNeedCityCardsAndNothingElseIsLeft = cityCardsBuildInCityStackNow == 1;

            bool noSettlementsLeftToBuild = gameState.RivalsGameState.BuildStacks[StackType.SettlementStack].Cards.Count <= 0;

            bool oppGotNextRoundGameWinOpportunity = false;

            RivalsAIStrategyClass strategyClass = RivalsAIManager.Instance.GetStrategyClass(this.GetCardId());

            // The emergency class applies when the player has fewer cities than the opponent and
            // only 1 or 2 cities remain on the stack. It also applies whenever the settlement
            // stack is empty. For example, 1 own city against 2 opposing cities with 2 left on the
            // stack switches to emergency.
            if (lessCitiesInMyFarmThanInOpponent && iNeedCityCardsButAreRare || ((noOpportunityForExpansion && iNeedCityCardsAndNothingElseIsLeft && oppGotNextRoundGameWinOpportunity) || noSettlementsLeftToBuild))
            {
                strategyClass = RivalsAIManager.Instance.GetStrategyClassEmergency(this.GetCardId());
            }

            return RivalsAIManager.Instance.GetStrategyValue(this.cardType, strategyClass);
        }
    }
}
