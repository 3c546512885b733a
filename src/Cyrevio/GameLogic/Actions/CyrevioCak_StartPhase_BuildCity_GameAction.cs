/*
 * Offers, checks and performs placing a city during the start phase, in the building context it
 * shares with the start-phase settlement action. Candidate positions come from
 * CakStartPhaseBuildRule, and the first one is preselected. Apply builds the city at whichever
 * position the action carries, then records the build in the statistics.
 */
using Cyrevio.GameLogic.Model;
using System.Collections.Generic;
using Common.GameLogic.Actions;
using Cyrevio.GameLogic.Rules;
using Common.GameLogic.Model;
using Cyrevio.Helper;

namespace Cyrevio.GameLogic.Actions {
    public static class CyrevioCak_StartPhase_BuildCity_GameAction {
        public static CommonContextId[] ValidContexts() {
            return new CommonContextId[] { CommonContextId.AsCyrevioId( CyrevioGameActionContextId.Base_StartPhase_CreateBuilding) };
        }

        /// <summary>
        /// One action is generated per call. With valid positions [a, b], a is preselected; with
        /// none, the selection keeps whatever CreateCandidates left in it.
        /// </summary>
        public static void GenerateAll(CommonGameState gameState, int playerId, ref List<CommonGameActionState> actions) {
            var action = CommonGameActionState.CreateCyrevioAction(CyrevioGameActionId.Cak_StartPhase_BuildCity);
            action.PlayerId = playerId;
            action.CyrevioGameActionState.AsCandidates = CakStartPhaseBuildRule.CreateCandidates(playerId, gameState.CyrevioGameState);
            if (action.CyrevioGameActionState.AsCandidates.ValidPositions.Count > 0) action.CyrevioGameActionState.AsCandidates.SelectedPosition = action.CyrevioGameActionState.AsCandidates.ValidPositions[0];
            actions.Add(action);
        }

        /// <summary>
        /// Validity depends only on the player and the game state, not on the position chosen in
        /// the action.
        /// </summary>
        public static bool IsValid(CommonGameState gameState, CommonGameActionState actionState, bool validationBeforeApply, CommonHintCollection hints = null) {
            var isValid = CakStartPhaseBuildRule.IsValidCity(actionState.PlayerId.Value, gameState.CyrevioGameState);
            return isValid;
        }

        public static void Apply(CommonGameState gameState, CommonGameActionState actionState) {
            CakStartPhaseBuildRule.ApplyCity(actionState.PlayerId.Value, actionState.CyrevioGameActionState.AsCandidates.SelectedPosition, gameState.CyrevioGameState);
          // The build is counted as a City for the acting player once ApplyCity has returned.
          CyrevioStatisticHelper.SuccessfullBuild(gameState.CyrevioGameState, GamePieceType.City, actionState.PlayerId.Value);
        }

        public static ActionClassDelegate.ActionPlayType PlayType() {
            return ActionClassDelegate.ActionPlayType.Player;
        }

        public static ActionClassDelegate.ContextExitCommands ContextCommandOnExit() {
            return ActionClassDelegate.ContextExitCommands.LeaveContextAfterAction;
        }
    }
}
