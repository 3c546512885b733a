/*
 * Enforces the hand limit: a player may discard only while active and holding more cards than the
 * principality allows. Validation checks the hand index and that the card's theme set matches the
 * target draw stack. Applying moves the card from hand to the end of that stack and records the
 * card and stack for the AI.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Rivals.GameLogic.Model;

namespace Rivals.GameLogic.Rules
{
    public static class BaseDiscardCardRule
    {

        public static int GetCurrentCardsCount(RivalsGameState gameState, int playerID)
        {
            return gameState.PlayerState[playerID].HandCards.Count;
        }

        public static bool MustPlayerDiscardCards(RivalsGameState gameState, int playerID)
        {
            RivalsPrincipalityState principality = gameState.GetPrincipalityStateForPlayer(playerID);
            int allowedHandCards = RivalsPrincipalityManager.cards.GetAmountOfAllowedHandCards(principality);
            int currentHandCards = GetCurrentCardsCount(gameState, playerID);

            // Strictly greater: with 7 allowed, 8 cards force a discard and 7 do not.
            bool mustDiscard = currentHandCards > allowedHandCards;

            return mustDiscard;
        }

        public static bool IsValidDiscardACard(RivalsGameActionState action, bool validationBeforeApply, RivalsGameState gameState, int playerID)
        {
            //Endphase?
            if (gameState.MatchState.GetActivePlayerId(gameState) != playerID) { return false; }

            //must player discard card
            if (!MustPlayerDiscardCards(gameState, playerID)) { return false; }

            if (validationBeforeApply)
            {
                //validate handIndex
                int handIndex = action.DrawStackInteraction.HandCardIndex.GetValueOrDefault(-1);
                // A missing index became -1 and fails this range check.
                if (handIndex < 0 || handIndex >= gameState.PlayerState[playerID].HandCards.Count)
                {
                    return false;
                }

                //validate stackIndex
                var hand = gameState.PlayerState[playerID].HandCards;
                var handCard = hand[handIndex];

                // The card may only go to a draw stack of its own theme set.
                if (!BaseDrawCardRule.AbleToDropCardToDrawStack(handCard, gameState, action.DrawStackInteraction.StackIndex))
                {
                    return false;
                }
            }

            return true;
        }

        public static void ApplyDiscardACard(RivalsGameState gameState, RivalsGameActionState action, int playerID)
        {
            int stackIndex = action.DrawStackInteraction.StackIndex;
            // Defaults to index 0 when unset; correct input relies on validation having run.
            int handIndex = action.DrawStackInteraction.HandCardIndex.GetValueOrDefault(0);

            var hand = gameState.PlayerState[playerID].HandCards;
            var stack = gameState.DrawStacks[stackIndex].Cards;

            var handCard = hand[handIndex];

            hand.Remove(handCard);
            // Added at the end, while draws take index 0, so the discarded card sits at the far
            // end from the next draw.
            stack.Add(handCard);

            action.AiData = AIData.CreateEmpty();
            action.AiData.AffectedCardsForAI.Add(handCard.CardData);
            action.AiData.AffectedStackForAI.Add(stackIndex);
        }
    }
}
