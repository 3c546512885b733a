/*
 * Defines the arsonist discard-building action, which is valid only in its own end-of-turn
 * context. GenerateAll has EOT_ActionCardArsonistRule fill one action and then stamps the player
 * id on it. Validation and application both go through the same rule, and the context is left
 * after the action is applied.
 */
using System.Collections.Generic;
using Common.GameLogic;
using Common.GameLogic.Actions;
using Common.GameLogic.Model;
using Rivals.GameLogic.Model;
using Rivals.GameLogic.Rules;


namespace Rivals.GameLogic.Actions 
{
	public static class RivalsEOT_ActionCardArsonistDiscardBuilding_GameAction
	{
        /************ Context *************/
        public static CommonContextId[] ValidContexts()
        {
            return new CommonContextId[] { CommonContextId.AsRivalsId(RivalsGameActionContextId.EOT_ActionCardArsonistDiscardBuilding) };
        }

        /************ Generation *************/
        public static void GenerateAll(CommonGameState gameState, int playerID, ref List<CommonGameActionState> actions)
        {
            CommonGameActionState actionState = CommonGameActionState.CreateRivalsAction(RivalsGameActionId.EOT_ActionCardArsonistDiscardBuilding);

            // Setup runs before PlayerId is assigned, so the rule gets the player through its
            // parameter; Apply later reads PlayerId.Value, which the next assignment provides.
            EOT_ActionCardArsonistRule.SetupArsonistDiscardBuildingAction(gameState, actionState, playerID);

            actionState.PlayerId = playerID;

            actions.Add(actionState);
        }

		/*************** following are used for runtime logic ***************/
        public static bool IsValid(CommonGameState gameState, CommonGameActionState action, bool validationBeforeApply, CommonHintCollection hints = null)
        {
            return (EOT_ActionCardArsonistRule.IsValidArsonistDiscardBuilding(action, gameState, validationBeforeApply));
        }

        public static void Apply(CommonGameState gameState, CommonGameActionState action)
        {
            EOT_ActionCardArsonistRule.ApplyArsonistDiscardBuilding(gameState, action.RivalsGameActionState, action.PlayerId.Value);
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
