/*
 * Shuffles the progress-card stacks in the shuffle context as a System-type action. GenerateAll
 * builds one action for the overall active player, carrying a shuffle state made by
 * CakShuffleProgressCardStacksRule.CreateShuffleState. IsValid accepts every action, and Apply
 * hands that same prepared state to the rule's Apply. Unlike the other classes in this document,
 * the class is not declared static, though all its members are.
 */
using System.Collections.Generic;
using Cyrevio.GameLogic.Model;
using Common.GameLogic.Actions;
using Common.GameLogic.Model;
using Cyrevio.GameLogic.Rules;

namespace Cyrevio.GameLogic.Actions
{
  public class CyrevioCak_ShuffleProgressCardStacks_GameAction
  {
    public static CommonContextId[] ValidContexts()
    {
      return new[] { new CommonContextId() { CyrevioContextId  = CyrevioGameActionContextId.Base_ShuffleDevCardStack } };
    }
    public static void GenerateAll(CommonGameState gameState, int playerId, ref List<CommonGameActionState> actions)
    {
      var action = CommonGameActionState.CreateCyrevioAction(CyrevioGameActionId.Cak_ShuffleProgressCardStacks);
      action.PlayerId = gameState.CyrevioGameState.Match.GetActivePlayerIdOverall(gameState.CyrevioGameState);
      // The shuffle state is created when the action is generated and travels with it, so Apply
      // works from that stored state instead of building a new one.
      action.CyrevioGameActionState.AsShuffleProgressCards = CakShuffleProgressCardStacksRule.CreateShuffleState(gameState);

      actions.Add(action);
    }

    public static bool IsValid(CommonGameState gameState, CommonGameActionState actionState, bool validationBeforeApply, CommonHintCollection hints = null)
    {
      return true;
    }

    public static void Apply(CommonGameState gameState, CommonGameActionState actionState)
    {
      CakShuffleProgressCardStacksRule.Apply(gameState.CyrevioGameState, actionState.CyrevioGameActionState);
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
