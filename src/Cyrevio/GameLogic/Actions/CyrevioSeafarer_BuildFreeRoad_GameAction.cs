/*
 * Generates, validates and applies the action that places a free road in the Base_BuildFreeRoad
 * context. GenerateAll builds one candidate action whose position data comes from
 * SelectRoadShipRule. The chosen position and piece type travel in AsCandidates, and IsValid
 * checks the tile position data for the player. Apply places the piece through ApplyFree, counts
 * it in the build statistics, and the context is then left.
 */
using System.Collections.Generic;
using System.Linq;

using Common.GameLogic.Model;

using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Operations;
using Cyrevio.GameLogic.Rules;
using Cyrevio.Helper;

using ActionClassDelegate = Common.GameLogic.Actions.ActionClassDelegate;

namespace Cyrevio.GameLogic.Actions {
    public static class CyrevioSeafarer_BuildFreeRoad_GameAction {
        public static CommonContextId[] ValidContexts() {
            return new[] {
                CommonContextId.AsCyrevioId(CyrevioGameActionContextId.Base_BuildFreeRoad)
            };
        }

        /// <summary>
        /// Adds nothing when SelectRoadShipRule rejects the player for normal-phase play, so the
        /// list can stay unchanged.
        /// </summary>
        public static void GenerateAll(CommonGameState gameState, int playerId, ref List<CommonGameActionState> actions) {
            if (!SelectRoadShipRule.ValidToPlayNormalPhase(playerId, gameState.CyrevioGameState)) {
                return;
            }

            CommonGameActionState action = CommonGameActionState.CreateCyrevioAction(CyrevioGameActionId.Seafarer_BuildFreeRoad);
            action.PlayerId = playerId;

            action.CyrevioGameActionState.AsCandidates = CandidateSelection_GameActionState.CreateEmpty();
            // Road is only the initial type; Apply passes whichever type is selected to ApplyFree
            // and to the statistics.
            action.CyrevioGameActionState.AsCandidates.SelectedType = GamePieceType.Road;

            action.CyrevioGameActionState.AsSelectPositionOnTile = SelectRoadShipRule.CreateCandidatesDevCard(gameState.CyrevioGameState, playerId);
            // ValidPositions joins the land and water positions; Union drops any position that
            // appears in both lists.
            action.CyrevioGameActionState.AsCandidates.ValidPositions = action.CyrevioGameActionState.AsSelectPositionOnTile.LandPositions.Union(action.CyrevioGameActionState.AsSelectPositionOnTile.WaterPositions).ToList();

            actions.Add(action);
        }

        /// <summary>
        /// Only the player, the state and the tile position data decide the result;
        /// validationBeforeApply and hints are not used.
        /// </summary>
        public static bool IsValid(CommonGameState gameState, CommonGameActionState actionState, bool validationBeforeApply, CommonHintCollection hints = null) {
            return SelectRoadShipRule.IsValidFreeRoad(actionState.PlayerId.Value, gameState.CyrevioGameState, actionState.CyrevioGameActionState.AsSelectPositionOnTile);
        }

        public static void Apply(CommonGameState gameState, CommonGameActionState actionState) {
            CyrevioGameActionState tmpActionState = actionState.CyrevioGameActionState;

            SelectRoadShipRule.ApplyFree(
                actionState.PlayerId.Value,
                tmpActionState.AsCandidates.SelectedPosition,
                gameState.CyrevioGameState, 
                tmpActionState.AsCandidates.SelectedType,
                tmpActionState.AsSelectPositionOnTile
            );

            // Recorded after placement, with the selected type rather than a fixed Road.
            CyrevioStatisticHelper.SuccessfullBuild(gameState.CyrevioGameState, tmpActionState.AsCandidates.SelectedType, actionState.PlayerId.Value);
        }

        public static ActionClassDelegate.ActionPlayType PlayType() { return ActionClassDelegate.ActionPlayType.Player; }

        public static ActionClassDelegate.ContextExitCommands ContextCommandOnExit() { return ActionClassDelegate.ContextExitCommands.LeaveContextAfterAction; }
    }
}
