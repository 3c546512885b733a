/*
 * Offers, checks and applies the step in which a player pays the resource cost of searching a draw
 * stack while swapping a hand card. GenerateAll builds one template action with the cost already
 * filled in and no stack chosen. IsValid and Apply pass the action to BaseSwapCardRule's
 * pay-resources methods. After the action is applied, the engine is told to leave the pay-step
 * context.
 */
using Common.GameLogic.Actions;
using Common.GameLogic.Model;
using Rivals.GameLogic.Model;
using Rivals.GameLogic.Rules;
using System.Collections.Generic;

namespace Rivals.GameLogic.Actions
{
    public static class RivalsBase_SwapHandCardPayResourcesForStackSearch_GameAction
    {
        public static CommonContextId[] ValidContexts()
        {
            return new[]
            {
                CommonContextId.AsRivalsId(RivalsGameActionContextId.Base_SwapHandCardPayStackSearch),

            };
        }

        public static void GenerateAll(CommonGameState gameState, int playerID, ref List<CommonGameActionState> actions)
        {
            var action = CommonGameActionState.CreateRivalsAction(RivalsGameActionId.Base_SwapHandCardPayResourcesForStackSearch);
            action.PlayerId = playerID;

            var playerState = gameState.RivalsGameState.GetPrincipalityStateForPlayer(playerID);
            // The cost comes from the player's principality state, so it is worked out again each
            // time the action is generated and is not a fixed value.
            action.RivalsGameActionState.RequiredAttributeAmount = RivalsPrincipalityManager.regions.GetHandCardSwapSearchStackCosts(playerState);
            action.RivalsGameActionState.BuildCost = BaseCardBuildResourceCosts.CreateEmpty();
            action.RivalsGameActionState.DrawStackInteraction = BaseDrawStackInteractionActionState.CreateEmpty();
            // StackIndex starts at -1 rather than 0, so the template does not point at the first
            // stack before one is picked.
            action.RivalsGameActionState.DrawStackInteraction.StackIndex = -1;

            actions.Add(action);
        }

        public static bool IsValid(CommonGameState gameState, CommonGameActionState actionState, bool validationBeforeApply, CommonHintCollection hints = null)
        {
            // The validationBeforeApply flag is passed to the rule unchanged.
            return BaseSwapCardRule.IsValidPayResources(actionState, gameState.RivalsGameState, validationBeforeApply);
        }

        public static void Apply(CommonGameState gameState, CommonGameActionState actionState)
        {
            // PlayerId is nullable and is read with .Value, so an action with no player id throws
            // here.
            BaseSwapCardRule.ApplyPayResources(gameState.RivalsGameState, actionState.RivalsGameActionState, actionState.PlayerId.Value);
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
