/*
 * Drives the local player's side of a resource trade in two tap phases. The game logic offers
 * start, cancel and trade actions through the player controller. The trade action arms a tap
 * handler for paying fields, and once the rule reports enough paid, that handler is swapped for
 * one that picks a field to gain. A confirmation overlay then plays either the filled-in trade
 * action or the stored cancel action, and both routes end in Reset. The paid resource type is
 * shared state that locks every later payment to one type.
 */
using System.Collections.Generic;
using Common.GameLogic.Controllers;
using Common.GameLogic.Model;
using Common.GameLogic.Unity;
using Common.Net;
using Common.Screens;
using Common.Screens.Overlay;
using Common.Unity.Audio;
using Rivals.Unity;
using Rivals.GameLogic.Rules;
using UnityEngine;
using UnityGameBase;
using UnityGameBase.Core.Globalization;

namespace Rivals.GameLogic.Model
{
    /// <summary>
    /// Handles the action for the trade resource marker.
    /// </summary>
    public class RivalsHandleTradeResource : GameComponent<GameRoot>
    {
        #region Fields
        /// <summary>
        /// Set only when the cancel action belongs to the player of its delayed event; played
        /// whenever the trade is cancelled.
        /// </summary>
        private CommonGameActionState cancelAction;

        // required actions/events from game logic
        private CommonGameActionState startTradeResourceAction;
        /// <summary>
        /// Filled in place while the player taps: paid fields are added to its Trade state, and the
        /// gained field is written into it before it is played.
        /// </summary>
        private CommonGameActionState tradeResourceAction;
        private DelayedControllerEvent tradeResourceDelayedEvent;

        // wait until target resource to be traded was selected
        private RivalsCardAttribute? tradeResourcePayedResourceType;
        #endregion

