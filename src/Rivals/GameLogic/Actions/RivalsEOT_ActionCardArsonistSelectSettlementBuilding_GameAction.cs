/*
 * Offers the Arsonist step in which a settlement building is chosen. GenerateAll has the Arsonist
 * rule set up the action for the player, and the same rule then checks and applies the choice.
 * Unlike the Merchant steps, setup and apply receive the whole common game state instead of only
 * its Rivals part. Setup also receives the outer action.
 */
namespace Rivals.GameLogic.Actions
{
    using Common.GameLogic.Actions;
    using Common.GameLogic.Model;
    using Rivals.GameLogic.Model;
    using System.Collections.Generic;
    using Rivals.GameLogic.Rules;

    public static class RivalsEOT_ActionCardArsonistSelectSettlementBuilding_GameAction
    {
        public static CommonContextId[] ValidContexts()
        {
            return new[] { CommonContextId.AsRivalsId(RivalsGameActionContextId.EOT_ActionCardArsonistSelectSettlementBuilding) };
        }
        
        public static void GenerateAll(CommonGameState gameState, int playerID, ref List<CommonGameActionState> actions)
        {
            var action = CommonGameActionState.CreateRivalsAction(RivalsGameActionId.EOT_ActionCardArsonistSelectSettlementBuilding);
            // Setup is given the outer action as well as the player id. It runs before PlayerId is
            // assigned on the next line, so it cannot rely on PlayerId having been set here.
            EOT_ActionCardArsonistRule.SetupArsonistSelectBuildingAction(gameState, action, playerID);
            action.PlayerId = playerID;

            actions.Add(action);
        }

        public static bool IsValid(CommonGameState gameState,
            CommonGameActionState action,
            bool validationBeforeApply,
            CommonHintCollection hints = null)
        {
            return EOT_ActionCardArsonistRule.IsValidArsonistSelectBuilding(action, gameState, validationBeforeApply);
        }

        public static void Apply(CommonGameState gameState, CommonGameActionState action)
        {
            EOT_ActionCardArsonistRule.ApplyArsonistSelectBuilding(
				gameState, 
                action.RivalsGameActionState, 
                action.PlayerId.Value);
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
