/*
 * Resolves the Warlord progress card in the play-progress-card context. GenerateAll adds one
 * action when the played card is a Warlord, filling it with the knight state from
 * CakKnightActivateRule.CreateKnightState and an empty resource-cost bundle. IsValid accepts the
 * action only from the match's active player. Apply runs the knight-activation rule for each
 * knight listed as possible, then clears the intermediate progress-card state.
 */
using Common.GameLogic.Actions;
using Common.GameLogic.Model;
using Cyrevio.GameLogic.Model;
using System.Collections.Generic;
using Cyrevio.GameLogic.Rules;
using UnityEngine;

namespace Cyrevio.GameLogic.Actions
{
  public static class CyrevioCak_PlayProgressCard_Warlord_GameAction
  {
    public static CommonContextId[] ValidContexts()
    {
      return new CommonContextId[] { CommonContextId.AsCyrevioId(CyrevioGameActionContextId.Cak_PlayProgressCard) };
    }
    public static void GenerateAll(CommonGameState gameState, int playerId, ref List<CommonGameActionState> actions)
    {
      if (gameState.CyrevioGameState.IntermediateState.ProgressCardState.PlayedProgressCard.AsProgressCard.CardType == ProgressCardType.Warlord)
      {
        var action = CommonGameActionState.CreateCyrevioAction(CyrevioGameActionId.Cak_PlayProgressCard_Warlord);
        action.PlayerId = playerId;
        action.CyrevioGameActionState.AsUsingKnight = CakKnightActivateRule.CreateKnightState(gameState, playerId);
        // This one bundle is passed to every CakKnightActivateRule.Apply call in Apply, so all
        // activations share the same cost object.
        action.CyrevioGameActionState.AsResourceCosts = CardBundleModel.CreateEmpty();

        action.CyrevioGameActionState.AsProgressCardType = ProgressCardType.Warlord;
        actions.Add(action);
      }
    }

    public static bool IsValid(CommonGameState gameState, CommonGameActionState actionState, bool validationBeforeApply, CommonHintCollection hints = null)
    {
      return gameState.CyrevioGameState.Match.GetActivePlayerId(gameState.CyrevioGameState) == actionState.PlayerId.Value;
    }
    public static void Apply(CommonGameState gameState, CommonGameActionState actionState)
    {    
      foreach(var knightPosition in actionState.CyrevioGameActionState.AsUsingKnight.PossibleKnights)
      {
        CakKnightActivateRule.Apply(actionState.PlayerId.Value, knightPosition, gameState.CyrevioGameState, actionState.CyrevioGameActionState.AsResourceCosts);
      }

      // This is set to null only after every listed knight has been handled. The GenerateAll
      // methods of this context read PlayedProgressCard through this state, so a new card must be
      // set before they run again.
      gameState.CyrevioGameState.IntermediateState.ProgressCardState = null;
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
