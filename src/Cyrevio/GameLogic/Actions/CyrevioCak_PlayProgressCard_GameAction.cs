/*
 * Starts a progress card play during the turn or after the turn has ended. GenerateAll creates one
 * action per card that CakPlayProgressCardRule reports as playable, and each action wraps that
 * card and keeps its id. IsValid and Apply identify the card by that id alone. The follow-up card
 * actions then work from the pending progress card state that this play sets up.
 */
using System.Collections.Generic;
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Rules;
using Common.GameLogic.Actions;
using Common.GameLogic.Model;

namespace Cyrevio.GameLogic.Actions
{
    public static class CyrevioCak_PlayProgressCard_GameAction
    {

        public static CommonContextId[] ValidContexts()
        {
            return new[]
            {
                CommonContextId.AsCyrevioId(CyrevioGameActionContextId.Base_InTurn),
                CommonContextId.AsCyrevioId(CyrevioGameActionContextId.Base_TurnEnded),
            };
        }

        public static void GenerateAll(CommonGameState gameState, int playerId, ref List<CommonGameActionState> actions)
        {
            // One action is produced per playable card. For example, two playable cards give two
            // actions, and none leave the list unchanged.
            var cards = CakPlayProgressCardRule.GetPlayableProgressCards(gameState, playerId);
            foreach (var card in cards)
            {
                var action = CommonGameActionState.CreateCyrevioAction(CyrevioGameActionId.Cak_PlayProgressCard);
                action.PlayerId = playerId;
                action.CyrevioGameActionState.AsPlayCard = Base_PlayCard_GameActionState.CreateEmpty();
                // The card is wrapped with a count of 1, so each action stands for playing a
                // single copy.
                action.CyrevioGameActionState.AsPlayCard.Card = GameCard.Create(card.AsProgressCard, 1);
                // Copies the source card's Id onto the wrapper, because IsValid and PlayCard look
                // the card up by this id alone.
                action.CyrevioGameActionState.AsPlayCard.Card.Id = card.AsProgressCard.Id;
                actions.Add(action);
            }
        }

        public static bool IsValid(CommonGameState gameState, CommonGameActionState actionState, bool validationBeforeApply, CommonHintCollection hints = null)
        {
            // Re-checks playability from the game state using the card id, so an action built
            // earlier fails if that card is no longer playable.
            return CakPlayProgressCardRule.IsValidToPlay(gameState, actionState.CyrevioGameActionState.AsPlayCard.Card.Id, actionState.PlayerId.Value);
        }

        public static void Apply(CommonGameState gameState, CommonGameActionState actionState)
        {
            CakPlayProgressCardRule.PlayCard(gameState.CyrevioGameState, actionState.CyrevioGameActionState.AsPlayCard.Card.Id, actionState.PlayerId.Value);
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
