/*
 * Offers the player a gold-field choice when the last start-phase path piece landed on a gold
 * tile. It runs in the same fog-field distribution context as the automatic distribution action.
 * GenerateAll yields an action only if the piece exists, has a tile, and that tile is gold.
 * GoldDistributeResourceRule.CreateState prepares the choice, IsValid requires the active
 * start-phase player, and Apply delegates to GoldDistributeResourceRule.Apply. Unlike the
 * automatic variant, this action is played by the player and does not leave the context.
 */
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Queries;
using Cyrevio.GameLogic.Rules;
using Common.GameLogic.Actions;
using Common.GameLogic.Model;
using System.Collections.Generic;

namespace Cyrevio.GameLogic.Actions
{
    public static class CyrevioSeafarer_StartPhase_GoldDistributeFogField_GameAction
    {
        public static CommonContextId[] ValidContexts()
        {
            return new CommonContextId[] { new CommonContextId() { CyrevioContextId = CyrevioGameActionContextId.Seafarer_StartPhase_DistributeFogField } };
        }

        public static void GenerateAll(CommonGameState gameState, int playerId, ref List<CommonGameActionState> actions)
        {
            // This early return covers a piece without a tile. A missing piece also yields no
            // action, because the next condition requires a non-null piece.
            if(gameState.CyrevioGameState.IntermediateState.LastPlacedPathPiece != null &&
                gameState.CyrevioGameState.IntermediateState.LastPlacedPathPiece.Piece.AsTile == null)
                return;
            // The cases divide as follows: no piece or no tile gives nothing, a gold tile gives
            // this action, and any other tile goes to the non-gold distribution action.
            if(gameState.CyrevioGameState.IntermediateState.LastPlacedPathPiece != null &&
                gameState.CyrevioGameState.IntermediateState.LastPlacedPathPiece.Piece.AsTile != null &&
                gameState.CyrevioGameState.IntermediateState.LastPlacedPathPiece.Piece.AsTile.Type == TileTypes.Gold)
            {
                var action = CommonGameActionState.CreateCyrevioAction(CyrevioGameActionId.Seafarer_StartPhase_GoldDistributeFogField);
                action.PlayerId = playerId;
                action.CyrevioGameActionState.AsGoldfield = GoldDistributeResourceRule.CreateState(gameState.CyrevioGameState);
                actions.Add(action);
            }
        }

        public static bool IsValid(CommonGameState gameState, CommonGameActionState actionState, bool validationBeforeApply, CommonHintCollection hints = null)
        {
            return actionState.PlayerId.Value == gameState.CyrevioGameState.Match.GetActiveStartPhasePlayerId(gameState.CyrevioGameState);
        }

        public static void Apply(CommonGameState gameState, CommonGameActionState actionState)
        {
            GoldDistributeResourceRule.Apply(gameState.CyrevioGameState, actionState);
        }

        public static ActionClassDelegate.ActionPlayType PlayType()
        {
            return ActionClassDelegate.ActionPlayType.Player;
        }

        public static ActionClassDelegate.ContextExitCommands ContextCommandOnExit()
        {
            // No exit command is issued, so the context remains after this action.
            return ActionClassDelegate.ContextExitCommands.None;
        }
    }
}
