/*
 * Handles the Alchemist progress card inside its own dedicated context. GenerateAll creates one
 * action that already carries the dice state, built from the game's random generator, and tags it
 * with the Alchemist card type. IsValid defers to CakProgressCardAlchemistRule. Apply hands the
 * dice state to that rule and then clears the pending progress card state.
 */
using System.Collections.Generic;
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Rules;
using Common.GameLogic.Actions;
using Common.GameLogic.Model;

namespace Cyrevio.GameLogic.Actions
{
    public static class CyrevioCak_PlayProgressCard_Alchemist_GameAction
    {
        public static CommonContextId[] ValidContexts()
        {
            return new[]
            {
                CommonContextId.AsCyrevioId(CyrevioGameActionContextId.Cak_PlayProgressCard_Alchemist)
            };
        }

        public static void GenerateAll(CommonGameState gameState, int playerId, ref List<CommonGameActionState> actions)
        {
            var action = CommonGameActionState.CreateCyrevioAction(CyrevioGameActionId.Cak_PlayProgressCard_Alchemist);
            action.PlayerId = playerId;
            // The generator is seeded with the context's NextUniqueId, or 0 when that is unset.
            // The dice are therefore fixed at generation time and travel inside the action to
            // Apply.
            action.CyrevioGameActionState.AsSelectDices = CakProgressCardAlchemistRule.CreateDiceState(gameState.CreateRNG(gameState.ContextState.NextUniqueId.GetValueOrDefault(0)));
            action.CyrevioGameActionState.AsProgressCardType = ProgressCardType.Alchemist;
            actions.Add(action);
        }

        public static bool IsValid(CommonGameState gameState, CommonGameActionState actionState, bool validationBeforeApply, CommonHintCollection hints = null)
        {
            return CakProgressCardAlchemistRule.IsValid(gameState.CyrevioGameState, actionState.PlayerId.Value);
        }
        public static void Apply(CommonGameState gameState, CommonGameActionState actionState)
        {
            CakProgressCardAlchemistRule.Apply(gameState.CyrevioGameState, actionState.CyrevioGameActionState);
            // Cleared only after the rule has consumed the dice state, so no progress card is left
            // pending once the Alchemist play completes.
            gameState.CyrevioGameState.IntermediateState.ProgressCardState = null;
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
