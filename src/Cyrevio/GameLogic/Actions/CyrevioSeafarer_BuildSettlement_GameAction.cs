/*
 * Offers, checks and carries out building a settlement during the player's turn. GenerateAll
 * stores the current settlement costs and the candidate positions in the action. Apply hands the
 * position selected from those candidates, and the costs captured at generation time, to
 * SeafarerBuildSettlementRule. IsValid asks the same rule with only the player and the state, and
 * a successful build is counted in the statistics before the context is left.
 */
using System.Collections.Generic;
using Common.GameLogic.Model;

using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Operations;
using Cyrevio.GameLogic.Rules;
using Cyrevio.Helper;

using ActionClassDelegate = Common.GameLogic.Actions.ActionClassDelegate;

namespace Cyrevio.GameLogic.Actions {
    public static class CyrevioSeafarer_BuildSettlement_GameAction {
        public static CommonContextId[] ValidContexts() {
            return new[] {
                new CommonContextId { CyrevioContextId = CyrevioGameActionContextId.Base_InTurn },
            };
        }

        /// <summary>
        /// Always adds exactly one action, with no check for empty candidates or affordability;
        /// eligibility is decided in IsValid.
        /// </summary>
        public static void GenerateAll(CommonGameState gameState, int playerId, ref List<CommonGameActionState> actions) {
            CommonGameActionState action = CommonGameActionState.CreateCyrevioAction(CyrevioGameActionId.Seafarer_BuildSettlement);
            action.PlayerId = playerId;

            action.CyrevioGameActionState.AsResourceCosts = InventoryOperations.GetBuildCostsForCostType(CyrevioBuildCostType.Base_Settlement, gameState.CyrevioGameState);
            action.CyrevioGameActionState.AsCandidates = SeafarerBuildSettlementRule.CreateCandidates(playerId, gameState.CyrevioGameState);

            actions.Add(action);
        }

        /// <summary>
        /// Neither the selected position nor the stored costs reach this check, so it cannot reject
        /// one particular position.
        /// </summary>
        public static bool IsValid(CommonGameState gameState, CommonGameActionState actionState, bool validationBeforeApply, CommonHintCollection hints = null) {
            return SeafarerBuildSettlementRule.IsValid(actionState.PlayerId.Value, gameState.CyrevioGameState);
        }

        public static void Apply(CommonGameState gameState, CommonGameActionState actionState) {
            SeafarerBuildSettlementRule.Apply(
                actionState.PlayerId.Value,
                actionState.CyrevioGameActionState.AsCandidates.SelectedPosition,
                gameState.CyrevioGameState, 
                actionState.CyrevioGameActionState.AsResourceCosts
            );

            CyrevioStatisticHelper.SuccessfullBuild(gameState.CyrevioGameState, GamePieceType.Settlement, actionState.PlayerId.Value);
        }

        public static ActionClassDelegate.ActionPlayType PlayType() { return ActionClassDelegate.ActionPlayType.Player; }

        public static ActionClassDelegate.ContextExitCommands ContextCommandOnExit() { return ActionClassDelegate.ContextExitCommands.LeaveContextAfterAction; }
    }
}
