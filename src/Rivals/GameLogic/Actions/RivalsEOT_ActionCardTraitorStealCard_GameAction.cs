/*
 * Carries out the Traitor card's steal inside the Traitor context. GenerateAll lets the Traitor
 * rule set up the play action for the player. The same rule then checks the action and applies it
 * against the whole common game state. The enter action has already marked and discarded the card,
 * so nothing here discards a card.
 */
namespace Rivals.GameLogic.Actions
{
    using Common.GameLogic.Actions;
    using Common.GameLogic.Model;
    using Rivals.GameLogic.Model;
    using System.Collections.Generic;
    using Rivals.GameLogic.Rules;

    public static class RivalsEOT_ActionCardTraitorStealCard_GameAction
    {
        public static CommonContextId[] ValidContexts()
        {
            return new[] { CommonContextId.AsRivalsId(RivalsGameActionContextId.EOT_ActionCardTraitor) };
        }
        
        public static void GenerateAll(CommonGameState gameState, int playerID, ref List<CommonGameActionState> actions)
        {
            var action = CommonGameActionState.CreateRivalsAction(RivalsGameActionId.EOT_ActionCardTraitorStealCard);
            // Setup receives the outer action and the player id before PlayerId is assigned on the
            // next line, so it cannot take the player from the action as this method sets it.
            EOT_ActionCardTraitorRule.SetupTraitorPlayAction(gameState, action, playerID);
            action.PlayerId = playerID;

            actions.Add(action);
        }

        public static bool IsValid(CommonGameState gameState,
            CommonGameActionState action,
            bool validationBeforeApply,
            CommonHintCollection hints = null)
        {
            return EOT_ActionCardTraitorRule.IsValidTraitorPlay(action, gameState, validationBeforeApply);
        }

        public static void Apply(CommonGameState gameState, CommonGameActionState action)
        {
            EOT_ActionCardTraitorRule.ApplyTraitorPlay(gameState, action.RivalsGameActionState, action.PlayerId.Value);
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
