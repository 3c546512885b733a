/*
 * Offers, checks and carries out building a ship during the player's turn. GenerateAll collects
 * the valid locations from BuildShipRule and the current ship costs, and stores both in the
 * action. IsValid and Apply read those stored costs back, Apply places the ship at the selected
 * position, and the build is then counted as a ship before the context is left.
 */
using System.Collections.Generic;

using Common.GameLogic.Model;

using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Operations;
using Cyrevio.GameLogic.Rules;
using Cyrevio.Helper;

using ActionClassDelegate = Common.GameLogic.Actions.ActionClassDelegate;

namespace Cyrevio.GameLogic.Actions {
    public static class CyrevioSeafarer_BuildShip_GameAction {
        public static CommonContextId[] ValidContexts() {
            return new[] {
                new CommonContextId { CyrevioContextId = CyrevioGameActionContextId.Base_InTurn },
            };
        }

        /// <summary>
        /// Adds one action unconditionally; no check for an empty location list is made here.
        /// </summary>
        public static void GenerateAll(CommonGameState gameState, int playerId, ref List<CommonGameActionState> actions) {
            CommonGameActionState action = CommonGameActionState.CreateCyrevioAction(CyrevioGameActionId.Seafarer_BuildShip);
            action.PlayerId = playerId;

            // CreateEmpty starts the candidate selection and only ValidPositions is filled here;
            // Apply later reads SelectedPosition from this same object.
            action.CyrevioGameActionState.AsCandidates = CandidateSelection_GameActionState.CreateEmpty();
            action.CyrevioGameActionState.AsCandidates.ValidPositions = BuildShipRule.GetValidLocations(playerId, gameState.CyrevioGameState);
            
            action.CyrevioGameActionState.AsResourceCosts = InventoryOperations.GetBuildCostsForCostType(CyrevioBuildCostType.Sea_Ship, gameState.CyrevioGameState);
            actions.Add(action);
        }

        /// <summary>
        /// Passes the costs stored at generation, so validation uses the same amounts that Apply
        /// receives.
        /// </summary>
        public static bool IsValid(CommonGameState gameState, CommonGameActionState actionState, bool validationBeforeApply, CommonHintCollection hints = null) {
            return BuildShipRule.IsValid(actionState.PlayerId.Value, gameState.CyrevioGameState, actionState.CyrevioGameActionState.AsResourceCosts);
        }

        public static void Apply(CommonGameState gameState, CommonGameActionState actionState) {
            BuildShipRule.Apply(
                actionState.PlayerId.Value,  
                actionState.CyrevioGameActionState.AsCandidates.SelectedPosition, 
                gameState.CyrevioGameState, 
                actionState.CyrevioGameActionState.AsResourceCosts
            );

            CyrevioStatisticHelper.SuccessfullBuild(gameState.CyrevioGameState, GamePieceType.Ship, actionState.PlayerId.Value);
        }

        public static ActionClassDelegate.ActionPlayType PlayType() { return ActionClassDelegate.ActionPlayType.Player; }

        public static ActionClassDelegate.ContextExitCommands ContextCommandOnExit() { return ActionClassDelegate.ContextExitCommands.LeaveContextAfterAction; }
    }
}
