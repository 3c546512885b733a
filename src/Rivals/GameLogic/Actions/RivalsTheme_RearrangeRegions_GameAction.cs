/*
 * Describes the theme action that rearranges regions, for the Rivals action registry. It names the
 * one context the action may run in, and it offers one candidate per call with an empty
 * ThemeRearrangeRegions payload. Validation and applying the move are both handed to
 * ThemeRearrangeRegionsRule.
 */
using System.Collections.Generic;
using Common.GameLogic.Actions;
using Common.GameLogic.Model;
using Rivals.GameLogic.Model;
using Rivals.GameLogic.Rules;

namespace Rivals.GameLogic.Actions
{
    public static class RivalsTheme_RearrangeRegions_GameAction 
    {

        public static CommonContextId[] ValidContexts()
        {
            return new[] {
                CommonContextId.AsRivalsId(RivalsGameActionContextId.Theme_RearrangeRegions)
            };
        }

        public static void GenerateAll(CommonGameState gameState, int playerID, ref List<CommonGameActionState> actions)
        {
            // The payload starts empty, so the actual rearrangement must be filled into
            // ThemeRearrangeRegions before IsValid is run with validationBeforeApply.
            var action = CommonGameActionState.CreateRivalsAction(RivalsGameActionId.Theme_RearrangeRegions);

            action.PlayerId = playerID;
            action.RivalsGameActionState.ThemeRearrangeRegions = ThemeRearrangeRegions.CreateEmpty();

            actions.Add(action);
        }

        public static bool IsValid(CommonGameState gameState, CommonGameActionState actionState, bool validationBeforeApply, CommonHintCollection hints = null)
        {
            // The hints argument is accepted for the shared action signature but is not passed on
            // to the rule.
            return ThemeRearrangeRegionsRule.IsValid(actionState, gameState.RivalsGameState, validationBeforeApply);
        }

        public static void Apply(CommonGameState gameState, CommonGameActionState actionState)
        {
            // PlayerId.Value requires the id to be set, as GenerateAll does; a nullable with no
            // value would throw here.
            ThemeRearrangeRegionsRule.Apply(gameState.RivalsGameState, actionState.RivalsGameActionState, actionState.PlayerId.Value);
        }

        public static ActionClassDelegate.ActionPlayType PlayType()
        {
            return ActionClassDelegate.ActionPlayType.Player;
        }

        public static ActionClassDelegate.ContextExitCommands ContextCommandOnExit()
        {
            // => Used to exit a context after running this action
            return ActionClassDelegate.ContextExitCommands.None;
        }
    }
}
