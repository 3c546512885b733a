/*
 * Lets a player send a cheat command with a list of parameters while in the dice-roll context.
 * GenerateAll offers one template holding an empty parameter list. BaseCheatingRule's general
 * IsValid and Apply methods check the filled-in parameters and act on them. After the action is
 * applied, the context is left.
 */
using Common.GameLogic.Actions;
using Common.GameLogic.Model;
using Rivals.GameLogic.Model;
using Rivals.GameLogic.Model.Cheating;
using Rivals.GameLogic.Rules;
using System.Collections.Generic;

namespace Rivals.GameLogic.Actions
{
    public static class RivalsCheat_CommandLine_GameAction
    {
        public static CommonContextId[] ValidContexts()
        {
            // This cheat is offered in Base_RollDice, while the other cheat actions are offered in
            // Base_ActionPhase.
            return new[]
            {
                CommonContextId.AsRivalsId(RivalsGameActionContextId.Base_RollDice)
            };
        }

        public static void GenerateAll(CommonGameState gameState, int playerId, ref List<CommonGameActionState> actions)
        {
            var action = CommonGameActionState.CreateRivalsAction(Model.RivalsGameActionId.Cheat_CommandLine);
            action.PlayerId = playerId;
            // The cheating state is created before its parameter list is set, because the list is
            // stored on that state.
            action.RivalsGameActionState.AsCheatingState = RivalsCheatingGameActionState.CreateEmpty();
            // The list is created empty rather than left null, so parameters can be added to it
            // directly.
            action.RivalsGameActionState.AsCheatingState.ParameterList = new List<CheatingParameter>();
            actions.Add(action);
        }

        public static bool IsValid(CommonGameState gameState, CommonGameActionState actionState, bool validationBeforeApply, CommonHintCollection hints = null)
        {
            // The rule receives the acting player's id, read with .Value, which throws if the id
            // is missing.
            return BaseCheatingRule.IsValid(actionState.RivalsGameActionState, validationBeforeApply, gameState.RivalsGameState, actionState.PlayerId.Value);
        }

        public static void Apply(CommonGameState gameState, CommonGameActionState actionState)
        {
            BaseCheatingRule.Apply(gameState.RivalsGameState, actionState.RivalsGameActionState, actionState.PlayerId.Value);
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
