/*
 * Shared draw-stack helpers and the normal draw action. A player may draw only while active and
 * below the hand limit, always taking index 0 of a non-empty stack. Other rules reuse the stack,
 * theme-set and selected-index checks, and RemoveSelectedCardIndicesFromStack to take several
 * chosen cards out of one stack.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Rivals.GameLogic.Model;

namespace Rivals.GameLogic.Rules
{
    /// <summary>
    /// best case handling for invalid poco actions is do nothing
    /// </summary>
    public static class BaseDrawCardRule
    {
        /// <summary>
        /// A stack can be drawn from only if its index exists and it holds at least one card.
        /// </summary>
        public static bool AbleToDrawCardsFromHandCardStack(RivalsGameState gameState, int stackIndex)
        {
            if (stackIndex < 0 || stackIndex >= gameState.DrawStacks.Count)
            {
                return false;
            }

            if (gameState.DrawStacks[stackIndex].Cards.Count <= 0)
            {
                return false;
            }

            return true;
        }

        public static bool AbleToDropCardToDrawStack(RivalsGameCardState card, RivalsGameState gameState, int stackIndex)
        {
            if (stackIndex < 0 || stackIndex >= gameState.DrawStacks.Count)
            {
                return false;
            }

            if (card == null)
            {
                return false;
            }

            // Theme sets must match exactly, so a card can only return to a stack of its own set.
            if (gameState.DrawStacks[stackIndex].ThemeSet != card.CardData.ThemeCardDefinition.ThemeSet)
            {
                return false;
            }

            return true;
        }

        public static bool IsPlayerAllowedToHoldMoreCards(RivalsGameState gameState, int playerID)
        {
            var principalityState = gameState.GetPrincipalityStateForPlayer(playerID);
            // The draw limit is strictly below this amount: with 7 allowed, a hand of 6 may draw
            // and a hand of 7 may not.
            int allowedHandCards = RivalsPrincipalityManager.cards.GetAmountOfAllowedHandCards(principalityState);

            //draw card if only allowed when hand cards is lowe than allowed hand cards
            bool isAllowedToDraw = gameState.PlayerState[playerID].HandCards.Count < allowedHandCards;

            return isAllowedToDraw;
        }

        public static int GetCurrentCardsCount(RivalsGameState gameState, int playerID)
        {
            return gameState.PlayerState[playerID].HandCards.Count;
        }

        public static bool IsValidDrawACard(RivalsGameActionState action, bool validationBeforeApply, RivalsGameState gameState, int playerID)
        {
            //Endphase?
            if (gameState.MatchState.GetActivePlayerId(gameState) != playerID) { return false; }

            //draw card if only allowed when hand cards is lowe than allowed hand cards
            if (!IsPlayerAllowedToHoldMoreCards(gameState, playerID)) { return false; }

            // A null DrawStackInteraction is rejected only here, when validating before apply.
            if (validationBeforeApply)
            {
                //validate stackIndex
                if (action.DrawStackInteraction == null || !AbleToDrawCardsFromHandCardStack(gameState, action.DrawStackInteraction.StackIndex))
                {
                    return false;
                }
            }

            return true;
        }

        public static void ApplyDrawACard(RivalsGameState gameState, RivalsGameActionState action, int playerID)
        {
            // Index 0 is the drawn end of the stack, and HandCardIndex is set to the hand count
            // before adding, which is where the new card lands: with 3 cards in hand it becomes
            // index 3.
            int stackIndex = action.DrawStackInteraction.StackIndex;
            var card = gameState.DrawStacks[stackIndex].Cards[0];

            //draw card
            action.HandCardIndex = gameState.PlayerState[playerID].HandCards.Count;
            gameState.DrawStacks[stackIndex].Cards.Remove(card);
            gameState.PlayerState[playerID].HandCards.Add(card);

            action.AiData = AIData.CreateEmpty();
            action.AiData.AffectedCardsForAI.Add(card.CardData);
            action.AiData.AffectedStackForAI.Add(stackIndex);
        }

        /// <summary>
        /// Valid only with a stack in range and a non-empty selection whose every index lies inside
        /// that stack.
        /// </summary>
        public static bool CanSelectedCardsBeDrawnFromStack(RivalsGameState gameState, RivalsGameActionState action)
        {
            if (action.DrawSelectedCards == null) { return false; }

            //validate stack index
            if (action.DrawSelectedCards.DrawStackIndex < 0 || action.DrawSelectedCards.DrawStackIndex >= gameState.DrawStacks.Count)
            {
                return false;
            }

            //validate selected indices
            if (action.DrawSelectedCards.SelectedCardIndices == null || action.DrawSelectedCards.SelectedCardIndices.Count <= 0)
            {
                return false;
            }

            var drawStack = gameState.DrawStacks[action.DrawSelectedCards.DrawStackIndex];
            foreach (int selectedCardIndex in action.DrawSelectedCards.SelectedCardIndices)
            {
                if (selectedCardIndex < 0 || selectedCardIndex >= drawStack.Cards.Count)
                {
                    return false;
                }
            }

            return true;
        }

        public static void RemoveSelectedCardIndicesFromStack(RivalsGameActionState action, List<RivalsGameCardState> stackCards)
        {
            // Removing from the highest index down keeps the lower indices valid: for 1 and 3,
            // removing 3 first leaves index 1 unchanged.
            foreach (int selectedCardIndex in action.DrawSelectedCards.SelectedCardIndices.OrderByDescending(i => i))
            {
                stackCards.RemoveAt(selectedCardIndex);
            }
        }
    }

}
