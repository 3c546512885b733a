/*
 * Fills in one player's starting inventory in the setup-inventory context, played automatically.
 * GenerateAll adds one action for the given player with no extra state, and IsValid accepts every
 * action. Apply runs three rules in order for that player on the Cyrevio state.
 */
using System.Collections.Generic;
using Cyrevio.GameLogic.Model;
using Common.GameLogic.Actions;
using Common.GameLogic.Model;
using Cyrevio.GameLogic.Rules;

namespace Cyrevio.GameLogic.Actions
{
  public static class CyrevioCak_SetupPlayerInventory_GameAction
  {
    public static CommonContextId[] ValidContexts()
    {
      return new[] {new CommonContextId() { CyrevioContextId = CyrevioGameActionContextId.Base_SetupPlayerInventory } };
    }
    public static void GenerateAll(CommonGameState gameState, int playerId, ref List<CommonGameActionState> actions)
    {
      var action = CommonGameActionState.CreateCyrevioAction(CyrevioGameActionId.Cak_SetupPlayerInventory);
      action.PlayerId = playerId;

      actions.Add(action);
    }

    public static bool IsValid(CommonGameState gameState, CommonGameActionState actionState, bool validationBeforeApply, CommonHintCollection hints = null)
    {
      return true;
    }
    public static void Apply(CommonGameState gameState, CommonGameActionState actionState)
    {
      // The order is base inventory first, then this variant's inventory rule, then statistics.
      // Statistics are therefore set up only after both inventory rules have run.
      BaseSetupPlayerInventoryRule.SetupPlayerInventory(actionState.PlayerId.Value, gameState.CyrevioGameState);
      CakSetupPlayerInventoryRule.SetupPlayerInventory(actionState.PlayerId.Value, gameState.CyrevioGameState);
      BaseSetupPlayerInventoryRule.SetupStatistics(actionState.PlayerId.Value, gameState.CyrevioGameState);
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
