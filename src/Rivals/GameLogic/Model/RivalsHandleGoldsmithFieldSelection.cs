/*
 * Handles the goldsmith action card in two stages, paying resources and then gaining them. When
 * the goldsmith action becomes available, the action and event are stored, the payable fields are
 * highlighted, and a pay click handler is registered. Each accepted touch on one of the player's
 * own cards turns a field down. Once the rule reports enough paid, a gain bubble is shown to that
 * player, the pay handler is swapped for the gain handler, and regions below three are
 * highlighted. Gain touches turn fields up with an animation. When enough has been gained, both
 * handlers and the highlights are cleared and the action is played. A cancel action is stored
 * separately and played with the same UI reset.
 */
using Common.GameLogic.Controllers;
using Common.GameLogic.Model;
using Common.GameLogic.Unity;
using Rivals.GameLogic.Rules;
using Rivals.Unity;
using Rivals.Unity.UI.BubbleSystem;
using System.Collections.Generic;
using UnityEngine;

namespace Rivals.GameLogic.Model
{
    /// <summary>
    /// Class for handling touch input, when the goldsmith card is played
    /// and fields are selected to pay or gain with this card.
    /// </summary>
    public class RivalsHandleGoldsmithFieldSelection : MonoBehaviour
    {
        /// <summary>
        /// Loaded from Resources in Start; the path is the bubble system path plus the bubble's
        /// asset name.
        /// </summary>
        BubbleMappingEntry goldsmithGainBubble = null;
        
        CommonGameActionState cancelGoldsmithAction = null;

        CommonGameActionState goldsmithAction = null;

        /// <summary>
        /// Kept so the payment check can later reach the game state for the bubble and the
        /// principality lookup.
        /// </summary>
        DelayedControllerEvent goldsmithEvent;

        /// <summary>
        /// Guards only the gain stage; pay touches turn their field down without waiting for an
        /// animation.
        /// </summary>
        private bool isAnimating = false;

