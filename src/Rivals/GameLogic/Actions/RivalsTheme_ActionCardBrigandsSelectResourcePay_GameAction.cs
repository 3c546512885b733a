/*
 * Lets a player choose a resource to pay in the Brigands action card's pay context. GenerateAll
 * makes one candidate, which EOGActionCardBrigandsRule sets up using the full game state and
 * action. The same rule validates it, and its ApplyBrigandsPay carries out the payment before the
 * context is left.
 */
using Common.GameLogic.Actions;
using Common.GameLogic.Model;
using Rivals.GameLogic.Model;
using Rivals.GameLogic.Rules;
using System.Collections.Generic;

namespace Rivals.GameLogic.Actions
{

    /// <summary>
    /// Represents the action for selecting a resource to pay for in the Brigands action card.
    /// </summary>
    public class RivalsTheme_ActionCardBrigandsSelectResourcePay_GameAction
    {
        /// <summary>
        /// Instances hold no state; every other member is static.
        /// </summary>
        public RivalsTheme_ActionCardBrigandsSelectResourcePay_GameAction()
        {
        }

        public static CommonContextId[] ValidContexts()
        {
            return new[]
            {
                CommonContextId.AsRivalsId(RivalsGameActionContextId.Theme_ActionCardBrigandsPay)
            };
        }

        public static void GenerateAll(CommonGameState gameState, int playerID, ref List<CommonGameActionState> actions)
        {
            var action = CommonGameActionState.CreateRivalsAction(RivalsGameActionId.Theme_ActionCardBrigandsSelectResourcePay);
            action.PlayerId = playerID;
            // Setup receives the whole CommonGameActionState rather than only its Rivals part, and
            // runs before the candidate is added.
            EOGActionCardBrigandsRule.SetupBrigandsPayAction(gameState, action, playerID);
            actions.Add(action);
        }

        public static bool IsValid(CommonGameState gameState, CommonGameActionState action, bool validationBeforeApply, CommonHintCollection hints = null)
        {
            return EOGActionCardBrigandsRule.IsValidBrigandsPay(action, gameState, validationBeforeApply);
        }

        public static void Apply(CommonGameState gameState, CommonGameActionState action)
        {
            // Apply gets the full CommonGameState along with the Rivals action state.
            EOGActionCardBrigandsRule.ApplyBrigandsPay(gameState, action.RivalsGameActionState, action.PlayerId.Value);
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
