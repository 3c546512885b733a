/*
 * Drives the local player's UI for the Large Trade Ship active skill across three controller
 * actions: enter, cancel and play. In the enter phase, the cards found at the keys of
 * PossibleLargeTradeShipTrades are highlighted and made clickable, and clicking one stores it
 * through the active skill rule and plays the enter action. When the play action becomes
 * available, the player touches a field to pay from and then a field of another resource type to
 * gain into. A blocking yes/no overlay then plays either the play action or the stored cancel
 * action. The action states and the play-phase event are kept in fields between callbacks, and
 * ResetUI clears highlights, the overlay, the button and the touch handlers before any action is
 * played.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using UnityGameBase;
using UnityGameBase.Core.Utils;
using UnityGameBase.Core.Input;
using UnityGameBase.Core.Globalization;
using Common.Net;
using Common.Unity.Audio;
using Common.GameLogic.Controllers;
using Common.GameLogic.Model;
using Common.Screens;
using Common.Screens.Overlay;
using Common.GameLogic.Unity;
using Rivals.Unity;

namespace Rivals.GameLogic.Model
{

    public class RivalsHandleLargeTradeShip : MonoBehaviour
    {
        /// <summary>
        /// Card type whose instances in the principality get their active skill clicks removed and
        /// registered; it is also passed to the rule that stores the selected card.
        /// </summary>
        private RivalsCardIds skillCardID = RivalsCardIds.LargeTradeShip;

        /// <summary>
        /// Latest action states handed in by the controller callbacks; each is replayed through
        /// PlayAction when its UI step completes, so it must be stored before the button, click or
        /// overlay that uses it can fire.
        /// </summary>
        private CommonGameActionState actionEnter;
        private CommonGameActionState actionCancel;
        private CommonGameActionState actionPlay;

        /// <summary>
        /// Event captured with the play action; the touch handlers read it later to look up the
        /// principality state and view.
        /// </summary>
        private DelayedControllerEvent eventPlay;
        /// <summary>
        /// Resource type of the field chosen to pay from: null until a pay field is touched, reset
        /// each time the play action becomes available, and used to forbid gaining into the same
        /// type.
        /// </summary>
        private RivalsCardAttribute? tradeResourcePayedResourceType;

        /// <summary>
        /// Shows if active skill can be played or not.
        /// </summary>
        /// <param name="action"></param>
        private void OnActiveSkillEnterAvailable(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            // Kept so the click handler can store the chosen card on this action state and then
            // play it.
            actionEnter = action;
            // Uses the acting player's principality; the cast requires PlayerId to have a value.
            RivalsPrincipalityState principalityState = delayedEvent.RivalsGameState.BoardState.Principalities[(int)action.PlayerId];
            List<RivalsCardData> listPossibleCards = new List<RivalsCardData>();
            // Only the keys, the fields that can pay, become selectable cards; the position lists
            // in the values are not used here.
            foreach (KeyValuePair<CardGridPosition, List<CardGridPosition>> pair in action.RivalsGameActionState.LargeTradeShipData.PossibleLargeTradeShipTrades)
            {
                RivalsGameCardState cardToPay = RivalsPrincipalityManager.cards.GetCardAtPosition(principalityState, pair.Key);
                listPossibleCards.Add(cardToPay.CardData);
            }
            UpdateActiveSkillCards(action, delayedEvent, ClickSelectActiveSkillCard, skillCardID, listPossibleCards);
        }

        private void ResetActiveSkillCards(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            // A null delegate and a null list make UpdateActiveSkillCards only remove the click
            // registrations, with no new highlights or clicks.
            UpdateActiveSkillCards(action, delayedEvent, null, skillCardID, null);
        }

        /// <summary>
        /// Has no instance state and takes the card type as a parameter. It works only on the local
        /// player's principality: first it removes the active skill click from every card of that
        /// type, then, given a non-empty list and a delegate, highlights each listed card and
        /// registers the delegate for it. Example: with two Large Trade Ships and one possible
        /// card, both lose their click and only the listed one gets it back.
        /// </summary>
        public static void UpdateActiveSkillCards(CommonGameActionState action, DelayedControllerEvent delayedEvent, Action<RivalsGameCardState> cardClickDelegate, RivalsCardIds cardID, List<RivalsCardData> possibleCards)
        {
            int localPrincipalityID = CommonNetworking.Instance.LocalPlayer.Details.Index;
            // A null PlayerId passes this check and is treated as the local player; an action for
            // another player leaves the UI untouched.
            if ((action.PlayerId != null) && (action.PlayerId != localPrincipalityID))
            {
                return;
            }
            RivalsPrincipalityState principalityState = delayedEvent.RivalsGameState.BoardState.Principalities[(int)localPrincipalityID];
            RivalsPrincipalityView principalityView = RivalsPrincipalitysComponent.Instance.GetPrincipalityForPlayerId(delayedEvent.RivalsGameState, (int)localPrincipalityID);

            foreach (RivalsCardData card in RivalsPrincipalityManager.cards.GetCardsOfType(principalityState, cardID))
            {
                RivalsGameCardState cardState = RivalsPrincipalityManager.cards.GetCardAtPosition(principalityState, card.GridPosition);
                RivalsCardClick.Instance.DeregisterActiveCardSkillClick(cardState);
            }

            // Reached only after deregistration, so a reset still clears old clicks even though
            // nothing new is registered.
            if ((possibleCards == null) || (possibleCards.Count <= 0) || (cardClickDelegate == null))
            {
                return;
            }

            foreach (RivalsCardData card in possibleCards)
            {
                principalityView.HighlightCardAtPosition(card.GridPosition, RivalsHighlightType.ActiveSkill);
                RivalsGameCardState cardState = RivalsPrincipalityManager.cards.GetCardAtPosition(principalityState, card.GridPosition);
                RivalsCardClick.Instance.RegisterActiveCardSkillClick(cardClickDelegate, cardState);
            }
        }

        private void ClickSelectActiveSkillCard(RivalsGameCardState card)
        {
            // The rule decides whether the clicked card is accepted and stores it on the enter
            // action state; a rejected card leaves the highlights and clicks in place.
            if (!Rivals.GameLogic.Rules.BaseActiveSkillCommonRule.SuccessfullyStoredSelectedCard(actionEnter.RivalsGameActionState, card, skillCardID))
            {
                return;
            }
            ActiveSkillEnter();
        }

        private void ActiveSkillEnter()
        {
            // The UI is cleared before the action is played, so no highlight or handler from this
            // phase remains while the controller processes it.
            ResetUI();
            UnityPlayerController.Instance.PlayAction(actionEnter);
        }

        private void OnActiveSkillCancelAvailable(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            actionCancel = action;
            // The action button offers the skip, and pressing it runs ActiveSkillCancel.
            RivalsActionButton.Instance.SetButtonState(RivalsActionButtonStates.SkipOptionalAction, ActiveSkillCancel);

        }

        /// <summary>
        /// Decline path of the confirmation overlay: plays the cancel sound, then the same cancel
        /// as the skip button, so it relies on actionCancel having been stored.
        /// </summary>
        private void OverlayDeclineTrade()
        {
            AudioResources.Play(FX.ClickCancel);
            ActiveSkillCancel();
        }


        private void ActiveSkillCancel()
        {
            ResetUI();
            UnityPlayerController.Instance.PlayAction(actionCancel);
        }

        private void ResetUI()
        {
            // Hides, on the next frame, only the window-layer overlay enqueued by this component.
            OverlayGenerator.Instance.HideCurrentOverlayNextFrame(OverlayLayer.WINDOW, this);
            RivalsPrincipalitysComponent.Instance.HideAllHighlights();
            RivalsActionButton.Instance.SetButtonState(RivalsActionButtonStates.Deactivated);
            // Both touch handlers are removed because ResetUI can run from either touch step.
            RivalsCardClick.Instance.DeregisterCardClick(HandleTouchForResourcePayed);
            RivalsCardClick.Instance.DeregisterCardClick(HandleTouchForResourceGained);
        }

        private void OnActiveSkillPlayAvailable(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            actionPlay = action;
            eventPlay = delayedEvent;
            // Cleared so a pay type left from an earlier play cannot let the gain handler proceed
            // before a new pay field is chosen.
            tradeResourcePayedResourceType = null;

            RivalsPrincipalityView principalityView = RivalsPrincipalitysComponent.Instance.GetPrincipalityForPlayerId(delayedEvent.RivalsGameState, (int)action.PlayerId);
            foreach (CardGridPosition possibleField in action.RivalsGameActionState.LargeTradeShipData.PossibleFieldsForSelectedLargeTradeShip)
            {
                principalityView.HighlightCardAtPosition(possibleField, RivalsHighlightType.ActiveSkill);
            }

            // Deregistering first keeps the handler from being registered twice when the action
            // becomes available again.
            RivalsCardClick.Instance.DeregisterCardClick(HandleTouchForResourcePayed);
            RivalsCardClick.Instance.RegisterCardClick(HandleTouchForResourcePayed);
        }

        /// <summary>
        /// Confirm path: the play action already carries SelectedCardPay and SelectedCardGain, set
        /// by the two touch handlers.
        /// </summary>
        private void OverlayConfirmTrade()
        {
            AudioResources.Play(FX.ClickButton);
            ResetUI();
            UnityPlayerController.Instance.PlayAction(actionPlay);
        }

        private void HandleTouchForResourcePayed(TouchInformation touchInfo)
        {
            RivalsGameCardComponent cardComponent = RivalsCardClick.Instance.GetTouchedCard();
            if (cardComponent == null)
            {
                return;
            }
            RivalsGameCardState card = cardComponent.currentState;
            
            // Only fields the rule accepts as pay sources are taken; other touches are ignored,
            // and this handler stays registered.
            if (!Rivals.GameLogic.Rules.BaseActiveSkillLargeTradeShipRule.IsGridPositionValidForPay(actionPlay.RivalsGameActionState, card.CardData.GridPosition))
            {
                return;
            }

            // The payment field is turned down in the view with 2, the same amount the
            // confirmation text reports as paid.
            RivalsHandleResourcePayment.ViewTurnResourceFieldDown(cardComponent, null, 2);

            actionPlay.RivalsGameActionState.LargeTradeShipData.SelectedCardPay = card.CardData.GridPosition;
            tradeResourcePayedResourceType = card.CardData.GetResourceType();

            //highlight updated
            RivalsPrincipalitysComponent.Instance.HideAllHighlights();
            RivalsPrincipalityView principalityView = RivalsPrincipalitysComponent.Instance.GetPrincipalityForPlayerId(eventPlay.RivalsGameState, (int)actionPlay.PlayerId);
            // When no type is stored, invalide is passed instead of null.
            principalityView.HighlightCardsForTradeResourceTypeGain(tradeResourcePayedResourceType ?? RivalsCardAttribute.invalide);

            // Swapping handlers moves input to the second step, where touches pick the field to
            // gain into.
            RivalsCardClick.Instance.DeregisterCardClick(HandleTouchForResourcePayed);
            RivalsCardClick.Instance.RegisterCardClick(HandleTouchForResourceGained);
        }

        private void HandleTouchForResourceGained(TouchInformation touchInfo)
        {
            RivalsGameCardComponent cardComponent = RivalsCardClick.Instance.GetTouchedCard();
            if (cardComponent == null)
            {
                return;
            }
            RivalsGameCardState card = cardComponent.currentState;
            // A gain field must be a resource owned by the acting player, differ in type from the
            // paid field and hold fewer than 3 by its rotation. Example: after paying from one
            // type, a touch on a field of that same type, or on a field already at 3, is ignored.
            if (!card.CardData.IsResource() ||
                !tradeResourcePayedResourceType.HasValue ||
                card.CardData.OwnerPlayerID.Value != actionPlay.PlayerId.Value ||
                card.CardData.GetResourceType() == tradeResourcePayedResourceType ||
                card.GetTotalAttributeAmountFromRotation() >= 3)
            {
                return;
            }

            actionPlay.RivalsGameActionState.LargeTradeShipData.SelectedCardGain = card.CardData.GridPosition;

            //show confirm overlay
            RivalsPrincipalityState principalityState = eventPlay.RivalsGameState.BoardState.Principalities[(int)actionPlay.PlayerId];
            // The paid amount in the text is fixed at 2, while the gained amount comes from the
            // trade rule.
            int resourceAmount = 2;
            // Both names are read back from the stored positions, so both selections must be set
            // before this point.
            RivalsGameCardState paymentCard = RivalsPrincipalityManager.cards.GetCardAtPosition(principalityState, actionPlay.RivalsGameActionState.LargeTradeShipData.SelectedCardPay);
            string resourceName = paymentCard.GetResourceName();

            int tradedResourceAmount = Rules.BaseTradeResourceRule.GetTradeGainedResourceAmount();
            RivalsGameCardState gainCard = RivalsPrincipalityManager.cards.GetCardAtPosition(principalityState, actionPlay.RivalsGameActionState.LargeTradeShipData.SelectedCardGain);
            string tradedResourceName = gainCard.GetResourceName();

            LString paramHeader = new LString("rivals_trade_resource_confirm_trade_header");
            string paramMessage = (new LString("rivals_trade_resource_confirm_trade_text")).Params(resourceAmount, resourceName, tradedResourceAmount, tradedResourceName);
            OverlaySetup overlay = OverlaySetup.CreateSimpleWithConfirmCancel(OverlayType.RIVALS_BLOCKING, paramMessage, paramHeader, OverlayConfirmTrade, OverlayDeclineTrade);
            overlay.EnableBackbutton = false;
            overlay.ButtonNaming = ButtonNaming.YES_NO;
            // The overlay blocks input, has no back button and answers yes/no: yes leads to
            // OverlayConfirmTrade and no to OverlayDeclineTrade. The gain handler stays registered
            // until ResetUI runs from one of them.
            OverlayGenerator.Instance.EnqueueOverlay(OverlayLayer.WINDOW, this, overlay);
        }

        /**
        * Register events
        * we need to wait for them because gameobject is not yet initialized
        */
        private void Start()
        {
            // The enter highlights and clicks are also reset when the action stops being available
            // or is played, so they do not outlive the enter phase.
            UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsRivalsId(RivalsGameActionId.Base_ActiveSkillLargeTradeShipEnter), this, OnActiveSkillEnterAvailable);
            UnityPlayerController.Instance.WhenActionIsNotAvailable(CommonActionId.AsRivalsId(RivalsGameActionId.Base_ActiveSkillLargeTradeShipEnter), this, ResetActiveSkillCards);
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsRivalsId(RivalsGameActionId.Base_ActiveSkillLargeTradeShipEnter), this, ResetActiveSkillCards);

            UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsRivalsId(RivalsGameActionId.Base_ActiveSkillLargeTradeShipCancel), this, OnActiveSkillCancelAvailable);
            UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsRivalsId(RivalsGameActionId.Base_ActiveSkillLargeTradeShip), this, OnActiveSkillPlayAvailable);
        }

        private void OnDestroy()
        {
            // Subscriptions are removed only while playing and while the controller instance still
            // exists.
            if (Application.isPlaying && UnityPlayerController.Instance != null)
            {
                UnityPlayerController.Instance.RemoveSubscriptions(this);
            }
        }
    }
}
