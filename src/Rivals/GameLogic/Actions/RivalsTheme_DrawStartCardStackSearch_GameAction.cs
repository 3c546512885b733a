/*
 * Lets the player search a draw stack for start cards in the theme stack-search context.
 * GenerateAll sizes the search from the player's allowed hand size and takes the stack from the
 * intermediate state. BaseDrawStartCardRule's THEME stack-search methods check the chosen cards
 * and apply them. No context exit is requested afterwards.
 */
using Common.GameLogic.Actions;
using Common.GameLogic.Model;
using Rivals.GameLogic.Model;
using Rivals.GameLogic.Rules;
using System.Collections.Generic;

namespace Rivals.GameLogic.Actions
{
    public static class RivalsTheme_DrawStartCardStackSearch_GameAction
    {
        public static CommonContextId[] ValidContexts()
        {
            return new[]
            {
                CommonContextId.AsRivalsId(RivalsGameActionContextId.Theme_DrawStartCardStackSearch)
            };
        }

        public static void GenerateAll(CommonGameState gameState, int playerID, ref List<CommonGameActionState> actions)
        {
            var action = CommonGameActionState.CreateRivalsAction(RivalsGameActionId.Theme_DrawStartCardStackSearch);
            action.PlayerId = playerID;

            action.RivalsGameActionState.DrawSelectedCards = BaseDrawSelectedCardsGameActionState.CreateEmpty();
            // The principality state is looked up per player, so each player's template can ask
            // for a different number of cards.
            var playerState = gameState.RivalsGameState.GetPrincipalityStateForPlayer(playerID);
            // The number of cards to pick equals the player's allowed hand size. For example, a
            // player allowed 3 hand cards gets a target of 3.
            var targetAmount = RivalsPrincipalityManager.cards.GetAmountOfAllowedHandCards(playerState);
            action.RivalsGameActionState.DrawSelectedCards.TargetAmount = targetAmount;
            // When no stack index was stored, this falls back to 0. A stored value of 1 gives 1.
            action.RivalsGameActionState.DrawSelectedCards.DrawStackIndex = gameState.RivalsGameState.IntermediateState.StackIndex.GetValueOrDefault(0);

            actions.Add(action);
        }

        public static bool IsValid(CommonGameState gameState, CommonGameActionState actionState, bool validationBeforeApply, CommonHintCollection hints = null)
        {
            return BaseDrawStartCardRule.THEME_IsValidStackSearch(actionState, actionState.PlayerId.Value, gameState.RivalsGameState, validationBeforeApply);
        }

        public static void Apply(CommonGameState gameState, CommonGameActionState actionState)
        {
            BaseDrawStartCardRule.THEME_ApplyStackSearch(gameState.RivalsGameState, actionState.RivalsGameActionState, actionState.PlayerId.Value);            
        }
        public static ActionClassDelegate.ActionPlayType PlayType()
        {
            return ActionClassDelegate.ActionPlayType.Player;
        }
        public static ActionClassDelegate.ContextExitCommands ContextCommandOnExit()
        {
            // None means the search context is not left after the action.
            return ActionClassDelegate.ContextExitCommands.None;
        }
    }
}
