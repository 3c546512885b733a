using Common.GameLogic.Controllers;
using Common.GameLogic.Model;
using Common.GameLogic.Unity;
using Common.Net;
using Rivals.GameLogic.Rules;
using Rivals.Unity;
using Rivals.Unity.UI.BubbleSystem;
using UnityEngine;
using UnityGameBase;

namespace Rivals.GameLogic.Model
{
    /// <summary>
    /// Controls the selection of resource cards throughout the Traveling Merchant event card.
    /// This includes:
    /// - enabling card clicks for paying gold (fees)
    /// - enabling card clicks for collecting resources
    /// </summary>
    public class RivalsHandleTravelingMerchantSelection : MonoBehaviour
    {
        BubbleMappingEntry travelingMerchantGainResourcesBubble;

        CommonGameActionState travelingMerchantAction;
        DelayedControllerEvent travelingMerchantEvent;
        RivalsPrincipalityView currentPrincipalityView;

        /// <summary>
        /// Blocks new card clicks while a flip animation runs. A second touch therefore cannot
        /// change the selection before the end check for the first one has run.
        /// </summary>
        bool isAnimating;

        void Start()
        {
            // Load bubble mapping that was created in Unity editor.
            var travelingMerchantGainResourcesBubblePath = BubbleController.bubbleSystemPath + "TravelingMerchantGainResourcesBubble";
            travelingMerchantGainResourcesBubble = (BubbleMappingEntry)Resources.Load(travelingMerchantGainResourcesBubblePath, typeof(BubbleMappingEntry));


            // Trigger behaviour when traveling merchant action is available.
            UnityPlayerController.Instance.WhenActionIsAvailable(
                CommonActionId.AsRivalsId(RivalsGameActionId.Base_EventCardTravelingMerchant), this, OnTravelingMerchantAvailable);
        }

        void OnDestroy()
        {
            // The click singleton may already be gone during teardown. Deregistering is skipped in
            // that case to avoid touching a destroyed instance.
            if (RivalsCardClick.Instance != null)
                DeregisterClickHandlers();

            if (Application.isPlaying)
                if (UnityPlayerController.Instance != null)
                    UnityPlayerController.Instance.RemoveSubscriptions(this);
        }

        /// <summary>
        /// Called when traveling merchant action is available.
        /// </summary>
        /// <param name="action"></param>
        /// <param name="delayedEvent"></param>
        void OnTravelingMerchantAvailable(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            travelingMerchantAction = action;
            travelingMerchantEvent = delayedEvent;

            // The principality view belongs to the acting player, not necessarily the local one.
            // Every highlight and flip below targets this view.
            currentPrincipalityView = RivalsPrincipalitysComponent.Instance.GetPrincipalityForPlayerId(delayedEvent.RivalsGameState, action.PlayerId.Value);

            // Start the pay gold process.
            ChangeToPayGold();
            // The skip button plays the action as it currently stands. Until the first gold card
            // is accepted, this ends the event without paying.
            RivalsActionButton.Instance.SetButtonState(RivalsActionButtonStates.SkipOptionalAction, PlayActionAndReset);
        }

        /// <summary>
        /// Prepares eligible cards for gold payment and adds a click handler to the cards.
        /// </summary>
        void ChangeToPayGold()
        {
            // Clear highlights because plane might still highlight trading during this event.
            currentPrincipalityView.HideAllHighlights();

            // Highlight eligible cards.
            foreach (var fieldForPay in travelingMerchantAction.RivalsGameActionState.SpecialTradeState.PossibleFieldsForPay)
            {
                currentPrincipalityView.HighlightCardAtPosition(fieldForPay, RivalsHighlightType.PayResources);
            }

            // Listen to clicks from now on.
            DeregisterClickHandlers();
            // Both handlers are removed first, so exactly one click handler is active at any step,
            // even if an earlier event left one registered.
            RivalsCardClick.Instance.RegisterCardClick(HandleTouchPayGold);
        }

