/*
 * Offers the active player a single knight-move action in the in-turn context. GenerateAll builds
 * one candidate action whose knight state comes from CakKnightMoveRule.CreateKnightState. IsValid
 * and Apply pass the player id and the action state carried on the action back to that same rule.
 */
using System.Collections.Generic;
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Rules;
using Common.GameLogic.Actions;
using Common.GameLogic.Model;

namespace Cyrevio.GameLogic.Actions
{
    public static class CyrevioCak_MoveKnight_GameAction
    {
        public static CommonContextId[] ValidContexts()
        {
            return new[]
            {
                CommonContextId.AsCyrevioId(CyrevioGameActionContextId.Base_InTurn)
            };
        }

        public static void GenerateAll(CommonGameState gameState, int playerId, ref List<CommonGameActionState> actions)
        {
            var action = CommonGameActionState.CreateCyrevioAction(CyrevioGameActionId.Cak_MoveKnight);
            action.PlayerId = playerId;
            // The knight state is computed once, when the action is generated. IsValid and Apply
            // later receive it through CyrevioGameActionState instead of recomputing it from the
            // game state.
            action.CyrevioGameActionState.AsUsingKnight = CakKnightMoveRule.CreateKnightState(gameState, playerId);
            actions.Add(action);
        }

        public static bool IsValid(CommonGameState gameState, CommonGameActionState actionState, bool validationBeforeApply, CommonHintCollection hints = null)
        {
            // validationBeforeApply and hints are not consulted, so the same rule check runs
            // whether this is called before apply or at apply time.
            return CakKnightMoveRule.IsValid(actionState.PlayerId.Value, gameState.CyrevioGameState, actionState.CyrevioGameActionState);
        }

        public static void Apply(CommonGameState gameState, CommonGameActionState actionState)
        {
            CakKnightMoveRule.Apply(actionState.PlayerId.Value, actionState.CyrevioGameActionState, gameState.CyrevioGameState);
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