        void Start()
        {
            string bubblePath = BubbleController.bubbleSystemPath + "GoldsmithGainResourcesBubble";
            goldsmithGainBubble = Resources.Load(bubblePath, typeof(BubbleMappingEntry)) as BubbleMappingEntry;

            UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsRivalsId(RivalsGameActionId.Base_ActionCardGoldsmithCancel), this, OnGoldsmithCancelAvailable);
            UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsRivalsId(RivalsGameActionId.Base_ActionCardGoldsmith), this, OnGoldsmithSelectFieldsAvailable);
        }

        void OnDestroy()
        {
            // Both handlers are deregistered because either one may be active, depending on which
            // stage was reached.
            if (RivalsCardClick.Instance != null)
            {
                RivalsCardClick.Instance.DeregisterCardClick(HandleTouchForGoldsmithResourcePayed, false);
                RivalsCardClick.Instance.DeregisterCardClick(HandleTouchForGoldsmithResourceGained, false);
            }
            if (Application.isPlaying && UnityPlayerController.Instance != null)
            {
                UnityPlayerController.Instance.RemoveSubscriptions(this);
            }
        }
       
        #region Cancel button stuff

        private void OnGoldsmithCancelAvailable(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            cancelGoldsmithAction = action;
        }

        private void ButtonCancelAction()
        {
            ResetGoldsmithUI();
            UnityPlayerController.Instance.PlayAction(cancelGoldsmithAction);
        }

        private void ResetGoldsmithUI()
        {
            // Clears both stages' handlers regardless of which one is active, so it can serve both
            // cancel and confirm.
            RivalsPrincipalitysComponent.Instance.HideAllHighlights();
            RivalsCardClick.Instance.DeregisterCardClick(HandleTouchForGoldsmithResourcePayed, false);
            RivalsCardClick.Instance.DeregisterCardClick(HandleTouchForGoldsmithResourceGained, false);
        }

        #endregion

        #region Resource pay and gain stuff
        private void OnGoldsmithSelectFieldsAvailable(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            goldsmithAction = action;
            goldsmithEvent = delayedEvent;
            
            var principality = RivalsPrincipalitysComponent.Instance.GetPrincipalityForPlayerId(delayedEvent.RivalsGameState, action.PlayerId.Value);
            foreach(var position in action.RivalsGameActionState.SpecialTradeState.PossibleFieldsForPay)
            {
                principality.HighlightCardAtPosition(position, RivalsHighlightType.PayResources, true);
            }
            // Any earlier registration is removed first, for the case where the action becomes
            // available again while the pay handler is still registered.
            RivalsCardClick.Instance.DeregisterCardClick(HandleTouchForGoldsmithResourcePayed, false);
            RivalsCardClick.Instance.RegisterCardClick(HandleTouchForGoldsmithResourcePayed, false);
        }

        private void ConfirmGoldsmithPlayAction()
        {
            ResetGoldsmithUI();
            UnityPlayerController.Instance.PlayAction(goldsmithAction);
        }

        private void HandleTouchForGoldsmithResourcePayed(UnityGameBase.TouchInformation touchInfo)
        {
            var touchedCard = RivalsCardClick.Instance.GetTouchedCard();

            if (touchedCard == null)
            {
                return;
            }

            RivalsGameCardState cardState = touchedCard.currentState;
            // Cards owned by other players are ignored for payment.
            if (cardState.CardData.OwnerPlayerID != goldsmithAction.PlayerId)
            {
                return;
            }
            if (!BaseActionCardGoldsmithRule.AddToSelectedFieldsPay(goldsmithAction.RivalsGameActionState, cardState))
            {
                return;
            }
            // No completion callback is passed, so the payment check runs immediately after the
            // turn-down starts.
            RivalsHandleResourcePayment.ViewTurnResourceFieldDown(touchedCard, null);
            CheckEnoughGoldPayed();
        }

        private void CheckEnoughGoldPayed()
        {
            // Until the rule reports enough paid, the pay handler stays active and nothing else
            // changes.
            if (!BaseActionCardGoldsmithRule.EnoughPayedResources(goldsmithAction.RivalsGameActionState))
            {
                return;
            }
            // The bubble is shown only to the goldsmith's player, given as a single-entry list of
            // player ids.
            BubbleController.Instance.ShowBubble(goldsmithEvent.GameState, goldsmithGainBubble, new List<int>() { goldsmithAction.PlayerId.Value }, true);

            // The handlers are swapped so that further touches count as gains instead of payments.
            RivalsCardClick.Instance.DeregisterCardClick(HandleTouchForGoldsmithResourcePayed, false);
            RivalsCardClick.Instance.RegisterCardClick(HandleTouchForGoldsmithResourceGained, false);

            // the goldsmith can only gain resources, that are NOT already 3 geared  
            int playerId = goldsmithAction.PlayerId.Value;
            RivalsPrincipalityView principality = RivalsPrincipalitysComponent.Instance.GetPrincipalityForPlayerId(goldsmithEvent.RivalsGameState, playerId);
            RivalsPrincipalityState principalityState = goldsmithEvent.RivalsGameState.GetPrincipalityStateForPlayer(playerId);
            // Special region cards are included as well as the normal regions.
            List<RivalsCardData> allRegions = RivalsPrincipalityManager.regions.GetRegionCardsIncludingSpecial(principalityState);

            foreach (RivalsCardData selectRegion in allRegions)
            {
                RivalsGameCardComponent card = principality.GetCardComponentAtPosition(selectRegion.GridPosition);
                var cardState = card.currentState;
                // Regions whose rotation already gives three or more are skipped. For example, a
                // region at 2 is highlighted, while one at 3 is left out.
                if (cardState.GetTotalAttributeAmountFromRotation() >= 3)
                {
                    continue;
                }
                else
                {
                    principality.HighlightCardAtPosition(cardState.CardData.GridPosition, RivalsHighlightType.GainResources, true);
                }
            }
        }

        private void HandleTouchForGoldsmithResourceGained(UnityGameBase.TouchInformation touchInfo)
        {
            // Touches are dropped while a turn-up animation is running, so each gain is checked
            // before the next one is accepted.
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
            if (!BaseActionCardGoldsmithRule.AddToSelectedFieldsGain(goldsmithAction.RivalsGameActionState, cardState))
            {
                return;
            }
            
            // The flag is cleared in the completion callback only after CheckEnoughGainedResources
            // has run.
            isAnimating = true;
            RivalsHandleResourcePayment.ViewTurnResourceFieldUp(touchedCard, tween =>
            {
                CheckEnoughGainedResources();
                isAnimating = false;
            });            
        }

        private void CheckEnoughGainedResources()
        {
            // Returns while the gain is incomplete, leaving the gain handler registered.
            if (!BaseActionCardGoldsmithRule.EnoughGainedResources(goldsmithAction.RivalsGameActionState))
            {
                return;
            }
            RivalsCardClick.Instance.DeregisterCardClick(HandleTouchForGoldsmithResourceGained, false);

            ConfirmGoldsmithPlayAction();
        }
        #endregion
    }
}
