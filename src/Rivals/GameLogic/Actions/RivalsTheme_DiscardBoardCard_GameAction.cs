/*
 * Discards a card from the player's board during the action phase. GenerateAll clears the chosen
 * card and then lets ThemeDiscardBoardCardRule fill in the template. The same rule validates the
 * discard and applies it to the full game state. After the action is applied, the context is left.
 */
using Common.GameLogic.Actions;
using Common.GameLogic.Model;
using Rivals.GameLogic.Model;
using Rivals.GameLogic.Rules;
using System.Collections.Generic;

namespace Rivals.GameLogic.Actions
{
    public static class RivalsTheme_DiscardBoardCard_GameAction
    {
        public static CommonContextId[] ValidContexts()
        {
            return new[]
            {
                CommonContextId.AsRivalsId(RivalsGameActionContextId.Base_ActionPhase)
            };
        }

        public static void GenerateAll(CommonGameState gameState, int playerID, ref List<CommonGameActionState> actions)
        {
            var action = CommonGameActionState.CreateRivalsAction(Model.RivalsGameActionId.Theme_DiscardBoardCard);
            action.PlayerId = playerID;
            // The card is cleared before the setup call, so any value the setup writes to
            // ChosenBoardCard is the one that remains.
            action.RivalsGameActionState.ChosenBoardCard = null;

            ThemeDiscardBoardCardRule.SetupDiscardBoardCardAction(gameState.RivalsGameState, action.RivalsGameActionState, playerID);

            actions.Add(action);
        }

        public static bool IsValid(CommonGameState gameState, CommonGameActionState actionState, bool validationBeforeApply, CommonHintCollection hints = null)
        {
            // Validation works on the Rivals game state only, while Apply below receives the whole
            // common game state.
            return ThemeDiscardBoardCardRule.IsValidDiscardBoardCard(actionState, gameState.RivalsGameState, validationBeforeApply);
        }

        public static void Apply(CommonGameState gameState, CommonGameActionState actionState)
        {
            // PlayerId.Value throws if the action has no player id.
            ThemeDiscardBoardCardRule.ApplyDiscardBoardCard(gameState, actionState.RivalsGameActionState, actionState.PlayerId.Value);
        }

        public static ActionClassDelegate.ActionPlayType PlayType()
        {
            return ActionClassDelegate.ActionPlayType.Player;
        }

        public static ActionClassDelegate.ContextExitCommands ContextCommandOnExit()
        {
            return ActionClassDelegate.ContextExitCommands.LeaveContextAfterAction;
        }
    }
}
