/*
 * Generates, validates and applies the card-selection action of the fraternal-feud event card,
 * with BaseEventcardFraternalFeudsRule doing the real work. GenerateAll adds one action per call.
 * Setup gets the whole wrapper after PlayerId is set rather than a separate id. The class derives
 * from MonoBehaviour, yet all its members are static and are called without an instance. After the
 * action is played it reports LeaveContextAfterAction.
 */
using System.Collections.Generic;
using Common.GameLogic.Actions;
using Common.GameLogic.Model;
using Rivals.GameLogic.Model;
using Rivals.GameLogic.Rules;
using UnityEngine;

namespace Rivals.GameLogic.Actions
{
    public class RivalsBase_EventCardFraternalFeudsSelectCards_GameAction : MonoBehaviour
    {
        public static CommonContextId[] ValidContexts()
        {
            return new[] { CommonContextId.AsRivalsId(RivalsGameActionContextId.Base_EventCardFraternalFeud) };
        }

        public static void GenerateAll (CommonGameState gameState, int playerID, ref List<CommonGameActionState> actions)
        {
            var action = CommonGameActionState.CreateRivalsAction(RivalsGameActionId.Base_EventCardFraternalFeudsSelectCards);
            action.PlayerId = playerID;
            BaseEventcardFraternalFeudsRule.Setup(action, gameState);
            actions.Add(action);
        }

        public static bool IsValid(CommonGameState gameState, CommonGameActionState actionState, bool validationBeforeApply, CommonHintCollection hints = null)
        {
            // Validation is fully delegated, with the flag passed through unchanged.
            return BaseEventcardFraternalFeudsRule.IsValid(actionState, gameState, validationBeforeApply);
        }
        
        public static void Apply(CommonGameState gameState, CommonGameActionState actionState)
        {
            // Apply gets the Rivals sub-state and the full wrapper, so the rule reads the player
            // and payload from the action itself.
            BaseEventcardFraternalFeudsRule.Apply(gameState.RivalsGameState, actionState);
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
