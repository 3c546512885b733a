/*
 * Uses the Engineer progress card to build a wall in the shared play-progress-card context. When
 * the pending card is an Engineer, GenerateAll takes wall candidates from
 * CakBuildWallRule.CreateCandidates and attaches an empty cost bundle. IsValid and Apply pass that
 * empty bundle to CakBuildWallRule as the cost. Apply builds at the selected position and then
 * clears the pending card state.
 */
using System.Collections.Generic;
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Operations;
using Cyrevio.GameLogic.Rules;
using Common.GameLogic.Actions;
using Common.GameLogic.Model;

namespace Cyrevio.GameLogic.Actions
{
    public static class CyrevioCak_PlayProgressCard_Engineer_GameAction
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
            // Other card types produce no action, which leaves this shared context to the matching
            // card class.
            if (gameState.CyrevioGameState.IntermediateState.ProgressCardState.PlayedProgressCard.AsProgressCard.CardType == ProgressCardType.Engineer)
            {
                var action = CommonGameActionState.CreateCyrevioAction(CyrevioGameActionId.Cak_PlayProgressCard_Engineer);
                action.PlayerId = playerId;
                action.CyrevioGameActionState.AsCandidates = CakBuildWallRule.CreateCandidates(gameState, playerId);
                // The empty CardBundleModel is the cost that both IsValid and Apply hand to
                // CakBuildWallRule, so this wall is checked and built against a zero-resource
                // bundle.
                action.CyrevioGameActionState.AsResourceCosts = CardBundleModel.CreateEmpty();
                action.CyrevioGameActionState.AsProgressCardType = ProgressCardType.Engineer;
                actions.Add(action);
            }
        }
        public static bool IsValid(CommonGameState gameState, CommonGameActionState actionState, bool validationBeforeApply, CommonHintCollection hints = null)
        {
            return CakBuildWallRule.IsValid(actionState.PlayerId.Value, gameState.CyrevioGameState, actionState.CyrevioGameActionState.AsResourceCosts);
        }
        public static void Apply(CommonGameState gameState, CommonGameActionState actionState)
        {
            // The position comes from AsCandidates.SelectedPosition, which the player's choice
            // must have filled in among the generated candidates.
            CakBuildWallRule.Apply(actionState.PlayerId.Value, actionState.CyrevioGameActionState.AsCandidates.SelectedPosition, gameState.CyrevioGameState, actionState.CyrevioGameActionState.AsResourceCosts);
            // Cleared after the wall rule runs, ending the Engineer play.
            gameState.CyrevioGameState.IntermediateState.ProgressCardState = null;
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
