/*
 * Handles the Saboteur progress card for a given player. GenerateAll first asks
 * CakProgressCardSaboteurRule how many resources that player must hand over and adds nothing when
 * the count is zero. Otherwise it stores the count in an empty saboteur state for the player to
 * fill. IsValid and Apply go to the same rule, and Apply clears the progress-card state. Among the
 * player-driven card actions here, this is the only one whose exit command is None.
 */
using System.Collections.Generic;
using Common.GameLogic.Actions;
using Common.GameLogic.Model;
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Operations;
using Cyrevio.GameLogic.Rules;

namespace Cyrevio.GameLogic.Actions
{
    public static class CyrevioCak_PlayProgressCard_Saboteur_GameAction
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
            
            if (gameState.CyrevioGameState.IntermediateState.ProgressCardState.PlayedProgressCard.AsProgressCard.CardType == ProgressCardType.Saboteur)
            {
                // The count is computed for playerId; a result of 0 returns early, after the
                // card-type check has already passed, so that player gets no action.
                var resourcesToHandOver = CakProgressCardSaboteurRule.GetAmountOfResourcesToHandOver(gameState.CyrevioGameState, playerId);
                if (resourcesToHandOver == 0)
                    return;

                var actionState = CommonGameActionState.CreateCyrevioAction(CyrevioGameActionId.Cak_PlayProgressCard_Saboteur);
                actionState.PlayerId = playerId;
                actionState.CyrevioGameActionState.AsSaboteur = ProgressCardSaboteur_GameActionState.CreateEmpty();
                actionState.CyrevioGameActionState.AsProgressCardType = ProgressCardType.Saboteur;
                // Set after CreateEmpty so the new state carries the count from above, for example
                // 3 when the rule returns 3.
                actionState.CyrevioGameActionState.AsSaboteur.ResourcesToHandOver = resourcesToHandOver;
                actions.Add(actionState);
            }
        }

        public static bool IsValid(CommonGameState gameState, CommonGameActionState actionState, bool validationBeforeApply, CommonHintCollection hints = null)
        {
            return CakProgressCardSaboteurRule.IsValid(gameState.CyrevioGameState, actionState, validationBeforeApply);
        }

        public static void Apply(CommonGameState gameState, CommonGameActionState actionState) 
        {
            CakProgressCardSaboteurRule.Apply(gameState.CyrevioGameState, actionState);
            // Each applied Saboteur action clears the card state, while the context itself is not
            // left (see ContextCommandOnExit).
            gameState.CyrevioGameState.IntermediateState.ProgressCardState = null;
        }

        public static ActionClassDelegate.ActionPlayType PlayType()
        {
            return ActionClassDelegate.ActionPlayType.Player;
        }
        public static ActionClassDelegate.ContextExitCommands ContextCommandOnExit()
        {
            // None means this action does not request leaving the context.
            return ActionClassDelegate.ContextExitCommands.None;
        }
    }

}
