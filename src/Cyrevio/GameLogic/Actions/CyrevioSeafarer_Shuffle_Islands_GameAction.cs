/*
 * Offers one system action, in the base map-shuffle context, that lays out the islands of a
 * seafarer map. GenerateAll computes the layout once with SeafarerShuffleMapRule.CreateIslands and
 * stores it on the action state. Apply then passes that stored layout to
 * SeafarerShuffleMapRule.Apply, so the layout applied is the one the action carries and is not
 * recomputed at apply time. IsValid accepts any such action.
 */
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Queries;
using Cyrevio.GameLogic.Rules;
using Common.GameLogic.Actions;
using Common.GameLogic.Model;
using System.Collections.Generic;

namespace Cyrevio.GameLogic.Actions
{
    public static class CyrevioSeafarer_Shuffle_Islands_GameAction
    {
        public static CommonContextId[] ValidContexts()
        {
            return new CommonContextId[] { CommonContextId.AsCyrevioId(CyrevioGameActionContextId.Base_ShuffleMap) };
        }

        public static void GenerateAll(CommonGameState gameState, int playerId, ref List<CommonGameActionState> actions)
        {
            var action = CommonGameActionState.CreateCyrevioAction(CyrevioGameActionId.Seafarer_Shuffle_Islands);
            action.PlayerId = gameState.CyrevioGameState.Match.GetActivePlayerIdOverall(gameState.CyrevioGameState);
            // Apply relies on AsShuffledIslands being filled here. An action built without this
            // step would give the rule no layout to apply.
            action.CyrevioGameActionState.AsShuffledIslands = SeafarerShuffleMapRule.CreateIslands(gameState.CyrevioGameState);
            actions.Add(action);
        }

        public static bool IsValid(CommonGameState gameState, CommonGameActionState actionState, bool validationBeforeApply, CommonHintCollection hints = null)
        {
            return true;
        }

        public static void Apply(CommonGameState gameState, CommonGameActionState actionState)
        {
            SeafarerShuffleMapRule.Apply(gameState.CyrevioGameState, actionState.CyrevioGameActionState.AsShuffledIslands);
        }

        public static ActionClassDelegate.ActionPlayType PlayType()
        {
            return ActionClassDelegate.ActionPlayType.System;
        }

        public static ActionClassDelegate.ContextExitCommands ContextCommandOnExit()
        {
            return ActionClassDelegate.ContextExitCommands.None;
        }
    }
}
