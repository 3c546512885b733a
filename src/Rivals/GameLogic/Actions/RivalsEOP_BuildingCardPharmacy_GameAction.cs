/*
 * Generates, validates and applies the pharmacy building action, delegating to EOPPharmacyRule.
 * GenerateAll adds one action per call, with PlayerId set before SetupBonusPharmacyAction fills
 * the action for that player from the full game state. Apply passes the common state, the Rivals
 * payload and the unwrapped id. The exit command is None, so the action does not ask to leave its
 * context.
 */
using System.Collections.Generic;
using Common.GameLogic.Actions;
using Common.GameLogic.Model;
using Rivals.GameLogic.Model;
using Rivals.GameLogic.Rules;
using UnityEngine;

namespace Rivals.GameLogic.Actions
{
    public static class RivalsEOP_BuildingCardPharmacy_GameAction
    {
        public static CommonContextId[] ValidContexts()
        {
            return new[] { CommonContextId.AsRivalsId(RivalsGameActionContextId.EOP_BuildingCardPharmacy) };
        }

        public static void GenerateAll(CommonGameState gameState, int playerID, ref List<CommonGameActionState> actions)
        {
            var action = CommonGameActionState.CreateRivalsAction(RivalsGameActionId.EOP_BuildingCardPharmacy);
            action.PlayerId = playerID;
            // Setup sees the wrapper after the id is set and also gets the id directly.
            EOPPharmacyRule.SetupBonusPharmacyAction(gameState, action, playerID);
            actions.Add(action);
        }


        public static bool IsValid(CommonGameState gameState, CommonGameActionState action, bool validationBeforeApply, CommonHintCollection hints = null)
        {
            // Validation is left entirely to the rule, with the flag passed through unchanged.
            return EOPPharmacyRule.IsValid(action, gameState, validationBeforeApply);
        }

        public static void Apply(CommonGameState gameState, CommonGameActionState action)
        {
            EOPPharmacyRule.Apply(gameState, action.RivalsGameActionState, action.PlayerId.Value);
        }

        public static ActionClassDelegate.ActionPlayType PlayType()
        {
            return ActionClassDelegate.ActionPlayType.Player;
        }

        public static ActionClassDelegate.ContextExitCommands ContextCommandOnExit()
        {
            return ActionClassDelegate.ContextExitCommands.None;
        }
    }
}
