/*
 * Places a value chip as a system step for the last placed path piece, in the in-turn and
 * start-phase resource-reduction contexts. GenerateAll adds one action, with no condition, owned
 * by the overall active player, and takes its reduction state from
 * ReductionInResourcesRule.CreateValueChipState. IsValid requires
 * ReductionInResourcesRule.HasValidChip on that state, and Apply calls
 * ReductionInResourcesRule.ApplyChip. It shares its contexts with the player's chip-selection
 * action. Both use the AsReductionInResources slot, and their IsValid checks decide which one can
 * be played.
 */
using System.Collections.Generic;
using Common.GameLogic.Actions;
using Cyrevio.GameLogic.Model;
using Common.GameLogic.Model;
using Cyrevio.GameLogic.Rules;

namespace Cyrevio.GameLogic.Actions
{
    public static class CyrevioSeafarer_PlaceValueChip_GameAction
    {
        public static CommonContextId [] ValidContexts()
        {
            return new CommonContextId[]{ 
                new CommonContextId () { CyrevioContextId = CyrevioGameActionContextId.Seafarer_ReductionInResources },
                new CommonContextId () { CyrevioContextId = CyrevioGameActionContextId.Seafarer_StartPhase_ReductionInResources }
            };
        }
        
        public static void GenerateAll(CommonGameState gameState, int playerId, ref List<CommonGameActionState> actions)
        {
            var action = CommonGameActionState.CreateCyrevioAction(CyrevioGameActionId.Seafarer_PlaceValueChip);
            // The owner is the overall active player, not the playerId argument.
            action.PlayerId = gameState.CyrevioGameState.Match.GetActivePlayerIdOverall(gameState.CyrevioGameState);
            // The chip state is derived from the last placed path piece, which may be null;
            // CreateValueChipState receives it as it is.
            action.CyrevioGameActionState.AsReductionInResources = ReductionInResourcesRule.CreateValueChipState(gameState.CyrevioGameState,gameState.CyrevioGameState.IntermediateState.LastPlacedPathPiece);
            actions.Add(action);
        }
        
        public static bool IsValid (CommonGameState gameState, CommonGameActionState actionState, bool validationBeforeApply, CommonHintCollection hints = null)
        {
            // Only the chip state is examined; the game state is not consulted.
            return ReductionInResourcesRule.HasValidChip(actionState.CyrevioGameActionState.AsReductionInResources);
        }
        
        public static void Apply(CommonGameState gameState, CommonGameActionState actionState)
        {
            ReductionInResourcesRule.ApplyChip(gameState.CyrevioGameState, actionState.CyrevioGameActionState.AsReductionInResources);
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
