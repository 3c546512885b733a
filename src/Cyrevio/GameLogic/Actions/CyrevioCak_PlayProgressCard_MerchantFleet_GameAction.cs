/*
 * Handles the Merchant Fleet progress card. GenerateAll adds one action whose merchant-fleet state
 * starts empty for the player to fill. IsValid passes it, with the validationBeforeApply flag, to
 * CakProgressCardMerchantFleetRule. Apply lets that rule update the game and then clears the
 * progress-card state. ValidContexts names Cak_PlayProgressCard by setting CyrevioContextId in an
 * object initializer.
 */
using System.Collections.Generic;
using Common.GameLogic.Actions;
using Common.GameLogic.Model;
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Operations;
using Cyrevio.GameLogic.Rules;

namespace Cyrevio.GameLogic.Actions
{
    public static class CyrevioCak_PlayProgressCard_MerchantFleet_GameAction
    {
        public static CommonContextId[] ValidContexts()
        {
            return new CommonContextId[] 
            { 
                 new CommonContextId() 
                 {
                    CyrevioContextId = CyrevioGameActionContextId.Cak_PlayProgressCard
                 }
            };
        }

        public static void GenerateAll(CommonGameState gameState, int playerId, ref List<CommonGameActionState> actions) {
            // Assumes ProgressCardState is set; other card types add nothing.
            if (gameState.CyrevioGameState.IntermediateState.ProgressCardState.PlayedProgressCard.AsProgressCard.CardType == ProgressCardType.MerchantFleet)
            {
                var actionState = CommonGameActionState.CreateCyrevioAction(CyrevioGameActionId.Cak_PlayProgressCard_MerchantFleet);
                actionState.PlayerId = playerId;
                // Starts empty; nothing is precomputed, so the selection comes entirely from the
                // player.
                actionState.CyrevioGameActionState.AsMerchantFleet = ProgressCardMerchantFleet_GameActionState.CreateEmpty();
                actionState.CyrevioGameActionState.AsProgressCardType = ProgressCardType.MerchantFleet;
                actions.Add(actionState);
            }
        }

        public static bool IsValid(CommonGameState gameState, CommonGameActionState actionState, bool validationBeforeApply, CommonHintCollection hints = null)
        {
            // The flag is forwarded unchanged; this wrapper does not inspect it.
            return CakProgressCardMerchantFleetRule.IsValid(gameState.CyrevioGameState, actionState, validationBeforeApply);
        }

        public static void Apply(CommonGameState gameState, CommonGameActionState actionState) 
        {
            CakProgressCardMerchantFleetRule.Apply(gameState.CyrevioGameState, actionState);
            // Runs after the rule, ending the card play after one application.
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
