/*
 * Offers, checks and performs placing a road during the start phase. Valid locations come from
 * BuildRoadStartPhaseRule, and validity comes from CakStartPhaseBuildRule.IsValidRoad. The
 * placement itself is delegated to the base start-phase road action, so the road is placed the
 * same way as by that action.
 */
using Cyrevio.GameLogic.Model;
using System.Collections.Generic;
using Common.GameLogic.Model;
using Cyrevio.GameLogic.Rules;
using Common.GameLogic.Actions;

namespace Cyrevio.GameLogic.Actions {
    public static class CyrevioCak_StartPhase_BuildRoad_GameAction {
        public static CommonContextId[] ValidContexts() {
			// The context id is built with an object initializer that sets only CyrevioContextId.
			return new CommonContextId[] { new CommonContextId { CyrevioContextId = CyrevioGameActionContextId.Base_StartPhase_CreatePath } };
        }

        public static void GenerateAll(CommonGameState gameState, int playerId, ref List<CommonGameActionState> actions) {
            var action = CommonGameActionState.CreateCyrevioAction(CyrevioGameActionId.Cak_StartPhase_BuildRoad);
            action.PlayerId = playerId;
            // The candidate selection starts empty, and only its ValidPositions list is filled.
            // When the list is non-empty, its first entry is preselected; otherwise
            // SelectedPosition stays as CreateEmpty set it.
            action.CyrevioGameActionState.AsCandidates = CandidateSelection_GameActionState.CreateEmpty();
            action.CyrevioGameActionState.AsCandidates.ValidPositions = BuildRoadStartPhaseRule.GetValidLocations(playerId, gameState.CyrevioGameState);
            if (action.CyrevioGameActionState.AsCandidates.ValidPositions.Count > 0) action.CyrevioGameActionState.AsCandidates.SelectedPosition = action.CyrevioGameActionState.AsCandidates.ValidPositions[0];
            actions.Add(action);
        }

        public static bool IsValid(CommonGameState gameState, CommonGameActionState actionState, bool validationBeforeApply, CommonHintCollection hints = null) {
            var isValid = CakStartPhaseBuildRule.IsValidRoad(actionState.PlayerId.Value, gameState.CyrevioGameState);
            return isValid;
        }

        public static void Apply(CommonGameState gameState, CommonGameActionState actionState) {
            // Passes the whole action state through unchanged, so the base action reads the same
            // selected position.
            CyrevioBase_StartPhase_BuildRoad_GameAction.Apply(gameState, actionState);
        }

        public static ActionClassDelegate.ActionPlayType PlayType() {
            return ActionClassDelegate.ActionPlayType.Player;
        }

        public static ActionClassDelegate.ContextExitCommands ContextCommandOnExit() {
            return ActionClassDelegate.ContextExitCommands.LeaveContextAfterAction;
        }


    }

}
