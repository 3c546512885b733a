/*
 * Handles the Diplomat progress card in the shared play-progress-card context. GenerateAll offers
 * an action only when the pending card is a Diplomat and the asking player is the active one. Its
 * candidates come from CakProgressCardDiplomatRule.GenerateActionState. IsValid passes
 * validationBeforeApply through to the rule. Apply runs the rule and then clears the pending
 * progress card state.
 */
using System.Collections.Generic;
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Operations;
using Cyrevio.GameLogic.Rules;
using Common.GameLogic.Actions;
using Common.GameLogic.Model;

namespace Cyrevio.GameLogic.Actions
{
    public class CyrevioCak_PlayProgressCard_Diplomat_GameAction
    {
        public static CommonContextId[] ValidContexts()
        {
            return new[]
            {
                new CommonContextId
                {
                    // The context id is built by setting CyrevioContextId on a new CommonContextId
                    // instead of going through AsCyrevioId.
                    CyrevioContextId = CyrevioGameActionContextId.Cak_PlayProgressCard
                },
            };
        }

        public static void GenerateAll(CommonGameState gameState, int playerId, ref List<CommonGameActionState> actions)
        {
            // Both conditions must hold, so only the active player sees the action. For any other
            // player the list is left unchanged.
            if ((gameState.CyrevioGameState.IntermediateState.ProgressCardState.PlayedProgressCard.AsProgressCard.CardType == ProgressCardType.Diplomat) &&
                (gameState.CyrevioGameState.Match.GetActivePlayerId(gameState.CyrevioGameState) == playerId))
            {
                var action = CommonGameActionState.CreateCyrevioAction(CyrevioGameActionId.Cak_PlayProgressCard_Diplomat);
                action.PlayerId = playerId;
                action.CyrevioGameActionState.AsCandidates = CakProgressCardDiplomatRule.GenerateActionState(gameState.CyrevioGameState, playerId);
                action.CyrevioGameActionState.AsProgressCardType = ProgressCardType.Diplomat;
                actions.Add(action);
            }
        }
        public static bool IsValid(CommonGameState gameState, CommonGameActionState actionState, bool validationBeforeApply, CommonHintCollection hints = null)
        {
            // Unlike most card actions here, the rule receives validationBeforeApply, so its check
            // can differ between the pre-apply pass and the apply pass.
            return CakProgressCardDiplomatRule.IsValid(gameState.CyrevioGameState, actionState, validationBeforeApply);
        }
        public static void Apply(CommonGameState gameState, CommonGameActionState actionState)
        {
            CakProgressCardDiplomatRule.Apply(gameState.CyrevioGameState, actionState);
            // Cleared right after the rule applies, so the Diplomat card is no longer pending.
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
