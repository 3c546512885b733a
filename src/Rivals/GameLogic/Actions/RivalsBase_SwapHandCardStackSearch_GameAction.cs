/*
 * Offers the step in which a player who is swapping a hand card picks a card out of a draw stack.
 * GenerateAll builds one template that asks for exactly one card from the stack already recorded
 * in the intermediate state. BaseSwapCardRule's stack-search methods check the choice and carry it
 * out, and the context is left afterwards.
 */
using Common.GameLogic.Actions;
using Common.GameLogic.Model;
using Rivals.GameLogic.Model;
using Rivals.GameLogic.Rules;
using System.Collections.Generic;

namespace Rivals.GameLogic.Actions
{
    public static class RivalsBase_SwapHandCardStackSearch_GameAction
    {
        public static CommonContextId[] ValidContexts()
        {
            return new[]
            {
                CommonContextId.AsRivalsId(RivalsGameActionContextId.Base_SwapHandCardStackSearch),

            };
        }

        public static void GenerateAll(CommonGameState gameState, int playerID, ref List<CommonGameActionState> actions)
        {
            var action = CommonGameActionState.CreateRivalsAction(RivalsGameActionId.Base_SwapHandCardStackSearch);
            action.PlayerId = playerID;

            action.RivalsGameActionState.DrawSelectedCards = BaseDrawSelectedCardsGameActionState.CreateEmpty();
            // A swap takes a single card, so the target is fixed at one and does not depend on the
            // game state.
            action.RivalsGameActionState.DrawSelectedCards.TargetAmount = 1;
            // The stack index is nullable in IntermediateState. When no index was stored, this
            // falls back to index 0. For example, a stored value of 2 gives 2, and an empty value
            // gives 0.
            action.RivalsGameActionState.DrawSelectedCards.DrawStackIndex = gameState.RivalsGameState.IntermediateState.StackIndex.GetValueOrDefault(0);

            actions.Add(action);
        }

        public static bool IsValid(CommonGameState gameState, CommonGameActionState actionState, bool validationBeforeApply, CommonHintCollection hints = null)
        {
            return BaseSwapCardRule.IsValidStackSearch(actionState, gameState.RivalsGameState, validationBeforeApply);
        }

        public static void Apply(CommonGameState gameState, CommonGameActionState actionState)
        {
            // PlayerId.Value throws if the action carries no player id.
            BaseSwapCardRule.ApplyStackSearch(gameState.RivalsGameState, actionState.RivalsGameActionState, actionState.PlayerId.Value);
        }

        public static ActionClassDelegate.ContextExitCommands ContextCommandOnExit()
        {
            return ActionClassDelegate.ContextExitCommands.LeaveContextAfterAction;
        }

        public static ActionClassDelegate.ActionPlayType PlayType()
        {
            return ActionClassDelegate.ActionPlayType.Player;
        }
    }
}
