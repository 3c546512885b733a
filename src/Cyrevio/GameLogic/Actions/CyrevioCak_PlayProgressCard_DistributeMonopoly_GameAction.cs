/*
 * Distributes the result of a resource monopoly as a system action in its own distribute-resources
 * context. GenerateAll always builds exactly one action. The action belongs to the overall active
 * player, while the resource transfer state is built for the active player. It is filled from
 * resources or from commodities, depending on whether a resource type was chosen. IsValid and
 * Apply defer to BaseDevCardMonopolyTransferResRule, and Apply then clears the pending card state.
 */
using System.Collections.Generic;
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Rules;
using Common.GameLogic.Actions;
using Common.GameLogic.Model;

namespace Cyrevio.GameLogic.Actions
{
    public static class CyrevioCak_PlayProgressCard_DistributeMonopoly_GameAction
    {
        public static CommonContextId[] ValidContexts()
        {
            return new[]
            {
                CommonContextId.AsCyrevioId(CyrevioGameActionContextId.Cak_PlayProgressCard_DistributeResources)
            };
        }

        public static void GenerateAll(CommonGameState gameState, int playerId, ref List<CommonGameActionState> actions)
        {
            // The playerId argument is ignored; ownership is taken from the match instead.
            var action = CommonGameActionState.CreateCyrevioAction(CyrevioGameActionId.Cak_PlayProgressCard_DistributeMonopoly);
            // Two different active-player lookups are used. activePlayerId feeds the transfer
            // state, while the action's PlayerId comes from GetActivePlayerIdOverall.
            var activePlayerId = gameState.CyrevioGameState.Match.GetActivePlayerId(gameState.CyrevioGameState);
            action.PlayerId = gameState.CyrevioGameState.Match.GetActivePlayerIdOverall(gameState.CyrevioGameState);
            action.CyrevioGameActionState.AsProgressCardType = ProgressCardType.ResourceMonopoly;
            // A non-null ChosenResourceType selects the resource path. When it is null, the
            // commodity path is used instead.
            if (gameState.CyrevioGameState.IntermediateState.ProgressCardState.ChosenResourceType != null)
            {
                action.CyrevioGameActionState.AsResourcesFromPlayers = CakProgressCardMonopolyRule.CreateResourcesFromPlayersState(gameState, activePlayerId);
            }
            else
            {
                action.CyrevioGameActionState.AsResourcesFromPlayers = CakProgressCardMonopolyRule.CreateCommodityFromPlayersState(gameState, activePlayerId);
            }

            actions.Add(action);
        }

        public static bool IsValid(CommonGameState gameState, CommonGameActionState actionState, bool validationBeforeApply, CommonHintCollection hints = null)
        {
            return BaseDevCardMonopolyTransferResRule.IsValid(gameState.CyrevioGameState, actionState);
        }

        public static void Apply(CommonGameState gameState, CommonGameActionState actionState)
        {
            BaseDevCardMonopolyTransferResRule.Apply(gameState.CyrevioGameState, actionState);
            // Cleared only after the transfer rule has run, so the monopoly's chosen type is still
            // available while Apply executes.
            gameState.CyrevioGameState.IntermediateState.ProgressCardState = null;
        }

        public static ActionClassDelegate.ActionPlayType PlayType()
        {
            // Marked System, and ContextCommandOnExit returns None, so the action is neither
            // player-driven nor attached to a context exit.
            return ActionClassDelegate.ActionPlayType.System;
        }

        public static ActionClassDelegate.ContextExitCommands ContextCommandOnExit()
        {
            return ActionClassDelegate.ContextExitCommands.None;
        }
    }
}
