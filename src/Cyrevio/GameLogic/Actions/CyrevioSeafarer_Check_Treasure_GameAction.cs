/*
 * Offers a system action in the in-turn and start-phase treasure-check contexts that hands out a
 * treasure once a path piece has been recorded as last placed. GenerateAll emits one action only
 * when IntermediateState.LastPlacedPathPiece is set, and fills its treasure state from
 * TreasureRule.CreateTreasureState. IsValid requires that state to be non-null. Apply passes it to
 * TreasureRule.ApplyReceiveTreasure together with the Cyrevio game state.
 */
using System.Collections.Generic;
using Common.GameLogic.Actions;
using Cyrevio.GameLogic.Model;
using Common.GameLogic.Model;
using Cyrevio.GameLogic.Rules;

namespace Cyrevio.GameLogic.Actions
{
    public static class CyrevioSeafarer_Check_Treasure_GameAction
    {
        public static CommonContextId [] ValidContexts()
        {
            return new CommonContextId[]{ 
                new CommonContextId () { CyrevioContextId = CyrevioGameActionContextId.Seafarer_Check_Treasure },
                new CommonContextId () { CyrevioContextId = CyrevioGameActionContextId.Seafarer_StartPhase_Check_Treasure }
            };
        }
        
        public static void GenerateAll(CommonGameState gameState, int playerId, ref List<CommonGameActionState> actions)
        {
            // With no last placed path piece, nothing is generated and the action list is left
            // unchanged.
            if (gameState.CyrevioGameState.IntermediateState.LastPlacedPathPiece != null)
            {
                var action = CommonGameActionState.CreateCyrevioAction(CyrevioGameActionId.Seafarer_Check_Treasure);
                // As in the fog checks, the owner is the overall active player rather than the
                // playerId argument.
                action.PlayerId = gameState.CyrevioGameState.Match.GetActivePlayerIdOverall(gameState.CyrevioGameState);
                // Unlike the fog actions, the treasure state is built from the game state alone;
                // the path piece is not passed in.
                action.CyrevioGameActionState.AsTreasures = TreasureRule.CreateTreasureState (gameState.CyrevioGameState);
                actions.Add(action);
            }
        }
        
        public static bool IsValid (CommonGameState gameState, CommonGameActionState actionState, bool validationBeforeApply, CommonHintCollection hints = null)
        {
            // Only the presence of a treasure state is checked here; its contents are handled by
            // ApplyReceiveTreasure.
            return actionState.CyrevioGameActionState.AsTreasures != null;
        }
        
        public static void Apply(CommonGameState gameState, CommonGameActionState actionState)
        {
            TreasureRule.ApplyReceiveTreasure(gameState.CyrevioGameState, actionState.CyrevioGameActionState.AsTreasures);
        }


        public static ActionClassDelegate.ActionPlayType PlayType ()
        {
            return ActionClassDelegate.ActionPlayType.System;
        }

        public static ActionClassDelegate.ContextExitCommands ContextCommandOnExit ()
        {
            return ActionClassDelegate.ContextExitCommands.None;
        }
    }
}
