/*
 * Draws a start card for the player in the base draw-start-card context. Its theme counterpart
 * lists the same context. GenerateAll offers a template with an empty stack interaction.
 * BaseDrawStartCardRule's FC methods check and apply it. No context exit is requested afterwards.
 */
using Common.GameLogic.Actions;
using Common.GameLogic.Model;
using Rivals.GameLogic.Model;
using Rivals.GameLogic.Rules;
using System.Collections.Generic;

namespace Rivals.GameLogic.Actions
{
    public static class RivalsFC_DrawStartCard_GameAction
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
            var generatedAction = CommonGameActionState.CreateRivalsAction(RivalsGameActionId.FC_DrawStartCard);
            generatedAction.PlayerId = playerID;
            // Unlike the theme draw-start-card action, StackIndex is not set to -1 here, so it
            // keeps the value from CreateEmpty.
            generatedAction.RivalsGameActionState.DrawStackInteraction = BaseDrawStackInteractionActionState.CreateEmpty();

            actions.Add(generatedAction);
        }

        public static bool IsValid(CommonGameState gameState, CommonGameActionState actionState, bool validationBeforeApply, CommonHintCollection hints = null)
        {
            // The player id is read with .Value before the rule runs, so a missing id throws
            // before any check.
            return BaseDrawStartCardRule.FC_IsValid(actionState, actionState.PlayerId.Value, gameState.RivalsGameState, validationBeforeApply);
        }

        public static void Apply(CommonGameState gameState, CommonGameActionState actionState)
        {
            BaseDrawStartCardRule.FC_Apply(gameState.RivalsGameState, actionState.RivalsGameActionState, actionState.PlayerId.Value);
        }
        public static ActionClassDelegate.ActionPlayType PlayType()
        {
            return ActionClassDelegate.ActionPlayType.Player;
        }
        public static ActionClassDelegate.ContextExitCommands ContextCommandOnExit()
        {
            // None leaves the context in place after the draw.
            return ActionClassDelegate.ContextExitCommands.None;
        }
    }
}
