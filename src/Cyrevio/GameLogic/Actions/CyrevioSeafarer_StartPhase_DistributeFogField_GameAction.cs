/*
 * Distributes resources automatically in the start-phase fog-field distribution context, for every
 * case except gold. GenerateAll looks at the last placed path piece in the intermediate state. It
 * produces nothing when there is no such piece, when the piece has no tile, or when that tile is
 * gold, which is left to the gold action that shares this context. Otherwise
 * FogDistributeResourceRule.CreateDistributeState prepares the distribution on the action. IsValid
 * requires the action's player to be the active start-phase player, and Apply passes the stored
 * state to FogDistributeResourceRule.Apply.
 */
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Queries;
using Cyrevio.GameLogic.Rules;
using Common.GameLogic.Actions;
using Common.GameLogic.Model;
using System.Collections.Generic;

namespace Cyrevio.GameLogic.Actions
{
    public static class CyrevioSeafarer_StartPhase_DistributeFogField_GameAction
    {
        public static CommonContextId[] ValidContexts()
        {
            return new CommonContextId[] { new CommonContextId() { CyrevioContextId = CyrevioGameActionContextId.Seafarer_StartPhase_DistributeFogField } };
        }

        public static void GenerateAll(CommonGameState gameState, int playerId, ref List<CommonGameActionState> actions)
        {
            // Without a placed piece, or without a tile on it, there is nothing to distribute, so
            // no action is offered.
            if(gameState.CyrevioGameState.IntermediateState.LastPlacedPathPiece == null ||
                gameState.CyrevioGameState.IntermediateState.LastPlacedPathPiece.Piece.AsTile == null)
                return;
            // Gold tiles are excluded so that only the gold variant is generated for them.
            // Together the two actions split the cases where a tile is present.
            if(gameState.CyrevioGameState.IntermediateState.LastPlacedPathPiece != null &&
                gameState.CyrevioGameState.IntermediateState.LastPlacedPathPiece.Piece.AsTile != null &&
                gameState.CyrevioGameState.IntermediateState.LastPlacedPathPiece.Piece.AsTile.Type == TileTypes.Gold)
                return;

            var action = CommonGameActionState.CreateCyrevioAction(CyrevioGameActionId.Seafarer_StartPhase_DistributeFogField);
            action.PlayerId = playerId;
            // The action is passed to the rule after PlayerId is set on the previous line, so its
            // player id is already available.
            action.CyrevioGameActionState.AsResourceDistribution = FogDistributeResourceRule.CreateDistributeState(gameState, action);
            actions.Add(action);
        }

        public static bool IsValid(CommonGameState gameState, CommonGameActionState actionState, bool validationBeforeApply, CommonHintCollection hints = null)
        {
            // The player id is read with Value, so the action must carry a player id.
            if (gameState.CyrevioGameState.Match.GetActiveStartPhasePlayerId(gameState.CyrevioGameState) != actionState.PlayerId.Value)
                return false;

            return true;
        }

        public static void Apply(CommonGameState gameState, CommonGameActionState actionState)
        {
            FogDistributeResourceRule.Apply(gameState.CyrevioGameState, actionState.CyrevioGameActionState);
        }

        public static ActionClassDelegate.ActionPlayType PlayType()
        {
            return ActionClassDelegate.ActionPlayType.Automatically;
        }

        public static ActionClassDelegate.ContextExitCommands ContextCommandOnExit()
        {
            return ActionClassDelegate.ContextExitCommands.LeaveContextAfterAction;
        }
    }
}
