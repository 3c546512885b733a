/*
 * Lets a player use a knight on the robber in the in-turn context. GenerateAll adds one action for
 * the given player, with knight choices from CakKnightCheaseRobberRule.CreateKnightState. The
 * player fills in SelectedKnight, IsValid checks the choice through the same rule, and Apply
 * passes only that selected knight and the player to the rule.
 */
using Common.GameLogic.Actions;
using Common.GameLogic.Model;
using Cyrevio.GameLogic.Model;
using System.Collections.Generic;
using Cyrevio.GameLogic.Rules;

namespace Cyrevio.GameLogic.Actions
{
  public static class CyrevioCak_RemoveRobber_GameAction
  {
    public static CommonContextId[] ValidContexts()
    {
      return new CommonContextId[] { CommonContextId.AsCyrevioId(CyrevioGameActionContextId.Base_InTurn) };
    }
    public static void GenerateAll(CommonGameState gameState, int playerId, ref List<CommonGameActionState> actions)
    {
      // No precondition is checked here, so an action is added on every call. IsValid decides
      // whether the filled-in choice can be used.
      var action = CommonGameActionState.CreateCyrevioAction(CyrevioGameActionId.Cak_RemoveRobber);
      action.PlayerId = playerId;
      action.CyrevioGameActionState.AsUsingKnight = CakKnightCheaseRobberRule.CreateKnightState(gameState, playerId);
      actions.Add(action);
    }

    public static bool IsValid(CommonGameState gameState, CommonGameActionState actionState, bool validationBeforeApply, CommonHintCollection hints = null)
    {
      return CakKnightCheaseRobberRule.IsValid(actionState.PlayerId.Value, gameState.CyrevioGameState, actionState.CyrevioGameActionState);
    }
    public static void Apply(CommonGameState gameState, CommonGameActionState actionState)
    {
      CakKnightCheaseRobberRule.Apply(actionState.PlayerId.Value, actionState.CyrevioGameActionState.AsUsingKnight.SelectedKnight, gameState.CyrevioGameState);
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