        /// <summary>
        /// See https://docs.unity3d.com/ScriptReference/MonoBehaviour.Start.html for details.
        /// </summary>
        void Start()
        {
            // All three subscriptions are removed together in OnDestroy through
            // RemoveSubscriptions(this).
            UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsRivalsId(RivalsGameActionId.Base_StartTradeResource), this, OnStartTradeResourceAvailable);
            UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsRivalsId(RivalsGameActionId.Base_CancelTradeResource), this, OnCancelTradeResourceAvailable);
            UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsRivalsId(RivalsGameActionId.Base_TradeResource), this, OnTradeResourceAvailable);

            // Static event; it is unsubscribed in OnDestroy, since otherwise it would keep a
            // delegate pointing at this destroyed component.
            RivalsTradeStartButton.OnTradeStartClicked += OnTradeStartClicked;
        }

        void OnDestroy()
        {
            if (Application.isPlaying)
                if (UnityPlayerController.Instance != null)
                    UnityPlayerController.Instance.RemoveSubscriptions(this);

            if (RivalsCardClick.Instance != null)
            {
                RivalsCardClick.Instance.DeregisterCardClick(HandleTouchForTradeResourcePayed);
                RivalsCardClick.Instance.DeregisterCardClick(HandleTouchForTradeResourceGained);
            }

            RivalsTradeStartButton.OnTradeStartClicked -= OnTradeStartClicked;
        }

        /// <summary>
        /// Only stores the start action; the trade start button plays it later.
        /// </summary>
        private void OnStartTradeResourceAvailable(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            startTradeResourceAction = action;
        }

        /// <summary>
        /// Plays the most recently offered start action; Reset never clears it.
        /// </summary>
        public void OnTradeStartClicked()
        {
            UnityPlayerController.Instance.PlayAction(startTradeResourceAction);
        }

        private void OnCancelTradeResourceAvailable(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            // Offers the skip button only when the cancel action's player matches the delayed
            // event's player.
            if (action.PlayerId.Value == delayedEvent.PlayerId)
            {
                cancelAction = action;
                RivalsActionButton.Instance.SetButtonState(RivalsActionButtonStates.SkipOptionalAction, OnCancelTradeResource);
            }
        }

        /// <summary>
        /// Used by the skip button, the failed setup check and the overlay's cancel; resetting
        /// after playing drops the pending trade action.
        /// </summary>
        private void OnCancelTradeResource()
        {
            UnityPlayerController.Instance.PlayAction(cancelAction);
            Reset();
        }

        /// <summary>
        /// Begins the payment phase; clearing the paid type lets the first accepted tap choose
        /// which resource is paid.
        /// </summary>
        private void OnTradeResourceAvailable(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            tradeResourceAction = action;
            tradeResourceDelayedEvent = delayedEvent;
            tradeResourcePayedResourceType = null;

            // register click on fields of principality
            RivalsCardClick.Instance.RegisterCardClick(HandleTouchForTradeResourcePayed);

            // highlight fields that possible to pay resource
            HighlightFieldsInList(action.RivalsGameActionState.Trade.PossibleFieldsForPay, tradeResourceAction, delayedEvent.RivalsGameState, RivalsHighlightType.TradeAvailable);
        }

        /// <summary>
        /// Payment-phase tap: ignores empty taps and cards owned by another player, then tries to
        /// add the card. After each accepted card, it asks the rule whether the payment is
        /// complete.
        /// </summary>
        private void HandleTouchForTradeResourcePayed(TouchInformation touchInfo)
        {
            var cardCompo = RivalsCardClick.Instance.GetTouchedCard();
            if (cardCompo == null)
                return;

            // check if it is own card
            if (tradeResourceAction.PlayerId.Value != cardCompo.currentState.CardData.OwnerPlayerID.Value)
                return;

            bool success = SelectCardForResourceTradePayment(cardCompo);
            if (!success)
                return;

            // check if enough resources was selected
            var principality = tradeResourceDelayedEvent.RivalsGameState.BoardState.Principalities[tradeResourceAction.PlayerId.Value];
            // Once the payment is complete, the phase switches to choosing the gained resource,
            // and further payment taps are no longer received.
            if (BaseTradeResourceRule.TradeEnoughResourcesPayed(principality, tradeResourceAction.RivalsGameActionState.Trade))
                EnoughResourcesPayedForTrade();
        }

        /// <summary>
        /// Swaps the payment tap handler for the gain handler and highlights gainable cards,
        /// passing the locked paid type, or invalide if none is set.
        /// </summary>
        private void EnoughResourcesPayedForTrade()
        {
            // deregister other field click handler
            RivalsCardClick.Instance.DeregisterCardClick(HandleTouchForTradeResourcePayed);

            // show all resource types that are possible to gain
            RivalsCardClick.Instance.RegisterCardClick(HandleTouchForTradeResourceGained);

            var principalityView = RivalsPrincipalitysComponent.Instance.GetPrincipalityForActivePlayer(tradeResourceDelayedEvent.RivalsGameState);
            principalityView.HighlightCardsForTradeResourceTypeGain(tradeResourcePayedResourceType.GetValueOrDefault(RivalsCardAttribute.invalide));
        }

        /// <summary>
        /// Returns true when the card was added to the payment. The first accepted card fixes the
        /// paid type, and later cards must match it.
        /// </summary>
        private bool SelectCardForResourceTradePayment(RivalsGameCardComponent cardCompo)
        {
            var cardState = cardCompo.currentState;

            // Cards that cannot pay a trade are rejected before their type is looked at.
            if (!cardState.IsPossibleToPayResourceTrade())
                return false;

            var resourceTypeOfCard = cardState.CardData.GetResourceType();

            // check if resource card of this type was already selected
            if (!tradeResourcePayedResourceType.HasValue)
            {
                // enough resource to trade of this type must be present, otherwise this type of card can not be used
                var principality = tradeResourceDelayedEvent.GameState.RivalsGameState.GetPrincipalityStateForPlayer(tradeResourceAction.PlayerId.Value);
                // Example: if the trade requires 3 of this type and the principality holds 2, the
                // card is rejected and the type stays unset, so a card of another type can still
                // be tried.
                var resourceAmountOfPrincipality = RivalsPrincipalityManager.regions.GetAttributeAmount(principality, resourceTypeOfCard);

                if (!tradeResourceAction.RivalsGameActionState.Trade.RequiredAmountForResource.ContainsKey(resourceTypeOfCard)
                    || resourceAmountOfPrincipality < tradeResourceAction.RivalsGameActionState.Trade.RequiredAmountForResource[resourceTypeOfCard])
                        return false;

                // Locks every later payment card to this type and switches the pay highlight to
                // cards of that type.
                tradeResourcePayedResourceType = resourceTypeOfCard;

                var principalityView = RivalsPrincipalitysComponent.Instance.GetPrincipalityForActivePlayer(tradeResourceDelayedEvent.RivalsGameState);
                principalityView.HighlightCardsForTradeResourceTypePay(resourceTypeOfCard);
            }
            else if (resourceTypeOfCard != tradeResourcePayedResourceType.Value)
                return false;

            // Turns the field view down with no completion callback, then records the field in the
            // trade state.
            RivalsHandleResourcePayment.ViewTurnResourceFieldDown(cardCompo, null);
            BaseTradeResourceRule.AddFieldToTradePayment(tradeResourceAction.RivalsGameActionState.Trade, cardState);
            return true;
        }

        /// <summary>
        /// Gain-phase tap: after a valid pick it stops listening, clears highlights, rechecks the
        /// full trade setup and then asks for confirmation in a blocking overlay.
        /// </summary>
        private void HandleTouchForTradeResourceGained(TouchInformation touchInfo)
        {
            var cardCompo = RivalsCardClick.Instance.GetTouchedCard();
            if (cardCompo == null)
                return;

            var cardState = cardCompo.currentState;
            bool success = SelectCardForResourceTradeGain(cardState);
            if (!success)
                return;

            // we have success, so cleanup
            RivalsCardClick.Instance.DeregisterCardClick(HandleTouchForTradeResourceGained);

            // hide highlighted cards
            RivalsPrincipalitysComponent.Instance.HideAllHighlights();

            // check sequence of actions have no failure (should never happen in game logic and is included as double security)
            if (!BaseTradeResourceRule.IsTradeResourceActionSetupOkay(tradeResourceDelayedEvent.RivalsGameState, tradeResourceAction.RivalsGameActionState, tradeResourceAction.PlayerId.Value))
            {
                // An invalid setup is logged and handled like a cancel, which plays the cancel
                // action and resets.
                Debug.LogError("Something went wrong...");
                OnCancelTradeResource();
                return;
            }

            var principality = tradeResourceDelayedEvent.RivalsGameState.BoardState.Principalities[tradeResourceAction.PlayerId.Value];

            // get fields with selected text
            var resourcePayedAmountText = tradeResourceAction.RivalsGameActionState.Trade.RequiredAmountForResource[tradeResourcePayedResourceType.Value];
            // Only the first selected paid field is read for the resource name; the name stays
            // empty if no field is selected.
            var resourcePayedTypeText = "";
            foreach (var selectedField in tradeResourceAction.RivalsGameActionState.Trade.SelectedFieldsPay)
            {
                var field = RivalsPrincipalityManager.cards.GetCardAtPosition(principality, selectedField.Key);
                resourcePayedTypeText = field.GetResourceName();
                break;
            }

            // get gained text
            var resourceGainedAmountText = BaseTradeResourceRule.GetTradeGainedResourceAmount();
            // The gained resource name comes from the card at the recorded gain position.
            var fieldGained = RivalsPrincipalityManager.cards.GetCardAtPosition(principality, tradeResourceAction.RivalsGameActionState.Trade.SelectedFieldGain);
            var resourceGainedTypeText = fieldGained.GetResourceName();

            // show confirmation dialog
            var titleKey = new LString("rivals_trade_resource_confirm_trade_header");
            // Parameters in order: paid amount, paid resource name, gained amount, gained resource
            // name.
            var textKey = new LString("rivals_trade_resource_confirm_trade_text")
                .Params(resourcePayedAmountText, resourcePayedTypeText, resourceGainedAmountText, resourceGainedTypeText);

            // Yes plays the trade through ConfirmTradeResource; No goes through
            // CancelTradeResourceAndHideOverlay.
            var overlaySetup = OverlaySetup.CreateSimpleWithConfirmCancel(OverlayType.RIVALS_BLOCKING, textKey, titleKey, ConfirmTradeResource, CancelTradeResourceAndHideOverlay);
            overlaySetup.ButtonNaming = ButtonNaming.YES_NO;
            // With the back button disabled, the player must answer with one of the two buttons.
            overlaySetup.EnableBackbutton = false;

            OverlayGenerator.Instance.EnqueueOverlay(OverlayLayer.WINDOW, this, overlaySetup);
        }

        /// <summary>
        /// Rejects cards that cannot gain a trade, and cards whose type equals the paid type, so a
        /// resource is never traded for itself.
        /// </summary>
        private bool SelectCardForResourceTradeGain(RivalsGameCardState card)
        {
            if (!card.IsPossibleToGainResourceTrade())
                return false;

            // resource to gain is not allowed to be of same type as resource paid
            if (card.CardData.GetResourceType() == tradeResourcePayedResourceType.GetValueOrDefault(RivalsCardAttribute.invalide))
                return false;

            tradeResourceAction.RivalsGameActionState.Trade.SelectedFieldGain = card.CardData.GridPosition;

            return true;
        }

        /// <summary>
        /// Plays the trade with its filled-in payment and gain fields, then resets and hides the
        /// overlay on the next frame.
        /// </summary>
        private void ConfirmTradeResource()
        {
            AudioResources.Play(FX.ClickButton);

            // send action
            UnityPlayerController.Instance.PlayAction(tradeResourceAction);
            // Reset must come after PlayAction because it nulls the stored trade action.
            Reset();

            OverlayGenerator.Instance.HideCurrentOverlayNextFrame(OverlayLayer.WINDOW, this);
        }

        /// <summary>
        /// Hides the overlay, then plays the stored cancel action, which also resets.
        /// </summary>
        private void CancelTradeResourceAndHideOverlay()
        {
            AudioResources.Play(FX.ClickCancel);

            OverlayGenerator.Instance.HideCurrentOverlayNextFrame(OverlayLayer.WINDOW, this);

            // cancel action
            OnCancelTradeResource();
        }

        private void HighlightFieldsInList(List<CardGridPosition> fieldPositions, CommonGameActionState action, RivalsGameState gameState, RivalsHighlightType colorType)
        {
            var principalityView = RivalsPrincipalitysComponent.Instance.GetPrincipalityForPlayerId(gameState, action.PlayerId.Value);

            foreach (var position in fieldPositions)
                principalityView.HighlightCardAtPosition(position, colorType);
        }

        /// <summary>
        /// Returns to idle: no tap handlers, no pending cancel or trade action, the action button
        /// deactivated and no highlights. The paid type is left as it is and is cleared when the
        /// next trade action arrives.
        /// </summary>
        private void Reset()
        {
            RemoveTouchHandlers();

            cancelAction = null;

            tradeResourceAction = null;
            tradeResourceDelayedEvent = null;

            RivalsActionButton.Instance.SetButtonState(RivalsActionButtonStates.Deactivated);
            RemoveTouchHandlers();
            RivalsPrincipalitysComponent.Instance.HideAllHighlights();
        }

        /// <summary>
        /// Deregisters both tap handlers, so it can be called in either phase.
        /// </summary>
        private void RemoveTouchHandlers()
        {
            RivalsCardClick.Instance.DeregisterCardClick(HandleTouchForTradeResourcePayed);
            RivalsCardClick.Instance.DeregisterCardClick(HandleTouchForTradeResourceGained);
        }
    }
}
