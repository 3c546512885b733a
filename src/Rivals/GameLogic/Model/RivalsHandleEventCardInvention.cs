/*
 * Runs the invention event's gain-resources selection. When the action becomes available, the
 * candidate positions in the player's principality are highlighted and a card-click handler is
 * registered. Each touched card is offered to the rule class. If accepted, its resource field is
 * turned up with an animation, and the selection is checked once that animation completes. When
 * the rule reports a valid selection, the handler is removed, highlights are cleared and the
 * action is played. The isAnimating flag drops touches while a turn-up animation is running.
 */
using Common.GameLogic.Controllers;
using Common.GameLogic.Model;
using Common.GameLogic.Unity;
using Rivals.GameLogic.Rules;
using Rivals.Unity;
using UnityEngine;

namespace Rivals.GameLogic.Model
{
    public class RivalsHandleEventCardInvention : MonoBehaviour
    {
        CommonGameActionState inventionAction = null;

        private bool isAnimating = false;

        void Start()
        {
            UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsRivalsId(RivalsGameActionId.Base_EventCardInventionGainResources), this, OnInventionSelectFieldsAvailable);
        }

        void OnDestroy()
        {
            // The click handler may still be registered if the object is destroyed before the
            // selection was completed.
            if (RivalsCardClick.Instance != null)
            {
                RivalsCardClick.Instance.DeregisterCardClick(HandleTouchForInventionResourceGained, false);
            }
            if (Application.isPlaying && UnityPlayerController.Instance != null)
            {
                UnityPlayerController.Instance.RemoveSubscriptions(this);
            }
        }

        private void ResetInventionUI()
        {
            RivalsPrincipalitysComponent.Instance.HideAllHighlights();
            RivalsCardClick.Instance.DeregisterCardClick(HandleTouchForInventionResourceGained, false);
        }

        private void OnInventionSelectFieldsAvailable(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            inventionAction = action;

            var principality = RivalsPrincipalitysComponent.Instance.GetPrincipalityForPlayerId(delayedEvent.RivalsGameState, action.PlayerId.Value);
            foreach (var position in action.RivalsGameActionState.InventionCard.Candidates)
            {
                principality.HighlightCardAtPosition(position, RivalsHighlightType.GainResources, true);
            }
            // Any earlier registration of the handler is removed before it is added again, for the
            // case where the action becomes available again while the handler is still registered.
            RivalsCardClick.Instance.DeregisterCardClick(HandleTouchForInventionResourceGained, false);
            RivalsCardClick.Instance.RegisterCardClick(HandleTouchForInventionResourceGained, false);
        }

        private void ConfirmInventionPlayAction()
        {
            ResetInventionUI();
            UnityPlayerController.Instance.PlayAction(inventionAction);
        }

        private void HandleTouchForInventionResourceGained(UnityGameBase.TouchInformation touchInfo)
        {
            // Ignoring touches during the animation stops a second card from being added before
            // the previous one has been checked.
            if(isAnimating)
            {
                return;
            }

            var touchedCard = RivalsCardClick.Instance.GetTouchedCard();

            if (touchedCard == null)
            {
                return;
            }
            RivalsGameCardState cardState = touchedCard.currentState;
            // The rule decides whether the touched card counts; rejected cards change nothing and
            // start no animation.
            if (!BaseEventCardInventionRule.AddResourceToSelected(inventionAction, cardState))
            {
                return;
            }

            // The flag is set before the animation starts and cleared in its completion callback,
            // after the selection check.
            isAnimating = true;
            RivalsHandleResourcePayment.ViewTurnResourceFieldUp(touchedCard, tween =>
            {
                CheckEnoughGainedResources();
                isAnimating = false;
            });            
        }

        private void CheckEnoughGainedResources()
        {
            // While the selection is not yet valid, the handler stays registered for further
            // touches.
            if (!BaseEventCardInventionRule.IsSelectionSetupValid(inventionAction))
            {
                return;
            }
            RivalsCardClick.Instance.DeregisterCardClick(HandleTouchForInventionResourceGained, false);
            
            ConfirmInventionPlayAction();
        }
    }
}
