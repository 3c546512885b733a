/*
 * Lets a player decline to play Sebastian in any of three Sebastian-protection contexts: feud,
 * fraternal feud or riots. GenerateAll adds one bare action for the player. The Sebastian rule's
 * cancel check decides whether the action is playable, and CancelSebastian carries out the
 * cancellation. The class is not static, but all of its members are.
 */
namespace Rivals.GameLogic.Actions
{
    using Common.GameLogic.Actions;
    using Common.GameLogic.Model;
    using Model;
    using Rules;
    using System.Collections.Generic;

    public class RivalsEOT_ActionCardSebastianCancel_GameAction
    {
        public static CommonContextId[] ValidContexts()
        {
            return new[] {
                CommonContextId.AsRivalsId(RivalsGameActionContextId.EOT_SebastianProtectsFromFeud), 
                CommonContextId.AsRivalsId(RivalsGameActionContextId.EOT_SebastianProtectsFromFraternalFeud), 
				CommonContextId.AsRivalsId(RivalsGameActionContextId.EOT_SebastianProtectsFromRiots) };
        }

        public static void GenerateAll(CommonGameState gameState, int playerID, ref List<CommonGameActionState> actions)
        {
            var action = CommonGameActionState.CreateRivalsAction(RivalsGameActionId.EOT_ActionCardSebastianCancel);
            action.PlayerId = playerID;

            actions.Add(action);
        }

        public static bool IsValid(
            CommonGameState gameState,
            CommonGameActionState action,
            bool validationBeforeApply,
            CommonHintCollection hints = null)
        {
            // Unlike the other actions in these files, this one does not forward
            // validationBeforeApply, so the same check is made whether or not the action is about
            // to be applied.
            return EOT_ActionCardSebastianRule.IsValidSebastianCancelPlayable(action, gameState);
        }

        public static void Apply(
            CommonGameState gameState,
            CommonGameActionState action)
        {
            EOT_ActionCardSebastianRule.CancelSebastian(gameState, action.RivalsGameActionState, action.PlayerId.Value);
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