        void HandleTouchPayGold(TouchInformation touchInfo)
        {
            if (isAnimating)
                return;

            var cardCompo = RivalsCardClick.Instance.GetTouchedCard();
            if (cardCompo == null)
                return;

            var cardState = cardCompo.currentState;

            // Check if clicked card is a valid select.
            var result = BaseEventCardTravelingMerchantRule.AddToSelectedFieldsPay(travelingMerchantEvent.GameState, travelingMerchantAction, cardState);
            // A false result means the card was not accepted. The view, the button and the
            // animation flag are left unchanged.
            if (!result)
                return;

            // Once the first gold card is accepted, the skip button is disabled. From here the
            // event can only end through completing the selection.
            RivalsActionButton.Instance.SetButtonState(RivalsActionButtonStates.Deactivated);

            isAnimating = true;

            // Animate resources view down.
            RivalsHandleResourcePayment.ViewTurnResourceFieldDown(cardCompo, (tween) =>
            {
                // After animation is complete, check if end is reached.
                CheckEndPayGold();
                // The flag is cleared only after the end check, so no click is handled while the
                // handler switch to resource gain is in progress.
                isAnimating = false;
            });
        }

        void CheckEndPayGold()
        {
            if (!BaseEventCardTravelingMerchantRule.SelectedPayedGoldValid(travelingMerchantEvent.GameState, travelingMerchantAction))
                return;

            // Gold selection complete. Start resource selection.
            ChangeToGainResources();
        }

        void ChangeToGainResources()
        {
            currentPrincipalityView.HideAllHighlights();

            var playerState = travelingMerchantEvent.RivalsGameState.GetPrincipalityStateForPlayer(travelingMerchantAction.PlayerId.Value);
            var regions = RivalsPrincipalityManager.regions.GetRegionCardsIncludingSpecial(playerState);

            foreach (var region in regions)
            {
                var cardComponent = currentPrincipalityView.GetCardComponentAtPosition(region.GridPosition);
                var cardState = cardComponent.currentState;

                // Highlight card only if rotation allows attribute gain.
                if (cardState.GetTotalAttributeAmountFromRotation() >= 3)
                    continue;

                currentPrincipalityView.HighlightCardAtPosition(cardState.CardData.GridPosition, RivalsHighlightType.GainResources);
            }

            DeregisterClickHandlers();
            RivalsCardClick.Instance.RegisterCardClick(HandleTouchGainResources);
            // The bubble is shown only to the local player's index.
            BubbleController.Instance.ShowBubble(travelingMerchantEvent.GameState, travelingMerchantGainResourcesBubble, new System.Collections.Generic.List<int> { CommonNetworking.Instance.LocalPlayer.Details.Index });
        }

        void HandleTouchGainResources(TouchInformation touchInfo)
        {
            if (isAnimating)
                return;

            var cardCompo = RivalsCardClick.Instance.GetTouchedCard();
            // Unlike the pay step, this also rejects a touched card that has no current state,
            // because that state is passed to the rule.
            if (cardCompo == null || cardCompo.currentState == null)
                return;

            var cardState = cardCompo.currentState;

            // Check if clicked card is a valid select.
            var result = BaseEventCardTravelingMerchantRule.AddToSelectedFieldsGain(travelingMerchantAction.RivalsGameActionState, cardState);
            if (!result)
                return;

            isAnimating = true;

            // Animate resources view up.
            RivalsHandleResourcePayment.ViewTurnResourceFieldUp(cardCompo, (tween) =>
            {
                // After animation is complete, check if end is reached.
                CheckEndGainResources();
                isAnimating = false;
            });
        }

        void CheckEndGainResources()
        {
            if (!BaseEventCardTravelingMerchantRule.SelectedGainedResourcesValid(travelingMerchantAction.RivalsGameActionState))
                return;

            // No confirm button is used. The action is played as soon as the rule accepts the
            // gained resources.
            PlayActionAndReset();
        }

        void PlayActionAndReset()
        {
            UnityPlayerController.Instance.PlayAction(travelingMerchantAction);

            RivalsActionButton.Instance.SetButtonState(RivalsActionButtonStates.Deactivated);
            DeregisterClickHandlers();

            currentPrincipalityView.HideAllHighlights();
            // The view is dropped after playing. The next availability callback must look it up
            // again before any highlight call.
            currentPrincipalityView = null;
        }

        void DeregisterClickHandlers()
        {
            RivalsCardClick.Instance.DeregisterCardClick(HandleTouchPayGold);
            RivalsCardClick.Instance.DeregisterCardClick(HandleTouchGainResources);
        }
    }
}
