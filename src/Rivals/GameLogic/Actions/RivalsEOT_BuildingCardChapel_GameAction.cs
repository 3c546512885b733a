/*
 * Handles the chapel building's action in the context that protects against riots, using
 * EOT_ChapelRule for validation and apply. GenerateAll adds one action per call carrying only its
 * id and no setup call, so the payload is whatever CreateRivalsAction produced. Unlike the other
 * actions in these files, it reports Automatically instead of Player as its play type.
 */
using System.Collections.Generic;
using Common.GameLogic.Actions;
using Common.GameLogic.Model;
using Rivals.GameLogic.Model;
using Rivals.GameLogic.Rules;
using UnityEngine;

namespace Rivals.GameLogic.Actions
{
    public static class RivalsEOT_BuildingCardChapel_GameAction
    {
        public static CommonContextId[] ValidContexts()
        {
            return new[] { CommonContextId.AsRivalsId(RivalsGameActionContextId.EOT_ChapelProtectsFromRiots) };
        }

        public static void GenerateAll(CommonGameState gameState, int playerID, ref List<CommonGameActionState> actions)
        {
            var action = CommonGameActionState.CreateRivalsAction(RivalsGameActionId.EOT_BuildingCardChapel);
            action.PlayerId = playerID;
            // No rule setup runs here, so IsValid and Apply must work with a payload that has not
            // been filled in.
            actions.Add(action);
        }


        public static bool IsValid(CommonGameState gameState, CommonGameActionState action, bool validationBeforeApply, CommonHintCollection hints = null)
        {
            return EOT_ChapelRule.IsValid(action, gameState, validationBeforeApply);
        }

        public static void Apply(CommonGameState gameState, CommonGameActionState action)
        {
            // Apply unwraps PlayerId, which GenerateAll always sets.
            EOT_ChapelRule.Apply(gameState, action.RivalsGameActionState, action.PlayerId.Value);
        }

        public static ActionClassDelegate.ActionPlayType PlayType()
        {
            return ActionClassDelegate.ActionPlayType.Automatically;
        }

        public static ActionClassDelegate.ContextExitCommands ContextCommandOnExit()
        {
            return ActionClassDelegate.ContextExitCommands.None;
        }
    }
}
