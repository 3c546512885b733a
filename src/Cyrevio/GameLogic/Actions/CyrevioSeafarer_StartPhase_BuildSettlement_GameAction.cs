/*
 * Lets a player place a start-phase settlement on a seafarer map, in the base create-building
 * context. GenerateAll asks SeafarerStartPhaseRule for the allowed settlement locations and
 * preselects the first one, so the action carries a position even if the player changes nothing.
 * IsValid defers to SeafarerStartPhaseRule.IsValid for the player. Apply places the settlement
 * with the shared start-phase settlement rule, counts a settlement build, and the context is then
 * left.
 */
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Queries;
using Cyrevio.GameLogic.Rules;
using Cyrevio.Helper;
using Common.GameLogic.Actions;
using Common.GameLogic.Model;
using System.Collections.Generic;

namespace Cyrevio.GameLogic.Actions
{
    public static class CyrevioSeafarer_StartPhase_BuildSettlement_GameAction
    {
        public static CommonContextId[] ValidContexts()
        {
            return new CommonContextId[] { new CommonContextId() { CyrevioContextId = CyrevioGameActionContextId.Base_StartPhase_CreateBuilding } };
        }

        public static void GenerateAll(CommonGameState gameState, int playerId, ref List<CommonGameActionState> actions)
        {
            var action = CommonGameActionState.CreateCyrevioAction(CyrevioGameActionId.Seafarer_StartPhase_BuildSettlement);
            action.PlayerId = playerId;
            action.CyrevioGameActionState.AsCandidates = CandidateSelection_GameActionState.CreateEmpty();
            action.CyrevioGameActionState.AsCandidates.ValidPositions = SeafarerStartPhaseRule.GetSettlementLocations(playerId, gameState.CyrevioGameState);
            // With an empty location list the action is still added, but SelectedPosition keeps
            // whatever value CreateEmpty gave it.
            if (action.CyrevioGameActionState.AsCandidates.ValidPositions.Count > 0)
            {
                // For locations [P1, P2, P3] the default choice is P1. The player can pick another
                // position from ValidPositions.
                action.CyrevioGameActionState.AsCandidates.SelectedPosition = action.CyrevioGameActionState.AsCandidates.ValidPositions[0];
            }
            actions.Add(action);
        }

        public static bool IsValid(CommonGameState gameState, CommonGameActionState actionState, bool validationBeforeApply, CommonHintCollection hints = null)
        {
            return SeafarerStartPhaseRule.IsValid(actionState.PlayerId.Value, gameState.CyrevioGameState);
        }

        public static void Apply(CommonGameState gameState, CommonGameActionState actionState)
        {
            BuildSettlementStartPhaseRule.Apply(actionState.PlayerId.Value, actionState.CyrevioGameActionState.AsCandidates.SelectedPosition, gameState.CyrevioGameState);
            // The statistic always records Settlement and never reads the candidates'
            // SelectedType.
            CyrevioStatisticHelper.SuccessfullBuild(gameState.CyrevioGameState, GamePieceType.Settlement, actionState.PlayerId.Value);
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
