/*
 * Generates, validates and applies the marketplace bonus-resource action, with each step handled
 * by BaseMarketplaceRule. GenerateAll adds one action per call, stamped with the player id before
 * the rule fills it in using the full game state and wrapper. IsValid passes the flag through.
 * Apply gives the rule the common state, the Rivals payload and the unwrapped player id. The exit
 * command is None.
 */
using System.Collections.Generic;
using Common.GameLogic.Actions;
using Common.GameLogic.Model;
using Rivals.GameLogic.Model;
using Rivals.GameLogic.Rules;
using UnityEngine;

namespace Rivals.GameLogic.Actions
{
    public static class RivalsBase_MarketplaceBonusResource_GameAction
    {
        public static CommonContextId[] ValidContexts()
        {
            return new[] { CommonContextId.AsRivalsId(RivalsGameActionContextId.Base_MarketplaceBonusResource) };
        }

        public static void GenerateAll(CommonGameState gameState, int playerID, ref List<CommonGameActionState> actions)
        {
            var action = CommonGameActionState.CreateRivalsAction(RivalsGameActionId.Base_MarketplaceBonusResource);
            action.PlayerId = playerID;
            // The rule gets the whole wrapper plus the id, so it can read or change both the
            // common and the Rivals parts of the action.
            BaseMarketplaceRule.SetupMarketplaceAction(gameState, action, playerID);
            actions.Add(action);
        }
        
        public static bool IsValid(CommonGameState gameState, CommonGameActionState action, bool validationBeforeApply, CommonHintCollection hints = null)
        {
            return BaseMarketplaceRule.IsValid(action, gameState, validationBeforeApply);
        }

        public static void Apply(CommonGameState gameState, CommonGameActionState action)
        {
            // PlayerId.Value requires an id; actions made by GenerateAll always have one.
            BaseMarketplaceRule.Apply(gameState, action.RivalsGameActionState, action.PlayerId.Value);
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
