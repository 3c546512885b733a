/*
 * Turns a played Bishop card into a robber move inside the shared play-progress-card context.
 * GenerateAll produces a candidate only when the pending card is a Bishop. It fills the
 * destinations from BaseRobberRule and records the robber's current tile. IsValid just checks that
 * the acting player is the active one, and Apply reuses BaseRobberRule.ApplyMoveRobber with the
 * whole action state.
 */
using System.Collections.Generic;
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Queries;
using Cyrevio.GameLogic.Rules;
using Common.GameLogic.Actions;
using Common.GameLogic.Model;

namespace Cyrevio.GameLogic.Actions
{
    public static class CyrevioCak_PlayProgressCard_Bishop_GameAction
    {

        public static CommonContextId[] ValidContexts()
        {
            return new[]
            {
                CommonContextId.AsCyrevioId(CyrevioGameActionContextId.Cak_PlayProgressCard)
            };
        }

        public static void GenerateAll(CommonGameState gameState, int playerId, ref List<CommonGameActionState> actions)
        {
            // ProgressCardState and its PlayedProgressCard must be set while this context is
            // active, or this line throws a NullReferenceException. Any other card type yields no
            // action, so each card action sharing the context contributes a candidate only for its
            // own card.
            if (gameState.CyrevioGameState.IntermediateState.ProgressCardState.PlayedProgressCard.AsProgressCard.CardType == ProgressCardType.Bishop)
            {
                var action = CommonGameActionState.CreateCyrevioAction(CyrevioGameActionId.Cak_PlayProgressCard_Bishop);
                action.PlayerId = playerId;
                action.CyrevioGameActionState.AsCandidates = CandidateSelection_GameActionState.CreateEmpty();
                action.CyrevioGameActionState.AsCandidates.ValidPositions = BaseRobberRule.CreateRobberCandidates(gameState.CyrevioGameState);
                // Stores where the robber stands now alongside the candidate destinations, so the
                // action carries both the origin and the choices.
                action.CyrevioGameActionState.AsCandidates.MovedGamePiece = BoardQuery.GetRobberTile(gameState.CyrevioGameState);
                action.CyrevioGameActionState.AsProgressCardType = ProgressCardType.Bishop;
                actions.Add(action);
            }
        }

        public static bool IsValid(CommonGameState gameState, CommonGameActionState actionState, bool validationBeforeApply, CommonHintCollection hints = null)
        {
            // Only the active player may apply the move; validationBeforeApply and hints play no
            // part.
            if (actionState.PlayerId.Value == gameState.CyrevioGameState.Match.GetActivePlayerId(gameState.CyrevioGameState))
            {
                return true;
            }

            return false;
        }

        public static void Apply(CommonGameState gameState, CommonGameActionState actionState)
        {
            BaseRobberRule.ApplyMoveRobber(gameState.CyrevioGameState, actionState);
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
