/*
 * Generates the knight-removal step in the replace-knight context as a System-type action. It
 * shares that context with CyrevioCak_ReplaceKnight_GameAction. GenerateAll builds one action
 * whose candidates come from CakReplaceKnightRule.CreateRemoveKnightState. IsValid and Apply work
 * from that action state, and Apply also hands the Cyrevio game state to ApplyRemoveKnight.
 */
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Rules;
using Common.GameLogic.Actions;
using Common.GameLogic.Model;
using System.Collections.Generic;

namespace Cyrevio.GameLogic.Actions
{
  public static class CyrevioCak_RemoveKnight_GameAction
  {
    public static CommonContextId[] ValidContexts()
    {
      return new CommonContextId[] { CommonContextId.AsCyrevioId(CyrevioGameActionContextId.Cak_ReplaceKnight) };
    }
    public static void GenerateAll(CommonGameState gameState, int playerId, ref List<CommonGameActionState> actions)
    {
      var action = CommonGameActionState.CreateCyrevioAction(CyrevioGameActionId.Cak_RemoveKnight);
      // The candidates are built from the game state alone; the playerId argument is not passed
      // on. The replace action, by contrast, passes the player to CreateReplaceKnightState.
      action.CyrevioGameActionState.AsCandidates = CakReplaceKnightRule.CreateRemoveKnightState(gameState);

      actions.Add(action);
    }

    public static bool IsValid(CommonGameState gameState, CommonGameActionState actionState, bool validationBeforeApply, CommonHintCollection hints = null)
    {
      // The check receives only the action's state, not the game state.
      return CakReplaceKnightRule.IsRemoveValid(actionState.CyrevioGameActionState);
    }
    public static void Apply(CommonGameState gameState, CommonGameActionState actionState)
    {
      CakReplaceKnightRule.ApplyRemoveKnight(actionState.CyrevioGameActionState, gameState.CyrevioGameState);
    }

    public static ActionClassDelegate.ActionPlayType PlayType()
    {
      return ActionClassDelegate.ActionPlayType.System;
    }
    public static ActionClassDelegate.ContextExitCommands ContextCommandOnExit()
    {
      return ActionClassDelegate.ContextExitCommands.LeaveContextAfterAction;
    }
  }
}
