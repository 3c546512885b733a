/*
 * Starts building a card from an open build stack during the action phase. ThemeOpenBuildStackRule
 * sets up the template from the whole game state and decides whether the action is valid. Once the
 * action is accepted, Apply hands it to BaseBuildRule's build-start step. After the action is
 * applied, the context is left.
 */
using Common.GameLogic.Actions;
using Common.GameLogic.Model;
using Rivals.GameLogic.Model;
using Rivals.GameLogic.Rules;
using System.Collections.Generic;

namespace Rivals.GameLogic.Actions
{
    public static class RivalsTheme_BuildOpenBuildStackCard_GameAction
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
            var action = CommonGameActionState.CreateRivalsAction(Model.RivalsGameActionId.Theme_BuildOpenBuildStackCard);
            action.PlayerId = playerID;

            // The setup receives the whole common game state and the action, not just the Rivals
            // part.
            ThemeOpenBuildStackRule.Setup(gameState, action, playerID);

            actions.Add(action);
        }

        public static bool IsValid(CommonGameState gameState, CommonGameActionState actionState, bool validationBeforeApply, CommonHintCollection hints = null)
        {
            // The player id is read with .Value here, so a missing id throws during validation.
            return ThemeOpenBuildStackRule.IsValid(gameState, actionState.RivalsGameActionState, actionState.PlayerId.Value, validationBeforeApply);
        }

        public static void Apply(CommonGameState gameState, CommonGameActionState actionState)
        {
            // Applying the action goes through BaseBuildRule.ApplyBuildStarted with the whole
            // action, not through a method of the theme rule.
            BaseBuildRule.ApplyBuildStarted(gameState.RivalsGameState, actionState);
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
