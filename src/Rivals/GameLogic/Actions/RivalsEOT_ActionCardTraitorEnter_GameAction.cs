/*
 * Starts the Traitor action card from the action phase. It mirrors the Arsonist enter action: it
 * adds one bare action per call, leaves the entry check to the Traitor rule, and has an Apply that
 * marks the card as played and then discards it. The theft itself is a separate action that is
 * valid only in the Traitor context.
 */
namespace Rivals.GameLogic.Actions
{
    using Common.GameLogic.Actions;
    using Common.GameLogic.Model;
    using Rivals.GameLogic.Model;
    using System.Collections.Generic;
    using Rivals.GameLogic.Rules;

    public static class RivalsEOT_ActionCardTraitorEnter_GameAction
    {
        public static CommonContextId[] ValidContexts()
        {
            return new[] { CommonContextId.AsRivalsId(RivalsGameActionContextId.Base_ActionPhase) };
        }
        
        public static void GenerateAll(CommonGameState gameState, int playerID, ref List<CommonGameActionState> actions)
        {
            var action = CommonGameActionState.CreateRivalsAction(RivalsGameActionId.EOT_ActionCardTraitorEnter);
            action.PlayerId = playerID;

            actions.Add(action);
        }

        public static bool IsValid(CommonGameState gameState,
            CommonGameActionState action,
            bool validationBeforeApply,
            CommonHintCollection hints = null)
        {
            // The Traitor rule alone decides whether the card may be entered. This class adds no
            // checks of its own.
            return EOT_ActionCardTraitorRule.IsValidEnter(action, gameState, validationBeforeApply);
        }

        public static void Apply(
            CommonGameState commonGameState,
            CommonGameActionState action)
        {
            // The card is marked first and discarded second. The discard uses the HandCardIndex
            // already on the action state, since GenerateAll sets no index.
            BaseSharedRules.MarkPlayActionCard(commonGameState.RivalsGameState, action.RivalsGameActionState, action.PlayerId.Value);
            BaseBuildHandCardRule.ApplyDiscardHandCardAtIndex(commonGameState.RivalsGameState, action.RivalsGameActionState, action.PlayerId.Value);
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
