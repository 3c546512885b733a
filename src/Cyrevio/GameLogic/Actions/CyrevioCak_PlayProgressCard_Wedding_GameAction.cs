/*
 * Asks a player to hand over resources for the Wedding progress card in the play-progress-card
 * context. GenerateAll first gets from CakProgressCardWeddingRule how many resources this player
 * must hand over and skips the player when that count is zero. IsValid and Apply pass the player's
 * filled-in choice to the same rule. Apply then clears the intermediate progress-card state.
 */
using Common.GameLogic.Actions;
using Common.GameLogic.Model;
using Cyrevio.GameLogic.Model;
using System.Collections.Generic;
using Cyrevio.GameLogic.Rules;

namespace Cyrevio.GameLogic.Actions
{
  public static class CyrevioCak_PlayProgressCard_Wedding_GameAction
  {
    public static CommonContextId[] ValidContexts()
    {
      return new[] { new CommonContextId() { CyrevioContextId = CyrevioGameActionContextId.Cak_PlayProgressCard } };
    }
    public static void GenerateAll(CommonGameState gameState, int playerId, ref List<CommonGameActionState> actions)
    {
      if (gameState.CyrevioGameState.IntermediateState.ProgressCardState.PlayedProgressCard.AsProgressCard.CardType == ProgressCardType.Wedding)
      {
        var amountOfResources = CakProgressCardWeddingRule.GetAmountOfResourcesToHandOver(gameState.CyrevioGameState, playerId);

        // A player who owes nothing gets no action, so with a count of 0 the caller's list is left
        // unchanged.
        if (amountOfResources == 0)
        {
          return;
        }

        var action = CommonGameActionState.CreateCyrevioAction(CyrevioGameActionId.Cak_PlayProgressCard_Wedding);
        action.PlayerId = playerId;
        action.CyrevioGameActionState.AsWedding = ProgressCardWedding_GameActionState.CreateEmpty();
        action.CyrevioGameActionState.AsWedding.ResourcesToHandOver = amountOfResources;

        action.CyrevioGameActionState.AsProgressCardType = ProgressCardType.Wedding;
        actions.Add(action);
      }
    }

    public static bool IsValid(CommonGameState gameState, CommonGameActionState actionState, bool validationBeforeApply, CommonHintCollection hints = null)
    {
      return CakProgressCardWeddingRule.IsValid(gameState.CyrevioGameState, actionState, validationBeforeApply);
    }
    public static void Apply(CommonGameState gameState, CommonGameActionState actionState)
    {      
      CakProgressCardWeddingRule.Apply(gameState.CyrevioGameState, actionState);
      // The rule receives the game state before the card is cleared. After this, GenerateAll here
      // would need a newly played card, since it reads PlayedProgressCard.
      gameState.CyrevioGameState.IntermediateState.ProgressCardState = null;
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
