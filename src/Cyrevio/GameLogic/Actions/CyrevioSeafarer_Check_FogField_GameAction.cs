/*
 * Produces the system action that reveals the fog field under the last placed path piece, in both
 * the in-turn and start-phase fog-check contexts. GenerateAll emits one action whose fog state
 * comes from FogFieldRule.CreateFogState. IsValid only requires that state to be non-null, and
 * Apply passes it to FogFieldRule.ApplyReveal. Because it is generated in the same contexts as the
 * treasure-island variant, both actions are built side by side; they differ in what IsValid
 * demands of the fog state and in which reveal rule Apply calls.
 */
using System.Collections.Generic;
using Common.GameLogic.Actions;
using Cyrevio.GameLogic.Model;
using Common.GameLogic.Model;
using Cyrevio.GameLogic.Rules;

namespace Cyrevio.GameLogic.Actions
{
    public static class CyrevioSeafarer_Check_FogField_GameAction
    {
        public static CommonContextId [] ValidContexts()
        {
            return new CommonContextId[]{ 
                new CommonContextId () { CyrevioContextId = CyrevioGameActionContextId.Seafarer_Check_FogField },
                new CommonContextId () { CyrevioContextId = CyrevioGameActionContextId.Seafarer_StartPhase_Check_FogField }
            };
        }
        
        public static void GenerateAll(CommonGameState gameState, int playerId, ref List<CommonGameActionState> actions)
        {
            var action = CommonGameActionState.CreateCyrevioAction(CyrevioGameActionId.Seafarer_Check_FogField);
            // Uses the overall active player rather than playerId, so the owner is the same
            // whichever player this is generated for.
            action.PlayerId = gameState.CyrevioGameState.Match.GetActivePlayerIdOverall(gameState.CyrevioGameState);
            action.CyrevioGameActionState.AsFogField = FogFieldRule.CreateFogState(gameState.CyrevioGameState,gameState.CyrevioGameState.IntermediateState.LastPlacedPathPiece);
            
            actions.Add(action);
        }
        
        public static bool IsValid (CommonGameState gameState, CommonGameActionState actionState, bool validationBeforeApply, CommonHintCollection hints = null)
        {
            // The action is valid whenever a fog state was attached at generation; what that state
            // contains is left to ApplyReveal.
            return actionState.CyrevioGameActionState.AsFogField != null;
        }
        
        public static void Apply(CommonGameState gameState, CommonGameActionState actionState)
        {
            var baseState = actionState.CyrevioGameActionState.AsFogField;
            FogFieldRule.ApplyReveal(gameState.CyrevioGameState, baseState);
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
