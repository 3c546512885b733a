/*
 * Handles the start-phase draw in two forms. In the FC_ form the active start player picks a stack
 * and takes as many cards as the hand limit allows. In the THEME_ form the player first chooses a
 * BasicSet stack, which is stored in the intermediate state, and then picks specific cards from
 * it. Both forms refuse the stack chosen in the previous start turn. StartPhaseTurnNumber rises
 * after FC_Apply and after THEME_ApplyStackSearch, not after choosing the stack, and
 * IsDrawStartPhaseFinished ends the phase once it reaches the player count.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Rivals.GameLogic.Model;
using Common.GameLogic.Model;

namespace Rivals.GameLogic.Rules
{
	public static class BaseDrawStartCardRule
	{
		public static bool FC_IsValid(CommonGameActionState action,  int playerID, RivalsGameState gameState, bool validationBeforeApply)
        {
            //active player?
            int activePlayerID = gameState.MatchState.GetActiveStartPlayerId(gameState);
            // Turn order here comes from the start-phase active player, not the regular active
            // player.
            if (playerID != activePlayerID) { return false; }

            /// SPECIAL VALIDATIONS ///
            if (validationBeforeApply)
            {
                //test valid stack index
                if (!BaseDrawCardRule.AbleToDrawCardsFromHandCardStack(gameState, action.RivalsGameActionState.DrawStackInteraction.StackIndex))
                {
                    return false;
                }

                //test first card not from last opened stack
                if (gameState.IntermediateState.StartDrawCardsLastSelectedStack != null && 
                    action.RivalsGameActionState.DrawStackInteraction.StackIndex == gameState.IntermediateState.StartDrawCardsLastSelectedStack.Value)
                    {
                    // StartDrawCardsLastSelectedStack holds the stack of the previous start draw,
                    // so two consecutive start turns cannot use the same stack.
                    return false;
                    }
            }

            return true;
		}

        public static bool IsDrawStartPhaseFinished(RivalsGameState gameState)
        {
            // Same check as BaseDrawEventCardRule: with two players the phase ends after two
            // completed start turns.
            return gameState.MatchState.StartPhaseTurnNumber >= gameState.PlayerState.Count;
        }

        public static void FC_Apply(RivalsGameState gameState, RivalsGameActionState action, int playerID)
        {
            int stack = action.DrawStackInteraction.StackIndex;

            var principaliyState = gameState.GetPrincipalityStateForPlayer(playerID);
            // The number of cards requested equals the principality's hand-card limit.
            int handCardsAmount = RivalsPrincipalityManager.cards.GetAmountOfAllowedHandCards(principaliyState);
            var removedCardsFromStack = gameState.DrawCardsFromStack(stack, handCardsAmount);

            //add them to hand
            gameState.PlayerState[playerID].HandCards.AddRange(removedCardsFromStack);

            gameState.MatchState.StartPhaseTurnNumber = gameState.MatchState.StartPhaseTurnNumber + 1;
            // Recording the stack here feeds the check in FC_IsValid and THEME_IsValidChooseStack
            // for the next start turn.
            gameState.IntermediateState.StartDrawCardsLastSelectedStack = action.DrawStackInteraction.StackIndex;

            action.AiData = AIData.CreateEmpty();
            // One stack entry per card keeps the AI card and stack lists the same length.
            removedCardsFromStack.ForEach((c) => 
            {
                action.AiData.AffectedCardsForAI.Add(c.CardData);
                action.AiData.AffectedStackForAI.Add(stack);
            });
        }

        /////THEME THEN FACECARD

        public static bool THEME_IsValidChooseStack(CommonGameActionState action, int playerID, RivalsGameState gameState, bool validationBeforeApply)
        {
            //active player?
            int activePlayerID = gameState.MatchState.GetActiveStartPlayerId(gameState);
            if (playerID != activePlayerID) { return false; }

            /// SPECIAL VALIDATIONS ///
            if (validationBeforeApply)
            {
                //test valid stack index
                int stackIndex = action.RivalsGameActionState.DrawStackInteraction.StackIndex;
                if (!BaseDrawCardRule.AbleToDrawCardsFromHandCardStack(gameState, stackIndex))
                {
                    return false;
                }

                //test valid theme stack
                if (gameState.DrawStacks[stackIndex].ThemeSet != RivalsThemeSetTypes.BasicSet)
                {
                    // The theme start draw accepts only stacks of the BasicSet theme.
                    return false;
                }

                //test first card not from last opened stack
                if (gameState.IntermediateState.StartDrawCardsLastSelectedStack != null &&
                    stackIndex == gameState.IntermediateState.StartDrawCardsLastSelectedStack.Value)
                {
                    return false;
                }
            }

            return true;
        }

        public static void THEME_ApplyChooseStack(RivalsGameState gameState, RivalsGameActionState action, int playerID)
        {
            // StackIndex is kept for the search step; the turn number is not advanced until the
            // search is applied.
            int stack = action.DrawStackInteraction.StackIndex;

            //just save the choosen stack
            gameState.IntermediateState.StackIndex = stack;
            gameState.IntermediateState.StartDrawCardsLastSelectedStack = stack;
        }

        ///// execute stack chosen

        public static bool THEME_IsValidStackSearch(CommonGameActionState action, int playerID, RivalsGameState gameState, bool validationBeforeApply)
        {
            //active player?
            int activePlayerID = gameState.MatchState.GetActiveStartPlayerId(gameState);
            if (playerID != activePlayerID) { return false; }

            /// SPECIAL VALIDATIONS ///
            if (validationBeforeApply)
            {
                //test valid stackindex / indices
                if (!BaseDrawCardRule.CanSelectedCardsBeDrawnFromStack(gameState, action.RivalsGameActionState))
                {
                    // Both the stack and index bounds and the card choice must pass before apply;
                    // the selection rule itself lives in BaseStackSearchRule.
                    return false;
                }
                //test valid theme stack
                if (!BaseStackSearchRule.IsCardSelectionValid(gameState, action.RivalsGameActionState))
                {
                    return false;
                }
            }

            return true;
        }

        public static void THEME_ApplyStackSearch(RivalsGameState gameState, RivalsGameActionState action, int playerID)
        {
            // The indices are sorted from high to low next, so cards reach the hand in descending
            // stack order.
            int stack = action.DrawSelectedCards.DrawStackIndex;
            var drawStackCards = gameState.DrawStacks[stack].Cards;

            //secure that there is no jump and we searched from botton to top in stack
            action.DrawSelectedCards.SelectedCardIndices.Sort((a, b) =>  -1 * a.CompareTo(b));

            action.AiData = AIData.CreateEmpty();
            foreach (int drawStackCardIndex in action.DrawSelectedCards.SelectedCardIndices)
            {
                //draw cards
                var drawnCard = drawStackCards[drawStackCardIndex];
                // Cards are only read inside the loop and removed afterwards, so every index still
                // refers to the original stack.
                gameState.PlayerState[playerID].HandCards.Add(drawnCard);
                action.AiData.AffectedStackForAI.Add(stack);
                action.AiData.AffectedCardsForAI.Add(drawnCard.CardData);
            }

            //remove drawn cards from stack
            BaseDrawCardRule.RemoveSelectedCardIndicesFromStack(action, drawStackCards);

            gameState.IntermediateState.StackIndex = null;//reset intermediate state
            gameState.MatchState.StartPhaseTurnNumber = gameState.MatchState.StartPhaseTurnNumber + 1;//inkr match phase
        }
    }
}
