/*
 * Lets the acting player pick principality regions for the Brigands theme action, with one step
 * for gaining resources and one for paying them. When either action becomes available, the handler
 * stores the action and event, highlights the possible regions and registers a card-click
 * callback. A gain ends with a single valid tap, which sets the chosen region, rotates the card by
 * the obtainable amount and plays the action. A payment collects regions tap by tap and animates
 * each one down. After each animation the rule checks whether enough has been paid, and only then
 * is the callback removed and the action played.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityGameBase;
using Common.GameLogic.Unity;
using Common.GameLogic.Model;
using Common.Screens;
using Common.Screens.Overlay;
using UnityGameBase.Core.Globalization;
using Rivals.Unity;
using Rivals.GameLogic.Rules;
using Common.GameLogic.Controllers;

namespace Rivals.GameLogic.Model
{
    public class RivalsHandleBrigandsResourceSelection : MonoBehaviour
    {
        static HashSet<RivalsCardAttribute> targetResources = new HashSet<RivalsCardAttribute>();
        /// <summary>
        /// Shared by the gain and pay steps; holds whichever action became available last.
        /// </summary>
        CommonGameActionState brigandsAction;
        /// <summary>
        /// True while a paid card animates; taps during that time are ignored, so one animation
        /// finishes before the next region is counted.
        /// </summary>
        bool isAnimating = false;
        /// <summary>
        /// Supplies the game state used by the rule checks.
        /// </summary>
        DelayedControllerEvent brigandsEvent;

        private void Start()
        {
            UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsRivalsId(RivalsGameActionId.Theme_ActionCardBrigandsSelectResourceGain), this, OnBrigandsGainSelectFieldsAvailable);
            UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsRivalsId(RivalsGameActionId.Theme_ActionCardBrigandsSelectResourcePay), this, OnBrigandsPaySelectFieldsAvailable);
        }

        private void OnDestroy() {
            if (Application.isPlaying && (UnityPlayerController.Instance != null)) {
                UnityPlayerController.Instance.RemoveSubscriptions(this);
            }
        }


        // Resource Gains
        private void OnBrigandsGainSelectFieldsAvailable(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            brigandsEvent = delayedEvent;
            brigandsAction = action;

            int playerId = action.PlayerId.Value;
            RivalsPrincipalityView principalityComponent = RivalsPrincipalitysComponent.Instance.GetPrincipalityForPlayerId(delayedEvent.RivalsGameState, playerId);
            foreach (RivalsCardData data in action.RivalsGameActionState.ThemeBrigandsGainRegions.PossibleRegions)
            {
                principalityComponent.HighlightCardAtPosition(data.GridPosition, RivalsHighlightType.GainResources);
            }

            // Deregistering first keeps a repeated availability from registering the same callback
            // twice.
            RivalsCardClick.Instance.DeregisterCardClick(HandleTouchForResourceGained);
            RivalsCardClick.Instance.RegisterCardClick(HandleTouchForResourceGained);
        }

        // Resource Pay
        private void OnBrigandsPaySelectFieldsAvailable(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            brigandsEvent = delayedEvent;
            brigandsAction = action;

            int playerId = action.PlayerId.Value;
            RivalsPrincipalityView principalityComponent = RivalsPrincipalitysComponent.Instance.GetPrincipalityForPlayerId(delayedEvent.RivalsGameState, playerId);
            foreach (RivalsCardData data in action.RivalsGameActionState.ThemeBrigandsPayRegions.PossibleRegions)
            {
                principalityComponent.HighlightCardAtPosition(data.GridPosition, RivalsHighlightType.PayResources);
            }

            RivalsCardClick.Instance.DeregisterCardClick(HandleTouchForResourcePaid);
            RivalsCardClick.Instance.RegisterCardClick(HandleTouchForResourcePaid);
        }

        void ConfirmPlayAction()
        {
            RivalsPrincipalitysComponent.Instance.HideAllHighlights();

            UnityPlayerController.Instance.PlayAction(brigandsAction);
        }

        void HandleTouchForResourceGained(TouchInformation touchInfo)
        {
            // Taps on no card, or on a region not offered, are ignored and leave the callback
            // registered for another try.
            RivalsGameCardComponent card = RivalsCardClick.Instance.GetTouchedCard();
            if (card == null)
            {
                return;
            }

            if (!brigandsAction.RivalsGameActionState.ThemeBrigandsGainRegions.PossibleRegions.Contains(card.currentState.CardData))
            {
                return;
            }

            RivalsGameCardState landscapeState = card.currentState;
            brigandsAction.RivalsGameActionState.ThemeBrigandsGainRegions.ChosenRegion = landscapeState.CardData;

            // The Brigands rule computes the amount from the player, the chosen region's resource
            // type and the current state. The card's rotation is raised by that amount and the
            // view is redrawn before the action is played.
            int maximumGainable = EOGActionCardBrigandsRule.GetObtainableAmountOfResources(brigandsAction.PlayerId.Value, brigandsAction.RivalsGameActionState.ThemeBrigandsGainRegions.ChosenRegion.GetResourceType(), brigandsAction.RivalsGameActionState, brigandsEvent.GameState);
            landscapeState.IncreaseRotation(maximumGainable);
            card.UpdateFromDefinition(landscapeState);

            ConfirmPlayAction();

            // Removed only after a valid choice, so earlier invalid taps allow retries.
            RivalsCardClick.Instance.DeregisterCardClick(HandleTouchForResourceGained);
        }

        void HandleTouchForResourcePaid(TouchInformation touchInfo)
        {
            if (isAnimating) return;
            RivalsGameCardComponent card = RivalsCardClick.Instance.GetTouchedCard();
            if (card == null || !brigandsAction.RivalsGameActionState.ThemeBrigandsPayRegions.PossibleRegions.Contains(card.currentState.CardData))
            {
                return;
            }

            RivalsGameCardState landscapeState = card.currentState;

            // The region is recorded before the animation starts.
            brigandsAction.RivalsGameActionState.ThemeBrigandsPayRegions.ChosenRegions.Add(landscapeState.CardData);
            isAnimating = true;

            // Turns the card down by one step; the completion callback checks the payment and then
            // releases isAnimating.
            RivalsHandleResourcePayment.ViewTurnResourceFieldDown(card, (e) => {
                CheckIfEnoughResourcesPaid();
                isAnimating = false;

            }, 1) ;
        }

        // Handle Pay
        private void CheckIfEnoughResourcesPaid()
        {
            // Until the rule reports the payment as complete, the click callback stays registered
            // for further taps.
            if (!EOGActionCardBrigandsRule.CheckAmountOfPaidResources(brigandsAction, brigandsEvent))
            {
                return;
            }

            RivalsCardClick.Instance.DeregisterCardClick(HandleTouchForResourcePaid);

            ConfirmPlayAction();
        }
    }
}
