/*
 * Sets up a new game in the start-game context as a System-type action. GenerateAll adds one
 * action assigned to the match's overall active player, and IsValid accepts every action. Apply
 * runs the base start-game rule and then initialises metropols.
 */
using System.Collections.Generic;
using Cyrevio.GameLogic.Model;
using Common.GameLogic.Actions;
using Common.GameLogic.Model;
using Cyrevio.GameLogic.Rules;
using UnityEngine;

namespace Cyrevio.GameLogic.Actions
{
  public static class CyrevioCak_SetupGame_GameAction
  {
    public static CommonContextId[] ValidContexts()
    {
      return new[] { new CommonContextId() { CyrevioContextId = CyrevioGameActionContextId.Base_StartGame } };
    }
    public static void GenerateAll(CommonGameState gameState, int playerId, ref List<CommonGameActionState> actions)
    {
      var action = CommonGameActionState.CreateCyrevioAction(CyrevioGameActionId.Cak_SetupGame);
      // The playerId argument is not used; the action is tied to GetActivePlayerIdOverall instead.
      action.PlayerId = gameState.CyrevioGameState.Match.GetActivePlayerIdOverall(gameState.CyrevioGameState);

      actions.Add(action);
    }

    public static bool IsValid(CommonGameState gameState, CommonGameActionState actionState, bool validationBeforeApply, CommonHintCollection hints = null)
    {
      return true;
    }
    public static void Apply(CommonGameState gameState, CommonGameActionState actionState)
    {
      // This runs before InitializeMetropols, which receives the common game state rather than the
      // Cyrevio state.
      BaseStartGameRule.Apply(gameState.CyrevioGameState);
      CakBuildMetropolRule.InitializeMetropols(gameState);
    }

    public static ActionClassDelegate.ActionPlayType PlayType()
    {
      return ActionClassDelegate.ActionPlayType.System;
    }
    public static ActionClassDelegate.ContextExitCommands ContextCommandOnExit()
    {
      return ActionClassDelegate.ContextExitCommands.None;
    }
  }
}
