/*
 * Lets a player place a free road or ship during the seafarer start phase. GenerateAll returns
 * nothing unless SelectRoadShipRule.ValidToPlayStartPhase allows the player. Otherwise it builds
 * one action whose tile-position state comes from CreateCandidatesDevCard, whose candidate list
 * merges that state's land and water positions, and whose type is preset to Road. Apply reads
 * SelectedPosition, which GenerateAll leaves unset, so a position must be chosen on the action
 * first. IsValid checks the stored tile-position state with IsValidFreeRoad. Apply places the
 * piece with ApplyFree, records a build statistic, and the context is then left.
 */
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Queries;
using Cyrevio.GameLogic.Rules;
using Cyrevio.Helper;
using Common.GameLogic.Actions;
using Common.GameLogic.Model;
using System.Collections.Generic;
using System.Linq;

namespace Cyrevio.GameLogic.Actions
{
    public static class CyrevioSeafarer_StartPhase_BuildFreeRoad_GameAction
    {
        public static CommonContextId[] ValidContexts()
        {

            return new CommonContextId[] { CommonContextId.AsCyrevioId(CyrevioGameActionContextId.Seafarer_StartPhase_BuildFreeRoad) };
        }

        public static void GenerateAll(CommonGameState gameState, int playerId, ref List<CommonGameActionState> actions)
        {
            if (!SelectRoadShipRule.ValidToPlayStartPhase(playerId, gameState.CyrevioGameState))
                return;

            var action = CommonGameActionState.CreateCyrevioAction(CyrevioGameActionId.Seafarer_StartPhase_BuildFreeRoad);
            action.PlayerId = playerId;
            action.CyrevioGameActionState.AsCandidates = CandidateSelection_GameActionState.CreateEmpty();
            // Road is only the default. ApplyFree and the statistic both read SelectedType at
            // apply time, so whatever value it holds then decides what is built and counted.
            action.CyrevioGameActionState.AsCandidates.SelectedType = GamePieceType.Road;
            action.CyrevioGameActionState.AsSelectPositionOnTile = SelectRoadShipRule.CreateCandidatesDevCard(gameState.CyrevioGameState, playerId);
            // Union merges land and water positions into one list and drops duplicates. For
            // example, land {A,B} and water {B,C} give {A,B,C}.
            action.CyrevioGameActionState.AsCandidates.ValidPositions = action.CyrevioGameActionState.AsSelectPositionOnTile.LandPositions.Union(action.CyrevioGameActionState.AsSelectPositionOnTile.WaterPositions).ToList();
            actions.Add(action);
        }

        public static bool IsValid(CommonGameState gameState, CommonGameActionState actionState, bool validationBeforeApply, CommonHintCollection hints = null)
        {
            CyrevioGameActionState param = actionState.CyrevioGameActionState;

            // Validation uses the tile-position state stored on the action, not the merged
            // candidate list.
            return SelectRoadShipRule.IsValidFreeRoad(actionState.PlayerId.Value, gameState.CyrevioGameState, param.AsSelectPositionOnTile);
        }

        public static void Apply(CommonGameState gameState, CommonGameActionState actionState)
        {
            CyrevioGameActionState action = actionState.CyrevioGameActionState;
            SelectRoadShipRule.ApplyFree(actionState.PlayerId.Value, action.AsCandidates.SelectedPosition, gameState.CyrevioGameState, action.AsCandidates.SelectedType, action.AsSelectPositionOnTile);

            // The statistic is recorded with the same SelectedType that was passed to ApplyFree.
            CyrevioStatisticHelper.SuccessfullBuild(gameState.CyrevioGameState, action.AsCandidates.SelectedType, actionState.PlayerId.Value);
        }

        public static ActionClassDelegate.ActionPlayType PlayType()
        {
            return ActionClassDelegate.ActionPlayType.Player;
        }

        public static ActionClassDelegate.ContextExitCommands ContextCommandOnExit()
        {
            return ActionClassDelegate.ContextExitCommands.LeaveContextAfterAction;
        }
    }
}
