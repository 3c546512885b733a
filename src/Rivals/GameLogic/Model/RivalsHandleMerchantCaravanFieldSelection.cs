/*
 * Drives the acting player's merchant caravan selection in two touch steps. When the select action
 * becomes available, the pay fields are highlighted, and touches add fields to pay through the
 * goldsmith rule. Once that rule reports enough paid, a bubble is shown, the touch handler is
 * swapped and region cards below 3 are highlighted for gaining. Each accepted gain field is turned
 * up by an animation whose callback checks whether enough has been gained; when it has, the UI is
 * reset and the stored action is played. The action and event from the select step are kept in
 * fields for all later handlers.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityGameBase;
using UnityGameBase.Core.Input;
using UnityGameBase.Core.Utils;
using Common.GameLogic.Controllers;
using Common.GameLogic.Model;
using Common.GameLogic.Unity;
using Common.Net;
using Rivals.Unity;
using Rivals.Unity.UI.BubbleSystem;

namespace Rivals.GameLogic.Model
{
    public class RivalsHandleMerchantCaravanFieldSelection : MonoBehaviour 
    {
        /// <summary>
        /// Bubble asset loaded in Start and shown once payment is complete; the as cast leaves it
        /// null if the loaded object is not a BubbleMappingEntry.
        /// </summary>
        private BubbleMappingEntry merchantCaravangainResourcesBubble;

        private CommonGameActionState cancelMerchantCaravanAction;
        private CommonGameActionState merchantCaravanAction;

        private DelayedControllerEvent merchantCaravanEvent;

        /// <summary>
        /// True while a gain field's turn-up tween runs; gain touches are ignored until its
        /// callback clears it.
        /// </summary>
        private bool isAnimating;
        /// <summary>
        /// Register events
        /// we need to wait for them because gameobject is not yet initialized
        /// </summary>
        private void Start()
        {

            string path = BubbleController.bubbleSystemPath + "MerchantCaravanGainResourcesBubble";
            merchantCaravangainResourcesBubble = Resources.Load(path, typeof(BubbleMappingEntry)) as BubbleMappingEntry;

            UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsRivalsId(RivalsGameActionId.Base_ActionCardMerchantCaravanCancel), this, OnMerchantCaravanCancelAvailable);
            UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsRivalsId(RivalsGameActionId.Base_ActionCardMerchantCaravan), this, OnMerchantCaravanSelectFieldsAvailable);
        }

        private void OnDestroy()
        {
            // Both touch handlers are removed so the click component keeps no delegate bound to
            // this destroyed instance.
            if (RivalsCardClick.Instance != null)
            {
                RivalsCardClick.Instance.DeregisterCardClick(HandleTouchForResourcePayed);
                RivalsCardClick.Instance.DeregisterCardClick(HandleTouchForResourceGained);
            }
            if (Application.isPlaying && UnityPlayerController.Instance != null)
            {
                UnityPlayerController.Instance.RemoveSubscriptions(this);
            }
        }

        /// <summary>
        /// Stores the cancel action.
        /// </summary>
        /// <param name="action"></param>
        private void OnMerchantCaravanCancelAvailable(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            cancelMerchantCaravanAction = action;
        }

        private void ButtonCancelAction()
        {
            ResetUI();
            UnityPlayerController.Instance.PlayAction(cancelMerchantCaravanAction);
        }

        private void ResetUI()
        {
            RivalsPrincipalitysComponent.Instance.HideAllHighlights();
            RivalsCardClick.Instance.DeregisterCardClick(HandleTouchForResourcePayed);
            RivalsCardClick.Instance.DeregisterCardClick(HandleTouchForResourceGained);
        }

        /// <summary>
        /// Shows if merchant caravan can be played or not and sets up UI parts.
        /// </summary>
        /// <param name="action"></param>
        private void OnMerchantCaravanSelectFieldsAvailable(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            
            merchantCaravanAction = action;
            merchantCaravanEvent = delayedEvent;

            RivalsPrincipalityView principalityView = RivalsPrincipalitysComponent.Instance.GetPrincipalityForPlayerId(delayedEvent.RivalsGameState, (int)action.PlayerId);

            // Only fields in PossibleFieldsForPay are highlighted; the touch handler itself relies
            // on the owner check and the rule.
            foreach (CardGridPosition possibleField in action.RivalsGameActionState.SpecialTradeState.PossibleFieldsForPay)
            {
                principalityView.HighlightCardAtPosition(possibleField, RivalsHighlightType.PayResources);
            }

            // Deregistering first keeps the handler from being registered twice when the action
            // becomes available again.
            RivalsCardClick.Instance.DeregisterCardClick(HandleTouchForResourcePayed);
            RivalsCardClick.Instance.RegisterCardClick(HandleTouchForResourcePayed);
        }

        private void ConfirmMerchantCaravanPlayAction()
        {
            ResetUI();
            UnityPlayerController.Instance.PlayAction(merchantCaravanAction);
        }

        private void HandleTouchForResourcePayed(TouchInformation touchInfo)
        {
            RivalsGameCardComponent cardComponent = RivalsCardClick.Instance.GetTouchedCard();
            if (cardComponent == null)
            {
                return;
            }
            RivalsGameCardState card = cardComponent.currentState;

            // Cards owned by another player are ignored before the rule is asked.
            if (card.CardData.OwnerPlayerID != merchantCaravanAction.PlayerId)
            {
                return;
            }

            // The goldsmith rule both validates and records the pay field; a rejected field is
            // neither turned down nor counted.
            if(!Rules.BaseActionCardGoldsmithRule.AddToSelectedFieldsPay(merchantCaravanAction.RivalsGameActionState, card))
            {
                return;
            }

            // Each accepted field is turned down with 1 in the view before the total is checked.
            RivalsHandleResourcePayment.ViewTurnResourceFieldDown(cardComponent, null, 1);

            CheckEnoughResourcesPayed();
        }

        private void CheckEnoughResourcesPayed()
        {
            // Below the required amount, the pay handler stays active for further touches.
            if (!Rules.BaseActionCardGoldsmithRule.EnoughPayedResources(merchantCaravanAction.RivalsGameActionState))
            {
                return;
            }

            // The bubble is shown only to the acting player.
            BubbleController.Instance.ShowBubble(merchantCaravanEvent.GameState, merchantCaravangainResourcesBubble, new List<int> { (int)merchantCaravanAction.PlayerId }, true);

            RivalsCardClick.Instance.DeregisterCardClick(HandleTouchForResourcePayed);
            RivalsCardClick.Instance.RegisterCardClick(HandleTouchForResourceGained);

            int playerId = (int)merchantCaravanAction.PlayerId;
            RivalsPrincipalityView principalityView = RivalsPrincipalitysComponent.Instance.GetPrincipalityForPlayerId(merchantCaravanEvent.RivalsGameState, playerId);
            RivalsPrincipalityState principalityState = merchantCaravanEvent.RivalsGameState.GetPrincipalityStateForPlayer(playerId);

            // highlight player region fields to indicate that he has to select resource
            List<RivalsCardData> fields = RivalsPrincipalityManager.regions.GetRegionCardsIncludingSpecial(principalityState);
            foreach (RivalsCardData field in fields)
            {
                RivalsGameCardComponent cardComponent = principalityView.GetCardComponentAtPosition(field.GridPosition);
                RivalsGameCardState cardState = cardComponent.currentState;
                // Fields already at 3 by rotation are left unhighlighted. Example: a field rotated
                // to 2 is highlighted, one at 3 is not.
                if (cardState.GetTotalAttributeAmountFromRotation() >= 3)
                {
                    continue;
                }
                principalityView.HighlightCardAtPosition(cardState.CardData.GridPosition, RivalsHighlightType.GainResources);
            }
        }

        private void HandleTouchForResourceGained(TouchInformation touchInfo)
        {
            if (this.isAnimating)
            {
                return;
            }

            RivalsGameCardComponent cardComponent = RivalsCardClick.Instance.GetTouchedCard();

            if (cardComponent == null)
            {
                return;
            }

            RivalsGameCardState card = cardComponent.currentState;

            // The rule validates and records the gain field; on rejection no animation starts.
            if (!Rules.BaseActionCardGoldsmithRule.AddToSelectedFieldsGain(merchantCaravanAction.RivalsGameActionState, card))
            { 
                return;
            }

            this.isAnimating = true;
            // The check runs in the tween callback, after the field is shown turned up. The flag
            // is cleared only after that check, which may already have played the action.
            RivalsHandleResourcePayment.ViewTurnResourceFieldUp(cardComponent, (tween) =>
            {
                CheckEnoughGainedResources();
                this.isAnimating = false;
            });
        }

        private void CheckEnoughGainedResources()
        {
            if (!Rules.BaseActionCardGoldsmithRule.EnoughGainedResources(merchantCaravanAction.RivalsGameActionState))
            {
                return;
            }
            // Removed before confirming; ResetUI then removes it again along with the pay handler
            // and hides the highlights.
            RivalsCardClick.Instance.DeregisterCardClick(HandleTouchForResourceGained);
            ConfirmMerchantCaravanPlayAction();
        }
    }
}
