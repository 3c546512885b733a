/*
 * Serves three protection contexts, one each for traitor, archer and arsonist, with a single
 * action type whose rule is EOT_ProtectionAgainstActionCardsRule. GenerateAll adds one action per
 * call whatever the current context is, so Setup, IsValid and Apply must tell the three cases
 * apart themselves. PlayerId is set before Setup. Apply gives the rule the common state, the
 * Rivals payload and the unwrapped id. The action then reports LeaveContextAfterAction.
 */
using System.Collections.Generic;
using Common.GameLogic.Actions;
using Common.GameLogic.Model;
using Rivals.GameLogic.Model;
using Rivals.GameLogic.Rules;
using UnityEngine;

namespace Rivals.GameLogic.Actions
{
    public static class RivalsEOT_ProtectionAgainstActionCards_GameAction
    {
        public static CommonContextId[] ValidContexts()
        {
            // The same action is registered under all three contexts. Adding a further protection
            // context here means the rule must also handle it.
            return new[]
            {
                CommonContextId.AsRivalsId(RivalsGameActionContextId.EOT_ProtectionAgainstTraitor),
                CommonContextId.AsRivalsId(RivalsGameActionContextId.EOT_ProtectionAgainstArcher),
                CommonContextId.AsRivalsId(RivalsGameActionContextId.EOT_ProtectionAgainstArsonist),
            };
        }

        public static void GenerateAll(CommonGameState gameState, int playerID, ref List<CommonGameActionState> actions)
        {
            var action = CommonGameActionState.CreateRivalsAction(RivalsGameActionId.EOT_ProtectionAgainstActionCards);
            action.PlayerId = playerID;
            // Setup gets the full game state, so it can read which protection context is active
            // when it prepares the action.
            EOT_ProtectionAgainstActionCardsRule.Setup(gameState, action, playerID);
            actions.Add(action);
        }


        public static bool IsValid(CommonGameState gameState, CommonGameActionState action, bool validationBeforeApply, CommonHintCollection hints = null)
        {
            return EOT_ProtectionAgainstActionCardsRule.IsValid(action, gameState, validationBeforeApply);
        }

        public static void Apply(CommonGameState gameState, CommonGameActionState action)
        {
            // PlayerId.Value requires the id that GenerateAll always sets.
            EOT_ProtectionAgainstActionCardsRule.Apply(gameState, action.RivalsGameActionState, action.PlayerId.Value);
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
