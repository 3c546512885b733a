/*
 * Offers one system action, in the harbor-shuffle context, that rearranges the harbor pieces on
 * the board. GenerateAll builds one action for the overall active player, and IsValid accepts it
 * without any check. Apply collects every harbor piece from the board query and passes them, with
 * a random generator created from the game state, to the base shuffle rule.
 */
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Queries;
using Cyrevio.GameLogic.Rules;
using Common.GameLogic.Actions;
using Common.GameLogic.Model;
using System.Collections.Generic;

namespace Cyrevio.GameLogic.Actions
{
    public static class CyrevioSeafarer_Shuffle_Harbors_GameAction
    {
        public static CommonContextId[] ValidContexts()
        {
            return new CommonContextId[] { CommonContextId.AsCyrevioId(CyrevioGameActionContextId.Seafarer_ShuffleHarbors) };
        }

        /// <summary>
        /// The playerId parameter is not used. The action is attributed to whoever the match
        /// reports as the overall active player.
        /// </summary>
        public static void GenerateAll(CommonGameState gameState, int playerId, ref List<CommonGameActionState> actions)
        {
            var action = CommonGameActionState.CreateCyrevioAction(CyrevioGameActionId.Seafarer_Shuffle_Harbors);
            action.PlayerId = gameState.CyrevioGameState.Match.GetActivePlayerIdOverall(gameState.CyrevioGameState);
            actions.Add(action);
        }

        public static bool IsValid(CommonGameState gameState, CommonGameActionState actionState, bool validationBeforeApply, CommonHintCollection hints = null)
        {
            return true;
        }

        public static void Apply(CommonGameState gameState, CommonGameActionState actionState)
        {
            // The dictionary's values are copied into a new list because ShuffleHarbors takes a
            // list by reference rather than the values collection.
            var pieceList = new List<PositionedGamePiece>(BoardQuery.GetGamePiecesOfTypeHarbor(gameState.CyrevioGameState).Values);
            BaseShuffleMapRule.ShuffleHarbors(ref pieceList, gameState.CreateRNG(327));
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
