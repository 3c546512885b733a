/*
 * Lists and plays development cards during either the Base_TurnEnded or the Base_InTurn context.
 * GenerateAll asks BasePlayDevelopmentCardRule for the playable cards and emits one action per
 * card, each holding a GameCard created from that card with its Id. IsValid and Apply read back
 * only that Id and the action's player, so the rule checks and plays the card by Id against
 * whatever state exists at that moment.
 */
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Rules;
using Common.GameLogic.Actions;
using Common.GameLogic.Model;
using System.Collections.Generic;

namespace Cyrevio.GameLogic.Actions
{
	public static class CyrevioBase_PlayDevelopmentCard_GameAction
	{
		//+++APIBEGIN
		public static CommonContextId[] ValidContexts()
		{
			return new CommonContextId[]{
                CommonContextId.AsCyrevioId(CyrevioGameActionContextId.Base_TurnEnded),
                CommonContextId.AsCyrevioId(CyrevioGameActionContextId.Base_InTurn)
			};
		}
		//+++APIEND

		// IN
		// none
		// OUT
		// none

		public static void GenerateAll(CommonGameState gameState, int playerId, ref List<CommonGameActionState> actions) 
		{
            var cardsToPlay = BasePlayDevelopmentCardRule.GetPlayableDevelopementCards(gameState.CyrevioGameState, playerId);

		    // One action per playable card; if the rule returns no cards, nothing is added and no
		    // play is offered.
		    foreach (var card in cardsToPlay)
		    {
                var action = CommonGameActionState.CreateCyrevioAction(CyrevioGameActionId.Base_PlayDevelopmentCard);
                action.PlayerId = playerId;

                action.CyrevioGameActionState.AsPlayCard = Base_PlayCard_GameActionState.CreateEmpty();
                action.CyrevioGameActionState.AsPlayCard.Card = GameCard.Create(card.AsDevelopmentCard, 1);
                // The Id is assigned here because IsValid and Apply identify the card by this Id
                // alone.
                action.CyrevioGameActionState.AsPlayCard.Card.Id = card.AsDevelopmentCard.Id;
		        actions.Add(action);
		    }
		}

	
		public static bool IsValid(CommonGameState gameState, CommonGameActionState actionState, bool validationBeforeApply, CommonHintCollection hints = null) {
            var playerId = actionState.PlayerId.Value ;
            var cardId = actionState.CyrevioGameActionState.AsPlayCard.Card.Id;
		    // Validation receives only the Id and the player, not the stored card, so a card that
		    // was playable when generated is checked again against the current state.
		    return BasePlayDevelopmentCardRule.IsValidToPlay(gameState.CyrevioGameState, cardId, playerId);
		}

		/// <summary>
		/// Apply the specified cyrevioState and actionState.
		/// </summary>
		/// <param name="cyrevioState">Cyrevio state.</param>
		/// <param name="actionState">Action state.</param>
		public static void Apply(CommonGameState gameState, CommonGameActionState actionState) {
            var playerId = actionState.PlayerId.Value;
            var cardId = actionState.CyrevioGameActionState.AsPlayCard.Card.Id;
            BasePlayDevelopmentCardRule.PlayCard(gameState.CyrevioGameState, cardId, playerId);
        }

		public static ActionClassDelegate.ActionPlayType PlayType() {
			return ActionClassDelegate.ActionPlayType.Player;
		}

		public static ActionClassDelegate.ContextExitCommands ContextCommandOnExit() {
			return ActionClassDelegate.ContextExitCommands.LeaveContextAfterAction;
		}
	}
}
