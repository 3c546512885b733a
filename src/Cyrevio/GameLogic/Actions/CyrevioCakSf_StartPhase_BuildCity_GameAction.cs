/*
 * Lets the player place a city while the game is in the start-phase building context. GenerateAll
 * fills the candidates with SeafarerStartPhaseRule.GetSettlementLocations, the same source the
 * CakSf settlement action uses, and leaves SelectedPosition unset. Eligibility comes from
 * CakStartPhaseBuildRule.IsValidCity. Apply calls that rule's ApplyCity and records a city build
 * in the statistics.
 */
using System;
using System.Collections.Generic;
using Cyrevio.GameLogic.Model;
using Common.GameLogic.Model;
using Common.GameLogic.Actions;

namespace Cyrevio.GameLogic.Actions
{
    public static class CyrevioCakSf_StartPhase_BuildCity_GameAction
    {
        #region "Class-specific properties"
        public static CommonContextId[] ValidContexts()
        {
            // Shares this context with both start-phase settlement action classes; which one
            // applies is decided in IsValid.
            return new CommonContextId[] { CommonContextId.AsCyrevioId(CyrevioGameActionContextId.Base_StartPhase_CreateBuilding) };
        }
        #endregion

        #region "Common properties"

        #region "Generate Action(s)"
        public static void GenerateAll( CommonGameState gameState, int playerId, ref List<CommonGameActionState> actions )
        {
            CommonGameActionState action = CommonGameActionState.CreateCyrevioAction( CyrevioGameActionId.CakSf_StartPhase_BuildCity );
            action.PlayerId = playerId;

            action.CyrevioGameActionState.AsCandidates = CandidateSelection_GameActionState.CreateEmpty();
            // The candidates are settlement locations; the city and settlement versions differ
            // only in their IsValid and Apply rules.
            action.CyrevioGameActionState.AsCandidates.ValidPositions = Cyrevio.GameLogic.Rules.SeafarerStartPhaseRule.GetSettlementLocations(playerId, gameState.CyrevioGameState);
            
            actions.Add( action );
        }
        #endregion

        #region "IsValid()"
        public static bool IsValid( CommonGameState gameState, CommonGameActionState actionState, bool validationBeforeApply, CommonHintCollection hints = null )
        {
            // Only the player's eligibility for a start-phase city is checked.
            return Cyrevio.GameLogic.Rules.CakStartPhaseBuildRule.IsValidCity(actionState.PlayerId.Value, gameState.CyrevioGameState);
        }
        #endregion

        #region "Apply()"
        public static void Apply( CommonGameState gameState, CommonGameActionState actionState )
        {
            // Placement first, then the statistic, counted as a City build.
            Cyrevio.GameLogic.Rules.CakStartPhaseBuildRule.ApplyCity(actionState.PlayerId.Value, actionState.CyrevioGameActionState.AsCandidates.SelectedPosition, gameState.CyrevioGameState);
            Cyrevio.Helper.CyrevioStatisticHelper.SuccessfullBuild(gameState.CyrevioGameState, GamePieceType.City, actionState.PlayerId.Value);
        }
        #endregion

        #region "Class-specific constraints OPTIONAL META DATA"
        public static ActionClassDelegate.ActionPlayType PlayType()
        {
            return ActionClassDelegate.ActionPlayType.Player;
        }

        public static ActionClassDelegate.ContextExitCommands ContextCommandOnExit()
        {
            // The building context is left after the city is placed.
            return ActionClassDelegate.ContextExitCommands.LeaveContextAfterAction;
        }
        #endregion

        #endregion

    }
}
