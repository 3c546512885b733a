/*
 * Implements the action of discarding one card from a player's board. SetupDiscardBoardCardAction
 * fills the action's AffectedCards with the principality's discardable cards.
 * IsValidDiscardBoardCard checks the active turn and that list, and just before applying it also
 * checks the chosen card's category. ApplyDiscardBoardCard records the chosen card in fresh AI
 * data and passes it to BaseSharedCardRule, which moves it to the discard stack. Setup must run
 * first, because validation rejects an action whose AffectedCards is null or empty.
 */
using System.Collections.Generic;
using Common.GameLogic.Model;
using Rivals.GameLogic.Model;

namespace Rivals.GameLogic.Rules
{

    public class ThemeDiscardBoardCardRule
    {
        public ThemeDiscardBoardCardRule()
        {

        }

        public static void SetupDiscardBoardCardAction(RivalsGameState gameState, RivalsGameActionState action, int playerID)
        {
            RivalsPrincipalityState principalityState = gameState.GetPrincipalityStateForPlayer(playerID);
            // A new list replaces any previous one, so running setup again does not accumulate
            // cards. Each entry is the card's current state, looked up in the principality.
            action.AffectedCards = new List<RivalsGameCardState>();
            List<RivalsCardData> boardCards = RivalsPrincipalityManager.cards.GetDiscardableBoardCards(principalityState);
            foreach (RivalsCardData boardCard in boardCards)
            {
                action.AffectedCards.Add(boardCard.GetCardState(principalityState));
            }

        }

        /// <summary>
        /// Returns true for the building category and five unit categories. Any other category
        /// falls through the switch and returns false.
        /// </summary>
        public static bool CanBoardCardBeDiscarded(RivalsGameCardDefinition cardDef)
        {
            switch (cardDef.Category)
            {
                case RivalsCardCategory.Building:
                    return true;
                case RivalsCardCategory.Unit:
                    return true;
                case RivalsCardCategory.UnitHero:
                    return true;
                case RivalsCardCategory.UnitSage:
                    return true;
                case RivalsCardCategory.UnitShip:
                    return true;
                case RivalsCardCategory.UnitTradeShip:
                    return true;
            }
            return false;
        }

        public static bool IsValidDiscardBoardCard(CommonGameActionState action, RivalsGameState gameState, bool validationBeforeApply)
        {
            // first we need to make sure that it is actually the player's turn
            if (action.PlayerId.Value != gameState.MatchState.GetActivePlayerId(gameState))
            {
                return false;
            }
            if (action.RivalsGameActionState.AffectedCards == null
                || action.RivalsGameActionState.AffectedCards.Count <= 0)
            {
                return false;
            }
            // The chosen card is required only in the pre-apply pass. The earlier pass accepts an
            // action with no choice yet, as long as AffectedCards offers something to choose from.
            if (validationBeforeApply)
            {
                if (action.RivalsGameActionState.ChosenBoardCard == null)
                {
                    return false;
                }
                if (!CanBoardCardBeDiscarded(action.RivalsGameActionState.ChosenBoardCard.CardData.GetCardDefinition()))
                {
                    return false;
                }
            }
            return true;
        }

        public static void ApplyDiscardBoardCard(CommonGameState gameState, RivalsGameActionState action, int playerID)
        {
            RivalsCardData cardData = action.ChosenBoardCard.CardData;
            // AiData is replaced rather than added to, so afterwards it holds only this discarded
            // card.
            action.AiData = AIData.CreateEmpty();
            action.AiData.AffectedCardsForAI.Add(cardData);
            BaseSharedCardRule.DiscardCardToDiscardStack(gameState, action, playerID, cardData, false);
        }



    }
}
