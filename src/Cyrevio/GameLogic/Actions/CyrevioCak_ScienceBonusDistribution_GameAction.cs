/*
 * Lets a player pick a resource for the science bonus in its distribution context. GenerateAll
 * adds one action for the player that asks for exactly one resource, with an empty bundle for the
 * choice. CakScienceBonusDistributionRule checks the filled-in choice against the whole common
 * game state, then applies it to the Cyrevio state.
 */
using Common.GameLogic.Actions;
using Common.GameLogic.Model;
using Cyrevio.GameLogic.Model;
using System.Collections.Generic;
using Cyrevio.GameLogic.Rules;
using UnityEngine;

namespace Cyrevio.GameLogic.Actions
{
  public static class CyrevioCak_ScienceBonusDistribution_GameAction
  {
    public static CommonContextId[] ValidContexts()
    {
      return new[] { new CommonContextId() { CyrevioContextId = CyrevioGameActionContextId.Cak_ScienceBonusDistribution } };
    }
    public static void GenerateAll(CommonGameState gameState, int playerId, ref List<CommonGameActionState> actions)
    {
      var action = CommonGameActionState.CreateCyrevioAction(CyrevioGameActionId.Cak_ScienceBonusDistribution);
      action.PlayerId = playerId;
      action.CyrevioGameActionState.AsResourcesToChoose = ResourcesToChoose_GameActionState.CreateEmpty();
      // The number to choose is fixed at 1 here rather than read from the game state.
      // ChosenResources starts empty, so the player's pick becomes its only content.
      action.CyrevioGameActionState.AsResourcesToChoose.ResourcesToChoose = 1;
      action.CyrevioGameActionState.AsResourcesToChoose.ChosenResources = CardBundleModel.CreateEmpty();

      actions.Add(action);
    }

    public static bool IsValid(CommonGameState gameState, CommonGameActionState actionState, bool validationBeforeApply, CommonHintCollection hints = null)
    {
      return CakScienceBonusDistributionRule.IsValid(gameState, actionState);
    }
    public static void Apply(CommonGameState gameState, CommonGameActionState actionState)
    {
      CakScienceBonusDistributionRule.Apply(gameState.CyrevioGameState, actionState);
    }

    public static ActionClassDelegate.ActionPlayType PlayType()
    {
      return ActionClassDelegate.ActionPlayType.Player;
    }
    public static ActionClassDelegate.ContextExitCommands ContextCommandOnExit()
    {
      return ActionClassDelegate.ContextExitCommands.None;
    }
  }
}
