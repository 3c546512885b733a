/*
 * Exposes the Reiner action card as a single game action offered during the base dice-roll
 * context. GenerateAll builds one candidate per call and records which of the player's hand cards
 * the build rule currently allows to be played. Validation and application both go to
 * EOG_ActionCardReinerRule. The action is chosen by a player, and the context is left once it has
 * been applied.
 */
using System.Collections.Generic;
using Common.GameLogic.Actions;
using Common.GameLogic.Model;
using Rivals.GameLogic.Model;
using Rivals.GameLogic.Rules;

namespace Rivals.GameLogic.Actions
{
    public class RivalsEOG_ActionCardReiner_GameAction
    {
        public RivalsEOG_ActionCardReiner_GameAction()
        {
        }

        /// <summary>
        /// The only context in which this action is listed is the base dice-roll context.
        /// </summary>
        public static CommonContextId[] ValidContexts()
        {
            return new[] { CommonContextId.AsRivalsId(RivalsGameActionContextId.Base_RollDice) };
        }

        public static void GenerateAll(CommonGameState gameState, int playerID, ref List<CommonGameActionState> actions)
        {
            CommonGameActionState actionState = CommonGameActionState.CreateRivalsAction(RivalsGameActionId.EOG_ActionCardReiner);

            actionState.PlayerId = playerID;
            // The playable indices are computed at generation time, so they describe the state at
            // the moment the list was built.
            actionState.RivalsGameActionState.HandCardIndicesPossibleToBePlayed =
                BaseBuildHandCardRule.GetPlayableHandCardsIndices(gameState, playerID);

            actions.Add(actionState);
        }


        public static bool IsValid(CommonGameState gameState, CommonGameActionState action, bool validationBeforeApply,
                                   CommonHintCollection hints = null)
        {
            // The rule takes the action first and the state second, which is the reverse of the
            // order Apply passes them in.
            return EOG_ActionCardReinerRule.IsValid(action, gameState, validationBeforeApply);
        }

        public static void Apply(CommonGameState gameState, CommonGameActionState action)
        {
            // Apply expects PlayerId to be set, which GenerateAll always does for the candidates
            // it builds.
            EOG_ActionCardReinerRule.Apply(gameState, action.RivalsGameActionState, action.PlayerId.Value);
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
