/*
 * Rolls the dice in the turn-ended context. GenerateAll adds one action for the player, with a
 * dice state from BaseRollDiceRule.GenerateCakDiceState, and marks it as an auto-bot action.
 * IsValid asks BaseRollDiceRule whether this player may roll. Apply hands the carried action
 * state, along with the whole common game state, to BaseRollDiceRule.Apply.
 */
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Rules;
using Common.GameLogic.Actions;
using Common.GameLogic.Model;
using System.Collections.Generic;

namespace Cyrevio.GameLogic.Actions
{
  public static class CyrevioCaK_RollDice_GameAction
  {
    public static CommonContextId[] ValidContexts() { return new CommonContextId[] { CommonContextId.AsCyrevioId(CyrevioGameActionContextId.Base_TurnEnded) }; }
    public static void GenerateAll(CommonGameState gameState, int playerId, ref List<CommonGameActionState> actions)
    {      
      var action = CommonGameActionState.CreateCyrevioAction(CyrevioGameActionId.CaK_RollDice);
      action.PlayerId = playerId;
      // The dice state is built when the action is generated, and Apply receives it from the
      // action rather than getting any other dice input.
      action.CyrevioGameActionState.AsBaseRollDice = BaseRollDiceRule.GenerateCakDiceState(gameState);
      action.CyrevioGameActionState.IsAutoBotAction = true;

      actions.Add(action);
    }
    public static bool IsValid(CommonGameState gameState, CommonGameActionState actionState, bool validationBeforeApply, CommonHintCollection hints = null)
    {
      // The check takes only the player id and the Cyrevio state, not the carried dice state.
      return BaseRollDiceRule.IsValid(actionState.PlayerId.Value, gameState.CyrevioGameState);
    }
    public static void Apply(CommonGameState gameState, CommonGameActionState actionState)
    {
      BaseRollDiceRule.Apply(gameState, actionState.CyrevioGameActionState);
    }
    public static ActionClassDelegate.ActionPlayType PlayType() { return ActionClassDelegate.ActionPlayType.Player; }
    public static ActionClassDelegate.ContextExitCommands ContextCommandOnExit() { return ActionClassDelegate.ContextExitCommands.LeaveContextAfterAction; }
  }
}
