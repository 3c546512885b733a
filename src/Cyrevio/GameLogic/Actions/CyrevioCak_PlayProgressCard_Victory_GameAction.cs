/*
 * Plays a victory progress card without player input in the victory-card context. GenerateAll asks
 * CakPlayProgressCardRule for the player's victory card and, if one is found, builds a play-card
 * action that carries a copy of that card and its Id. Apply then passes only that Id and the
 * player to CakPlayProgressCardRule.PlayCard. IsValid accepts every action.
 */
using System.Collections.Generic;
using Cyrevio.GameLogic.Model;
using Common.GameLogic.Actions;
using Common.GameLogic.Model;
using Cyrevio.GameLogic.Rules;

namespace Cyrevio.GameLogic.Actions
{
  public static class CyrevioCak_PlayProgressCard_Victory_GameAction
  {
    public static CommonContextId[] ValidContexts()
    {
      return new[] { CommonContextId.AsCyrevioId(CyrevioGameActionContextId.Cak_PlayVictoryCard) };
    }
    public static void GenerateAll(CommonGameState gameState, int playerId, ref List<CommonGameActionState> actions)
    {
      var progressCard = CakPlayProgressCardRule.GetVictoryProgressCards(gameState.CyrevioGameState, playerId);

      // A null result means the rule found no victory card for this player, and no action is
      // added.
      if (progressCard != null)
      {
        var action = CommonGameActionState.CreateCyrevioAction(CyrevioGameActionId.Cak_PlayProgressCard_Victory);
        action.PlayerId = playerId;
        action.CyrevioGameActionState.AsPlayCard = Base_PlayCard_GameActionState.CreateEmpty();
        action.CyrevioGameActionState.AsPlayCard.Card = GameCard.Create(progressCard.AsProgressCard, 1);
        // Apply passes only this Id to PlayCard, so it has to match the source card's own Id. The
        // wrapper here is created with a count of 1.
        action.CyrevioGameActionState.AsPlayCard.Card.Id = progressCard.AsProgressCard.Id;

        actions.Add(action);
      }

    }

    public static bool IsValid(CommonGameState gameState, CommonGameActionState actionState, bool validationBeforeApply, CommonHintCollection hints = null)
    {
      return true;
    }
    public static void Apply(CommonGameState gameState, CommonGameActionState actionState)
    {
      CakPlayProgressCardRule.PlayCard(gameState.CyrevioGameState, actionState.CyrevioGameActionState.AsPlayCard.Card.Id, actionState.PlayerId.Value);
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
