/*
 * Handles the Merchant progress card. GenerateAll precomputes candidates for the player through
 * CakProgressCardMerchantRule.CreateCandidates. IsValid passes the full game state, the action and
 * the pre-apply flag to the rule. Apply hands the chosen state and the player id to the rule and
 * then clears the progress-card state.
 */
using System.Collections.Generic;
using Common.GameLogic.Actions;
using Common.GameLogic.Model;
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Operations;
using Cyrevio.GameLogic.Rules;

namespace Cyrevio.GameLogic.Actions
{
    public static class CyrevioCak_PlayProgressCard_Merchant_GameAction
    {
        public static CommonContextId[] ValidContexts()
        {
            return new CommonContextId[] 
            { 
                CommonContextId.AsCyrevioId(CyrevioGameActionContextId.Cak_PlayProgressCard), 
            };
        }

        public static void GenerateAll(CommonGameState gameState, int playerId, ref List<CommonGameActionState> actions) {
            // Assumes ProgressCardState is set; other card types add nothing.
            if (gameState.CyrevioGameState.IntermediateState.ProgressCardState.PlayedProgressCard.AsProgressCard.CardType == ProgressCardType.Merchant)
            {
                var actionState = CommonGameActionState.CreateCyrevioAction(CyrevioGameActionId.Cak_PlayProgressCard_Merchant);
                actionState.PlayerId = playerId;
                // Candidates are built per player, so the player picks from this fixed list.
                actionState.CyrevioGameActionState.AsCandidates = CakProgressCardMerchantRule.CreateCandidates(gameState, playerId);
                actionState.CyrevioGameActionState.AsProgressCardType = ProgressCardType.Merchant;
                actions.Add(actionState);
            }
        }

        public static bool IsValid(CommonGameState gameState, CommonGameActionState actionState, bool validationBeforeApply, CommonHintCollection hints = null)
        {
            // Receives the whole CommonGameState and the action, with the flag forwarded
            // unchanged.
            return CakProgressCardMerchantRule.IsValid(gameState, actionState, validationBeforeApply);
        }

        public static void Apply(CommonGameState gameState, CommonGameActionState actionState) 
        {
            // PlayerId.Value throws if the action has no player; the clear below runs only if the
            // rule returns normally.
            CakProgressCardMerchantRule.Apply(gameState.CyrevioGameState, actionState.CyrevioGameActionState, actionState.PlayerId.Value);
            gameState.CyrevioGameState.IntermediateState.ProgressCardState = null;
        }

        public static ActionClassDelegate.ActionPlayType PlayType()
        {
            // Waits for the player's choice, and the context is left once the action is applied.
            return ActionClassDelegate.ActionPlayType.Player;
        }
        public static ActionClassDelegate.ContextExitCommands ContextCommandOnExit()
        {
            return ActionClassDelegate.ContextExitCommands.LeaveContextAfterAction;
        }
    }

}
