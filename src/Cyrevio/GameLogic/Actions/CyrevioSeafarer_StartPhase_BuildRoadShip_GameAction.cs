/*
 * Lets a player place a start-phase path piece on a land or water position, in the base
 * create-path context. GenerateAll always yields one action.
 * SelectRoadShipRule.CreateStartCandidates supplies the land and water positions, they are merged
 * into the candidate list, and Road is preselected. IsValid asks SelectRoadShipRule.IsValid only
 * about the player and the game state. Apply hands the whole action to SelectRoadShipRule.Apply
 * and then records a build statistic for the selected type.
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
    public static class CyrevioSeafarer_StartPhase_BuildRoadShip_GameAction
    {
        public static CommonContextId[] ValidContexts()
        {
            return new CommonContextId[] { new CommonContextId() { CyrevioContextId = CyrevioGameActionContextId.Base_StartPhase_CreatePath } };
        }

        public static void GenerateAll(CommonGameState gameState, int playerId, ref List<CommonGameActionState> actions)
        {
            var action = CommonGameActionState.CreateCyrevioAction(CyrevioGameActionId.Seafarer_StartPhase_BuildRoadShip);
            action.PlayerId = playerId;
            action.CyrevioGameActionState.AsSelectPositionOnTile = SelectRoadShipRule.CreateStartCandidates(gameState.CyrevioGameState, playerId);
            action.CyrevioGameActionState.AsCandidates = CandidateSelection_GameActionState.CreateEmpty();
            // Road is only a default. The statistic in Apply is recorded for whatever SelectedType
            // holds at that point.
            action.CyrevioGameActionState.AsCandidates.SelectedType = GamePieceType.Road;
            // Union drops positions that appear in both lists, so each candidate appears once.
            action.CyrevioGameActionState.AsCandidates.ValidPositions = action.CyrevioGameActionState.AsSelectPositionOnTile.LandPositions.Union(action.CyrevioGameActionState.AsSelectPositionOnTile.WaterPositions).ToList();
            actions.Add(action);
        }

        public static bool IsValid(CommonGameState gameState, CommonGameActionState actionState, bool validationBeforeApply, CommonHintCollection hints = null)
        {
            // Only the player and the game state are passed in. This method does not inspect the
            // selected position itself.
            return SelectRoadShipRule.IsValid(actionState.PlayerId.Value, gameState.CyrevioGameState);
        }

        public static void Apply(CommonGameState gameState, CommonGameActionState actionState)
        {
            SelectRoadShipRule.Apply(actionState, gameState.CyrevioGameState);
            CyrevioStatisticHelper.SuccessfullBuild(gameState.CyrevioGameState, actionState.CyrevioGameActionState.AsCandidates.SelectedType, actionState.PlayerId.Value);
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
