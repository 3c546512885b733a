/*
 * Connects two cheat actions to player input: drawing chosen cards from a draw stack, and rotating
 * a resource card on the board. Start subscribes to the player controller's availability
 * callbacks. When an action becomes available and its BaseCheatingRule flag is set, the action is
 * cached and a touch handler is registered; when it becomes unavailable, the handler is removed.
 * Touch handlers check the touch, play the cached action after a card selection or a rotation
 * animation, and then null it. OnDestroy removes any handlers still registered.
 */
using System;
using System.Collections.Generic;
using Common.GameLogic.Controllers;
using Common.GameLogic.Model;
using Common.GameLogic.Unity;
using Rivals.GameLogic.Model;
using Rivals.GameLogic.View;
using Rivals.Unity;
using Rivals.Unity.Components;
using Rivals.GameLogic.Rules;
using System.Linq;
using Common.Unity.Utilities;
using UnityEngine;
using UnityGameBase;

namespace Rivals.GameLogic.Controller
{
	public class RivalsHandleCheats : MonoBehaviour
	{
		/// <summary>
		/// Cached by CheatDrawACardAvailable and nulled after the draw is played; while null,
		/// TouchCheatDrawACard ignores taps.
		/// </summary>
		private CommonGameActionState actionDrawACard = null;
        private DelayedControllerEvent eventDrawACard = null;

		private CommonGameActionState actionTurnResourceField = null;
		/// <summary>
		/// Blocks further resource taps from the moment a rotation starts; it is reset only when
		/// the action becomes available again.
		/// </summary>
		private bool turnResourceAnimationBeingPlayed = false;

		private void Start()
        {
			UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsRivalsId(Rivals.GameLogic.Model.RivalsGameActionId.Cheat_DrawACard), this, CheatDrawACardAvailable);
			UnityPlayerController.Instance.WhenActionIsNotAvailable(CommonActionId.AsRivalsId(Rivals.GameLogic.Model.RivalsGameActionId.Cheat_DrawACard), this, CheatDrawACardUnavailable);

			UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsRivalsId(Rivals.GameLogic.Model.RivalsGameActionId.Cheat_TurnResourceField), this, CheatTurnResourceFieldAvailable);
			UnityPlayerController.Instance.WhenActionIsNotAvailable(CommonActionId.AsRivalsId(Rivals.GameLogic.Model.RivalsGameActionId.Cheat_TurnResourceField), this, CheatTurnResourceFieldUnavailable);
		}


		private void OnDestroy()
        {

			// Each singleton is checked before deregistering, because either may already be gone
			// when this component is destroyed.
			if(RivalsCardClick.Instance != null)
				RivalsCardClick.Instance.DeregisterCardClick(TouchCheatTurnResourceField, false);

			if (UGB.Input != null)
            {
				UGB.Input.TapEvent -= TouchCheatDrawACard;
            }
        }
		
		private void CheatDrawACardAvailable(CommonGameActionState action, DelayedControllerEvent delayedEvent)
		{
            if (BaseCheatingRule.isActiveDrawCard == false)
            {
                return;
            }

			// Removing the handler before adding it keeps a single subscription if the available
			// callback fires more than once.
			UGB.Input.TapEvent -= TouchCheatDrawACard;
			UGB.Input.TapEvent += TouchCheatDrawACard;

			actionDrawACard = action;
			eventDrawACard = delayedEvent;
		}

		private void CheatDrawACardUnavailable(CommonGameActionState action, DelayedControllerEvent delayedEvent)
		{
			if (BaseCheatingRule.isActiveDrawCard == false)
			{
				return;
			}


			UGB.Input.TapEvent -= TouchCheatDrawACard;
		}


		private void TouchCheatDrawACard(TouchInformation touchInfo)
        {
            if (!BaseCheatingRule.isActiveDrawCard || actionDrawACard == null)
            {
                return;
            }

			RivalsGameStackComponent cardStackComponent = RivalsCardClick.Instance.GetTouchedDrawStack(false, true);
            if (cardStackComponent == null)
            {
                return;
            }

            if (cardStackComponent.stackType == StackType.DrawStack)
            {
                int drawStackIndex = cardStackComponent.GetDrawStackIndex();
                // The stack component only supplies an index; the cards are read from the game
                // state delivered with the cached delayed event.
                RivalsCardStack cardStack = eventDrawACard.RivalsGameState.DrawStacks[drawStackIndex];
                // An empty stack opens no selection and leaves the action pending for another tap.
                if (cardStack.Cards.Count <= 0)
                {
                    return;
                }

				RivalsCardFanComponent.Instance.stackInteraction.SetDrawStackObject(cardStackComponent.gameObject);

                actionDrawACard.RivalsGameActionState.DrawSelectedCards.DrawStackIndex = drawStackIndex;
                List<RivalsGameCardState> cardsInStack = cardStack.Cards;

				// The search offers every card in the stack, limited to the action's TargetAmount
				// picks; the result comes back through PlayActionAfterSelection.
				RivalsStackSearch rivalsStackSearch = new RivalsStackSearch(cardsInStack, actionDrawACard.RivalsGameActionState.DrawSelectedCards.TargetAmount);
                RivalsStackSearchManager.Instance.SelectCardsFromStack(rivalsStackSearch, true, PlayActionAfterSelection, "rivals_cheat_draw_card_headline");
			}
		}

		private void PlayActionAfterSelection(RivalsStackSearch stackSearch)
        {
            // The chosen indices are written into the action before it is played, and both cached
            // fields are cleared so later taps do nothing until the action is offered again.
            actionDrawACard.RivalsGameActionState.DrawSelectedCards.SelectedCardIndices = stackSearch.GetSelectedCardIndices();

			UnityPlayerController.Instance.PlayAction(actionDrawACard);

			actionDrawACard = null;
			eventDrawACard = null;
		}


		private void CheatTurnResourceFieldAvailable(CommonGameActionState action, DelayedControllerEvent delayedEvent)
		{
			if (!BaseCheatingRule.isActiveTurnResource)
			{
				return;
			}

			// Same deregister-then-register pattern as the tap event, so a repeated availability
			// callback does not register the click twice.
			RivalsCardClick.Instance.DeregisterCardClick(TouchCheatTurnResourceField, true);
			RivalsCardClick.Instance.RegisterCardClick(TouchCheatTurnResourceField, true);

			// Resource zoom stays disabled while this cheat is available and is re-enabled in
			// CheatTurnResourceFieldUnavailable.
			RivalsCardClick.Instance.SetDisableZoomForResources(true);


			actionTurnResourceField = action;
			turnResourceAnimationBeingPlayed = false;
		}

		private void CheatTurnResourceFieldUnavailable(CommonGameActionState action, DelayedControllerEvent delayedEvent)
		{
			if (!BaseCheatingRule.isActiveTurnResource)
			{
				return;
			}

			RivalsCardClick.Instance.DeregisterCardClick(TouchCheatTurnResourceField, true);
			RivalsCardClick.Instance.SetDisableZoomForResources(false);
		}

		private void TouchCheatTurnResourceField(TouchInformation touchInfo)
		{
			if (!BaseCheatingRule.isActiveTurnResource || actionTurnResourceField == null || turnResourceAnimationBeingPlayed == true)
			{
				return;
			}

			RivalsGameCardComponent cardComponent = RivalsCardClick.Instance.GetTouchedCard();
			if (cardComponent == null)
			{
				return;
			}

			RivalsGameCardState cardState = cardComponent.currentState;
			if (!cardState.CardData.IsResource())
			{
				return;
			}

			// Rotation cycles: at a total of 3 or more the card wraps back to First, otherwise it
			// advances one step. For example, a total of 2 advances the card, and a total of 3
			// resets it.
			if (cardState.GetTotalAttributeAmountFromRotation() >= 3)
			{
				cardState.RotationState = RotationStates.First;
			}
			else
			{
				cardState.RotationState += 1;
			}

			// The flag is set before the animation starts, so taps during the tween are ignored.
			// The completion callback sends the rotated card as ChosenBoardCard and nulls the
			// action.
			turnResourceAnimationBeingPlayed = true;
			cardComponent.UpdateFromDefinition(cardState, delegate ( AbstractGoTween tween )
			{
				actionTurnResourceField.RivalsGameActionState.ChosenBoardCard = cardState;
				UnityPlayerController.Instance.PlayAction(actionTurnResourceField);
				
				actionTurnResourceField = null;
			}, false, false);
		}
	}
}
