/*
 * Lets the player choose a stack for drawing start cards in the base draw-start-card context. The
 * FC draw-start-card action is offered in the same context. GenerateAll offers a template with no
 * stack picked. BaseDrawStartCardRule's THEME choose-stack methods check the choice and apply it.
 * No context exit is requested afterwards.
 */
using Common.GameLogic.Actions;
using Common.GameLogic.Model;
using Rivals.GameLogic.Model;
using Rivals.GameLogic.Rules;
using System.Collections.Generic;

namespace Rivals.GameLogic.Actions
{
    public static class RivalsTheme_DrawStartCard_GameAction
    {
        public static CommonContextId[] ValidContexts()
        {
            return new[]
            {
                CommonContextId.AsRivalsId(RivalsGameActionContextId.Base_DrawStartCard)
            };
        }

        public static void GenerateAll(CommonGameState gameState, int playerID, ref List<CommonGameActionState> actions)
        {
            var action = CommonGameActionState.CreateRivalsAction(Model.RivalsGameActionId.Theme_DrawStartCard);
            action.PlayerId = playerID;
            action.RivalsGameActionState.DrawStackInteraction = BaseDrawStackInteractionActionState.CreateEmpty();
            // StackIndex starts at -1 rather than 0, so the template does not name the first stack
            // before a choice is made.
            action.RivalsGameActionState.DrawStackInteraction.StackIndex = -1;

            actions.Add(action);
        }

        public static bool IsValid(CommonGameState gameState, CommonGameActionState actionState, bool validationBeforeApply, CommonHintCollection hints = null)
        {
            // The player id is read with .Value before the rule runs, so a missing id throws.
            return BaseDrawStartCardRule.THEME_IsValidChooseStack(actionState, actionState.PlayerId.Value, gameState.RivalsGameState, validationBeforeApply);
        }

        public static void Apply(CommonGameState gameState, CommonGameActionState actionState)
        {
            BaseDrawStartCardRule.THEME_ApplyChooseStack(gameState.RivalsGameState, actionState.RivalsGameActionState, actionState.PlayerId.Value);
        }
        public static ActionClassDelegate.ActionPlayType PlayType()
        {
            return ActionClassDelegate.ActionPlayType.Player;
        }
        public static ActionClassDelegate.ContextExitCommands ContextCommandOnExit()
        {
            // None leaves the draw-start-card context in place after a stack is chosen.
            return ActionClassDelegate.ContextExitCommands.None;
        }
    }
}
