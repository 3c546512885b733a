/*
 * Builds a player's hand-over-to-robber step in the hand-over context. GenerateAll asks
 * BaseRobberRule.GetCaKAmountOfHandOverResources how many resources the player owes and stores
 * that count in an otherwise empty robbed-resources state. The player fills in the cards, IsValid
 * checks them against the stored count, and Apply passes the whole action to BaseRobberRule.Apply.
 */
using Cyrevio.GameLogic.Model;
using Common.GameLogic.Actions;
using Common.GameLogic.Model;
using System.Collections.Generic;
using Cyrevio.GameLogic.Rules;

namespace Cyrevio.GameLogic.Actions
{
  public static class CyrevioCak_Robber_HandOverResourcesToRobber_GameAction
  {
    public static CommonContextId[] ValidContexts()
    {
      return new CommonContextId[] { new CommonContextId() { CyrevioContextId= CyrevioGameActionContextId.Base_HandOverResourcesToRobber } };
    }
    public static void GenerateAll(CommonGameState gameState, int playerId, ref List<CommonGameActionState> actions)
    {
      // Unlike the wedding action, a count of zero still yields an action here.
      var amountOfResources = BaseRobberRule.GetCaKAmountOfHandOverResources(gameState.CyrevioGameState, playerId);

      var action = CommonGameActionState.CreateCyrevioAction(CyrevioGameActionId.Cak_Robber_HandOverResourcesToRobber);
      action.PlayerId = playerId;
      action.CyrevioGameActionState.AsRobbedResources = HandOverResourcesToRobber_GameActionState.CreateEmpty();
      action.CyrevioGameActionState.AsRobbedResources.ResourcesToHandOver = amountOfResources;

      actions.Add(action);
    }

    public static bool IsValid(CommonGameState gameState, CommonGameActionState actionState, bool validationBeforeApply, CommonHintCollection hints = null)
    {
      // The required count comes from the action itself, as set in GenerateAll, and is not
      // recomputed from the game state here.
      return BaseRobberRule.IsValidCaK(gameState.CyrevioGameState, actionState, validationBeforeApply, actionState.CyrevioGameActionState.AsRobbedResources.ResourcesToHandOver);
    }
    public static void Apply(CommonGameState gameState, CommonGameActionState actionState)
    {
      BaseRobberRule.Apply(gameState.CyrevioGameState, actionState);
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
