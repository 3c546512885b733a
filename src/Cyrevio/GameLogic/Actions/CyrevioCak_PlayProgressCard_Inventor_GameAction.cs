/*
 * Offers, checks and applies the Inventor progress card while the Cak_PlayProgressCard context is
 * active. GenerateAll adds one action only when the played card is an Inventor. Its candidates are
 * seeded from IntermediateState.FirstSelectedValueChip. IsValid and Apply defer to
 * CakProgressCardInventorRule. Apply keeps the progress-card state and the stored chip until the
 * rule reports ReadyToSwap, so one application can leave the card still pending.
 */
using System.Collections.Generic;
using Common.GameLogic.Actions;
using Common.GameLogic.Model;
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Rules;

namespace Cyrevio.GameLogic.Actions
{
    public static class CyrevioCak_PlayProgressCard_Inventor_GameAction
    {
        public static CommonContextId[] ValidContexts()
        {
            return new CommonContextId[] 
            { 
                CommonContextId.AsCyrevioId(CyrevioGameActionContextId.Cak_PlayProgressCard), 
            };
        }


        public static void GenerateAll(CommonGameState gameState, int playerId, ref List<CommonGameActionState> actions) {
           
            // Reads ProgressCardState with no null check, so this relies on a card being in play;
            // any other card type adds nothing.
            if (gameState.CyrevioGameState.IntermediateState.ProgressCardState.PlayedProgressCard.AsProgressCard.CardType == ProgressCardType.Inventor) {
                var actionState = CommonGameActionState.CreateCyrevioAction(CyrevioGameActionId.Cak_PlayProgressCard_Inventor);
                actionState.PlayerId = playerId;

                // Passes the chip stored by an earlier application, which Apply resets to null
                // once the swap is ready, so the candidates can reflect that earlier pick.
                actionState.CyrevioGameActionState.AsCandidates = 
                    CakProgressCardInventorRule.CreateCandidates(gameState, gameState.CyrevioGameState.IntermediateState.FirstSelectedValueChip);

                actionState.CyrevioGameActionState.AsProgressCardType = ProgressCardType.Inventor;
                actions.Add(actionState);
            }
        }

        public static bool IsValid(CommonGameState gameState, CommonGameActionState actionState, bool validationBeforeApply, CommonHintCollection hints = null)
        {
            // Only the player id reaches the rule; the candidates chosen in the action state are
            // not passed here.
            return CakProgressCardInventorRule.IsValid(gameState, actionState.PlayerId.Value);
        }

        public static void Apply(CommonGameState gameState, CommonGameActionState actionState) 
        {
            CakProgressCardInventorRule.Apply(gameState.CyrevioGameState, actionState);
            // The card state and the stored chip are cleared together, and only once the rule
            // reports the swap is ready; otherwise both stay for the next generation.
            if (CakProgressCardInventorRule.ReadyToSwap(gameState.CyrevioGameState, actionState.CyrevioGameActionState))
            {
                gameState.CyrevioGameState.IntermediateState.ProgressCardState = null;
                gameState.CyrevioGameState.IntermediateState.FirstSelectedValueChip = null;
            }
        }

        public static ActionClassDelegate.ActionPlayType PlayType()
        {
            // Needs a player choice, and the context is left after each application, even when the
            // swap is not yet ready.
            return ActionClassDelegate.ActionPlayType.Player;
        }
        public static ActionClassDelegate.ContextExitCommands ContextCommandOnExit()
        {
            return ActionClassDelegate.ContextExitCommands.LeaveContextAfterAction;
        }
    }

}
