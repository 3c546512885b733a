/*
 * Offers, checks and carries out a free road placement for one player during the start phase.
 * GenerateAll asks BuildRoadRule whether the player may place a free road now. If so, it adds one
 * action whose candidate list holds the locations the rule returns. IsValid repeats that same
 * eligibility check, and Apply builds the road at the selected position and records a road build
 * in the statistics. No position is preselected, so SelectedPosition has to be set before Apply.
 */
using System;
using System.Collections.Generic;
using Cyrevio.GameLogic.Model;
using Common.GameLogic.Model;
using Common.GameLogic.Actions;

namespace Cyrevio.GameLogic.Actions
{
    public static class CyrevioBase_StartPhase_BuildFreeRoad_GameAction
    {
        #region "Class-specific properties / LEFT OPEN by Codegen"
        /// <summary>
        /// Uses the AsCyrevioId helper to wrap the single context in which this action is
        /// generated.
        /// </summary>
        public static CommonContextId[] ValidContexts()
        {
            return new CommonContextId[] { CommonContextId.AsCyrevioId(CyrevioGameActionContextId.Seafarer_StartPhase_BuildFreeRoad) };
        }
        #endregion

        #region "Common properties"

        #region "Generate Action(s)"
        public static void GenerateAll( CommonGameState gameState, int playerId, ref List<CommonGameActionState> actions )
        {
            // When the rule refuses, nothing is added, so the caller gets no action at all rather
            // than one with an empty candidate list.
            if ( !Cyrevio.GameLogic.Rules.BuildRoadRule.IsValidToBuildFreeRoadStartPhase(playerId, gameState.CyrevioGameState) )
                return;

            CommonGameActionState action = CommonGameActionState.CreateCyrevioAction( CyrevioGameActionId.Base_StartPhase_BuildFreeRoad );
            action.PlayerId = playerId;

            // The candidate state starts empty and only ValidPositions is filled; unlike the
            // start-phase road and settlement actions, no first position is picked.
            action.CyrevioGameActionState.AsCandidates = CandidateSelection_GameActionState.CreateEmpty();
            action.CyrevioGameActionState.AsCandidates.ValidPositions = Cyrevio.GameLogic.Rules.BuildRoadRule.GetValidLocations(playerId, gameState.CyrevioGameState);

            actions.Add( action );
        }
        #endregion

        #region "IsValid()"
        public static bool IsValid( CommonGameState gameState, CommonGameActionState actionState, bool validationBeforeApply, CommonHintCollection hints = null )
        {
            // Checks only the player's eligibility. It ignores the selected position,
            // validationBeforeApply and hints.
            return Cyrevio.GameLogic.Rules.BuildRoadRule.IsValidToBuildFreeRoadStartPhase(actionState.PlayerId.Value, gameState.CyrevioGameState);
        }
        #endregion

        #region "Apply()"
        public static void Apply( CommonGameState gameState, CommonGameActionState actionState )
        {
            // The road is built first; the statistic below is recorded only after BuildFreeRoad
            // returns.
            Cyrevio.GameLogic.Rules.BuildRoadRule.BuildFreeRoad(actionState.PlayerId.Value, actionState.CyrevioGameActionState.AsCandidates.SelectedPosition, gameState.CyrevioGameState);
            Cyrevio.Helper.CyrevioStatisticHelper.SuccessfullBuild(gameState.CyrevioGameState, GamePieceType.Road, actionState.PlayerId.Value);
        }
        #endregion

        #region "Class-specific constraints OPTIONAL META DATA"
        public static ActionClassDelegate.ActionPlayType PlayType()
        {
            return ActionClassDelegate.ActionPlayType.Player;
        }

        /// <summary>
        /// None keeps the current context after Apply, whereas the other start-phase build actions
        /// leave theirs.
        /// </summary>
        public static ActionClassDelegate.ContextExitCommands ContextCommandOnExit()
        {
            return ActionClassDelegate.ContextExitCommands.None;
        }
        #endregion

        #endregion

    }
}
