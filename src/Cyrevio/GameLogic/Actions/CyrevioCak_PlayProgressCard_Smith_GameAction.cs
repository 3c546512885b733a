/*
 * Handles the Smith progress card, which can run knight upgrades over several applications.
 * GenerateAll builds a knight state with CakKnightUpgradeRule and adds empty candidates and costs.
 * IsValid and Apply go to the same rule. After each Apply, RepeatsLeft is decremented. The play
 * ends, clearing ProgressCardState and WasPlayedOnce, when no repeats remain or no knight is left
 * to choose; otherwise WasPlayedOnce is set true and the card stays active.
 */
using System.Collections.Generic;
using Common.GameLogic.Actions;
using Common.GameLogic.Model;
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Operations;
using Cyrevio.GameLogic.Rules;

namespace Cyrevio.GameLogic.Actions
{
    public static class CyrevioCak_PlayProgressCard_Smith_GameAction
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
            if (gameState.CyrevioGameState.IntermediateState.ProgressCardState.PlayedProgressCard.AsProgressCard.CardType == ProgressCardType.Smith)
            {
                var actionState = CommonGameActionState.CreateCyrevioAction(CyrevioGameActionId.Cak_PlayProgressCard_Smith);
                actionState.PlayerId = playerId;
                // The knight state is built for this player, while candidates and costs start
                // empty for the player to fill.
                actionState.CyrevioGameActionState.AsUsingKnight = CakKnightUpgradeRule.CreateKnightState(gameState.CyrevioGameState, playerId);
                actionState.CyrevioGameActionState.AsCandidates = CandidateSelection_GameActionState.CreateEmpty();
                actionState.CyrevioGameActionState.AsResourceCosts = CardBundleModel.CreateEmpty();


                actionState.CyrevioGameActionState.AsProgressCardType = ProgressCardType.Smith;
                actions.Add(actionState);
            }
        }

        public static bool IsValid(CommonGameState gameState, CommonGameActionState actionState, bool validationBeforeApply, CommonHintCollection hints = null)
        {
            // The argument order differs from Apply: the player id first, then the game state,
            // then the action's Cyrevio state.
            return CakKnightUpgradeRule.IsSmithValid(actionState.PlayerId.Value, gameState.CyrevioGameState, actionState.CyrevioGameActionState);
        }

        public static void Apply(CommonGameState gameState, CommonGameActionState actionState)
        {
            CakKnightUpgradeRule.Apply(actionState, gameState.CyrevioGameState);
            // The list is taken after the upgrade has been applied, so it counts only the knights
            // still possible for another one.
            var knightActive = CakKnightUpgradeRule.CreatePossibleKnightList(gameState.CyrevioGameState, actionState.PlayerId.Value);
            // The decrement comes before the check. With RepeatsLeft at 2, the first Apply leaves
            // 1 and keeps the card if a knight remains; the second leaves 0 and ends the play.
            gameState.CyrevioGameState.IntermediateState.ProgressCardState.RepeatsLeft--;
            // Either condition ends the card; <= 0 also catches a counter that was already 0 or
            // below before this Apply.
            if (gameState.CyrevioGameState.IntermediateState.ProgressCardState.RepeatsLeft <= 0 || knightActive.Count == 0)
            {
                gameState.CyrevioGameState.IntermediateState.ProgressCardState = null;
                // WasPlayedOnce is reset to null, not false, when the play ends.
                gameState.CyrevioGameState.IntermediateState.WasPlayedOnce = null;
            }
            else
            {
                // Marks that at least one application has happened while the card continues.
                gameState.CyrevioGameState.IntermediateState.WasPlayedOnce = true;
            }
        }

        public static ActionClassDelegate.ActionPlayType PlayType()
        {
            // The context is left after each application, even when the card continues.
            return ActionClassDelegate.ActionPlayType.Player;
        }
        public static ActionClassDelegate.ContextExitCommands ContextCommandOnExit()
        {
            return ActionClassDelegate.ContextExitCommands.LeaveContextAfterAction;
        }
    }

}
