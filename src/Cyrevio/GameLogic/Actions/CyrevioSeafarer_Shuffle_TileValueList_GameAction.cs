/*
 * Offers one system action, in the fog-tile shuffle context, that shuffles the tile value list
 * used for fog fields. GenerateAll precomputes the shuffle state with
 * FogFieldRule.CreateShuffleState and stores it on the action as AsShuffleFogField. Apply then
 * passes the whole action to FogFieldRule.Apply. The action always goes to the overall active
 * player, and IsValid never rejects it.
 */
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Queries;
using Cyrevio.GameLogic.Rules;
using Common.GameLogic.Actions;
using Common.GameLogic.Model;
using System.Collections.Generic;

namespace Cyrevio.GameLogic.Actions
{
    public static class CyrevioSeafarer_Shuffle_TileValueList_GameAction
    {
        public static CommonContextId[] ValidContexts()
        {
            return new CommonContextId[] { new CommonContextId() { CyrevioContextId = CyrevioGameActionContextId.Seafarer_ShuffleFogTiles } };
        }

        public static void GenerateAll(CommonGameState gameState, int playerId, ref List<CommonGameActionState> actions)
        {
            var action = CommonGameActionState.CreateCyrevioAction(CyrevioGameActionId.Seafarer_Shuffle_TileValueList);
            // The playerId argument is ignored here, as in the other system shuffle actions.
            action.PlayerId = gameState.CyrevioGameState.Match.GetActivePlayerIdOverall(gameState.CyrevioGameState);
            action.CyrevioGameActionState.AsShuffleFogField = FogFieldRule.CreateShuffleState(gameState);
            actions.Add(action);
        }

        public static bool IsValid(CommonGameState gameState, CommonGameActionState actionState, bool validationBeforeApply, CommonHintCollection hints = null)
        {
            return true;
        }

        public static void Apply(CommonGameState gameState, CommonGameActionState actionState)
        {
            FogFieldRule.Apply(gameState.CyrevioGameState, actionState);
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
