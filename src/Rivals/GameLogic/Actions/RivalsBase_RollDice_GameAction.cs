/*
 * Rolls dice for the Base_RollDice context. GenerateAll performs the roll up front through
 * BaseRollDiceRule.GenerateDice and stores the values on a fresh RolledDice state inside the
 * single action it adds. IsValid defers to BaseRollDiceRule.IsValid for the acting player. Apply
 * passes the action's Rivals state, which carries those values, to BaseRollDiceRule.Apply, and the
 * context is left afterwards.
 */
using System.Collections.Generic;
using Common.GameLogic.Actions;
using Common.GameLogic.Model;
using Rivals.GameLogic.Model;
using Rivals.GameLogic.Rules;

namespace Rivals.GameLogic.Actions
{
    // disabling warnings for unused parameters in actions
#pragma warning disable 0168 // variable is declared but never used
#pragma warning disable 0219 // variable is assigned but its value is never used
    
    public static class RivalsBase_RollDice_GameAction
    {
        public static CommonContextId[] ValidContexts()
        {
            return new CommonContextId[] { CommonContextId.AsRivalsId(RivalsGameActionContextId.Base_RollDice) };
        }

        public static void GenerateAll(CommonGameState gameState, int playerId, ref List<CommonGameActionState> actions)
        {
            var action = CommonGameActionState.CreateRivalsAction(RivalsGameActionId.Base_RollDice);
            action.PlayerId = playerId;
            // The dice are rolled here and not in Apply, so the values are fixed in the action
            // before it is validated and applied.
            action.RivalsGameActionState.RolledDice = Base_RollDice_GameActionState.CreateEmpty();
            action.RivalsGameActionState.RolledDice.DiceValues = BaseRollDiceRule.GenerateDice(gameState);
            actions.Add(action);
        }

        public static bool IsValid(CommonGameState gameState, CommonGameActionState actionState, bool validationBeforeApply, CommonHintCollection hints = null)
        {
            // PlayerId is read through .Value, so validation relies on the player id that
            // GenerateAll set on the action.
            return BaseRollDiceRule.IsValid(actionState.PlayerId.Value, gameState.RivalsGameState);
        }

        public static void Apply(CommonGameState gameState, CommonGameActionState actionState)
        {
            BaseRollDiceRule.Apply(gameState.RivalsGameState, actionState.RivalsGameActionState);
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
