/*
 * Lets the active player select a value chip in either the in-turn or start-phase
 * resource-reduction context. GenerateAll emits one player-played action, and only for the active
 * player. The action pairs a selection state from ReductionInResourcesRule.CreateSelectChipState,
 * built from the last placed path piece and the player, with an empty candidate selection. IsValid
 * delegates to IsValidChipSelection and Apply to ApplyChipSelection; both work only on the
 * action's AsReductionInResources state. It runs alongside the system PlaceValueChip action in the
 * same contexts and requests no context exit.
 */
using System.Collections.Generic;
using Common.GameLogic.Actions;
using Cyrevio.GameLogic.Model;
using Common.GameLogic.Model;
using Cyrevio.GameLogic.Rules;

namespace Cyrevio.GameLogic.Actions
{
    public static class CyrevioSeafarer_ReductionInResources_GameAction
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
            // Other players get no action; the check uses GetActivePlayerId rather than the
            // overall variant.
            if (gameState.CyrevioGameState.Match.GetActivePlayerId(gameState.CyrevioGameState) == playerId)
            {
                
                var action = CommonGameActionState.CreateCyrevioAction(CyrevioGameActionId.Seafarer_ReductionInResources);
                action.PlayerId = playerId;
                action.CyrevioGameActionState.AsReductionInResources = ReductionInResourcesRule.CreateSelectChipState(gameState.CyrevioGameState, gameState.CyrevioGameState.IntermediateState.LastPlacedPathPiece, playerId);
                // The candidate selection starts empty; Apply in this action does not read it and
                // uses only the reduction state.
                action.CyrevioGameActionState.AsCandidates = CandidateSelection_GameActionState.CreateEmpty();
                actions.Add(action);
            }
        }
        
        public static bool IsValid (CommonGameState gameState, CommonGameActionState actionState, bool validationBeforeApply, CommonHintCollection hints = null)
        {
            // The game state is not consulted; validity depends only on the selection recorded in
            // the reduction state.
            return ReductionInResourcesRule.IsValidChipSelection(actionState.CyrevioGameActionState.AsReductionInResources);
        }
        
        public static void Apply(CommonGameState gameState, CommonGameActionState actionState)
        {
            
            ReductionInResourcesRule.ApplyChipSelection(gameState.CyrevioGameState, actionState.CyrevioGameActionState.AsReductionInResources);
        }


        public static ActionClassDelegate.ActionPlayType PlayType ()
        {
            return ActionClassDelegate.ActionPlayType.Player;
        }

        public static ActionClassDelegate.ContextExitCommands ContextCommandOnExit ()
        {
            return ActionClassDelegate.ContextExitCommands.None;
        }
    }
}
