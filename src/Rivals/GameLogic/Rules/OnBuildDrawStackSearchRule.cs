/*
 * Lets the active player search a draw stack after building a card with the draw-stack search
 * skill, in two actions. In the enter step, IsValidEnter checks the skill's add value and the
 * chosen stack, and ApplyEnter stores the stack index in the intermediate state. In the select
 * step, SetupSelectCard reads that index back and uses the add value as the number of cards to
 * pick, and ApplySelectCard then hands the selection to BaseSwapCardRule.ApplyStackSearch.
 * ApplyEnter must run before SetupSelectCard, which reads StackIndex.Value and would throw if it
 * were still empty.
 */
using Common.GameLogic.Model;
using Rivals.GameLogic.Model;

namespace Rivals.GameLogic.Rules {
    public static class OnBuildDrawStackSearchRule {

        public static RivalsCardSkillID targetSkillID = RivalsCardSkillID.OnBuild_DrawStackSearch;

        // ---------------------------------- Enter Search ----------------------------------

        public static bool IsValidEnter(RivalsGameActionState action, bool validationBeforeApply, CommonGameState commonGameState, int playerID) {
            if (commonGameState.RivalsGameState.MatchState.GetActivePlayerId(commonGameState.RivalsGameState) != playerID) return false;
            // A missing skill gives -1 and a zero add value also fails, so entering requires at
            // least one card to search for.
            if (OnBuildCommonRule.GetSkillAddValueFromLastBuildCardData(commonGameState, targetSkillID) <= 0) {
                return false;
            }

            // The stack check runs only right before applying, using the index the player chose.
            if (validationBeforeApply && !(BaseDrawCardRule.AbleToDrawCardsFromHandCardStack(commonGameState.RivalsGameState, action.DrawStackInteraction.StackIndex))) return false;

            return true;
        }

        public static void ApplyEnter(RivalsGameState gameState, RivalsGameActionState action, int playerID) {
            gameState.IntermediateState.StackIndex = action.DrawStackInteraction.StackIndex;
        }

        // ---------------------------------- Select Card ----------------------------------

        public static void SetupSelectCard(CommonGameState commonGameState, CommonGameActionState action, int playerID) {
            action.RivalsGameActionState.DrawSelectedCards = BaseDrawSelectedCardsGameActionState.CreateEmpty();

            // TargetAmount is the skill's add value, for example 2 for two cards. If the last
            // built card lacks the skill, this is -1 and IsValidSelectCard rejects the action.
            action.RivalsGameActionState.DrawSelectedCards.TargetAmount = OnBuildCommonRule.GetSkillAddValueFromLastBuildCardData(commonGameState, targetSkillID);
            action.RivalsGameActionState.DrawSelectedCards.DrawStackIndex = commonGameState.RivalsGameState.IntermediateState.StackIndex.Value;
        }

        public static bool IsValidSelectCard(RivalsGameActionState action, bool validationBeforeApply, CommonGameState commonGameState, int playerID) {
            if (commonGameState.RivalsGameState.MatchState.GetActivePlayerId(commonGameState.RivalsGameState) != playerID) return false;
            // A value of zero or -1 (skill missing) means there is nothing to select.
            if (action.DrawSelectedCards.TargetAmount <= 0) return false;

            if (validationBeforeApply) {
                // Both checks run only right before applying: the chosen cards must be drawable
                // from the stack, and the selection itself must be valid for a stack search.
                if (!BaseDrawCardRule.CanSelectedCardsBeDrawnFromStack(commonGameState.RivalsGameState, action)) return false;
                if (!BaseStackSearchRule.IsCardSelectionValid(commonGameState.RivalsGameState, action)) return false;
            }

            return true;
        }

        public static void ApplySelectCard(RivalsGameState gameState, RivalsGameActionState action, int playerID) {
            BaseSwapCardRule.ApplyStackSearch(gameState, action, playerID);
        }
    }
}
