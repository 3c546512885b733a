/*
 * Turns the Brigands action card into two game actions with the same static members as the other
 * card actions. The Enter action is offered in the base action phase, checked by the Brigands
 * enter rule and applied by the shared simple-card enter rule. The resource-gain action is offered
 * only in the Brigands gain context, where the Brigands rule prepares it, checks it and applies
 * it. Both are player actions that leave their context once applied.
 */
using System.Collections.Generic;
using Common.GameLogic.Actions;
using Common.GameLogic.Model;
using Rivals.GameLogic.Model;
using Rivals.GameLogic.Rules;

namespace Rivals.GameLogic.Actions
{
    /// <summary>
    /// This is the Enter half of the Brigands card, offered during the base action phase.
    /// </summary>
    public class RivalsTheme_ActionCardBrigandsEnter_GameAction
    {
        public RivalsTheme_ActionCardBrigandsEnter_GameAction()
        {
        }

        public static CommonContextId[] ValidContexts()
        {
            return new[] { CommonContextId.AsRivalsId(RivalsGameActionContextId.Base_ActionPhase) };
        }

        public static void GenerateAll(CommonGameState gameState, int playerID, ref List<CommonGameActionState> actions)
        {
            CommonGameActionState actionState =
                CommonGameActionState.CreateRivalsAction(RivalsGameActionId.Theme_ActionCardBrigandsEnter);

            // Only the player is set; the Enter candidate gets no setup and no hand card.
            actionState.PlayerId = playerID;
            
            actions.Add(actionState);
        }

        public static bool IsValid(CommonGameState gameState, CommonGameActionState action, bool validationBeforeApply,
                                   CommonHintCollection hints = null)
        {
            // The Brigands rule's enter check decides whether the card can be entered.
            return EOGActionCardBrigandsRule.IsValidBrigandsEnter(action, gameState, validationBeforeApply);
        }

        public static void Apply(CommonGameState gameState, CommonGameActionState action)
        {
            // The Enter step is applied by the shared simple-card enter rule used by the other
            // card Enter actions.
            BaseSharedRules.ApplySimpleActionCardEnter(gameState, action.RivalsGameActionState, action.PlayerId.Value);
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


    /// <summary>
    /// This is the resource-gain half of the Brigands card, listed only under the Brigands gain
    /// context.
    /// </summary>
    public class RivalsTheme_ActionCardBrigandsSelectResourceGain_GameAction
    {
        public RivalsTheme_ActionCardBrigandsSelectResourceGain_GameAction()
        {
        }

        public static CommonContextId[] ValidContexts()
        {
            return new[] { CommonContextId.AsRivalsId(RivalsGameActionContextId.Theme_ActionCardBrigandsGain) };
        }

        public static void GenerateAll(CommonGameState gameState, int playerID, ref List<CommonGameActionState> actions)
        {
            CommonGameActionState actionState = CommonGameActionState.CreateRivalsAction(RivalsGameActionId.Theme_ActionCardBrigandsSelectResourceGain);

            actionState.PlayerId = playerID;
            
            // Setup prepares the gain for this player, and unlike the EOP play actions, no hand
            // card index is copied in afterwards.
            EOGActionCardBrigandsRule.SetupBrigandsGainAction(gameState, actionState, playerID);

            actions.Add(actionState);
        }


        public static bool IsValid(CommonGameState gameState, CommonGameActionState action, bool validationBeforeApply,
                                   CommonHintCollection hints = null)
        {
            return EOGActionCardBrigandsRule.IsValidBrigandsGain(action, gameState, validationBeforeApply);
        }

        public static void Apply(CommonGameState gameState, CommonGameActionState action)
        {
            // The gain is applied by the Brigands rule, using the Rivals part of the action and
            // PlayerId.Value, which GenerateAll sets.
            EOGActionCardBrigandsRule.ApplyBrigandsGain(gameState, action.RivalsGameActionState, action.PlayerId.Value);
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
