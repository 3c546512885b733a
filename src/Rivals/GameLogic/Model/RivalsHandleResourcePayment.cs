/*
 * Drives the local player's payment of resources for two flows: building a card, and paying to
 * swap a hand card before searching a draw stack. Start subscribes handlers to
 * UnityPlayerController availability and play notifications. The handlers cache the offered action
 * and its DelayedControllerEvent in fields, highlight the resource cards that can pay, and
 * register card-click or tap handlers. Each accepted click records a payment through BaseBuildRule
 * or BaseSwapCardRule and turns the card view down one step. Once the rules report enough paid,
 * the build action is played and its fields are reset, while the stack-search flow switches to a
 * tap on a draw stack.
 */
using System;
using System.Collections.Generic;
using Common.GameLogic.Controllers;
using Common.GameLogic.Model;
using Common.GameLogic.Unity;
using Common.Unity;
using Common.Unity.Utilities;
using Rivals;
using Rivals.GameLogic.Rules;
using Rivals.GameLogic.View;
using Rivals.Unity;
using Rivals.Unity.Components;
using UnityEngine;
using UnityGameBase;

namespace Rivals.GameLogic.Model
{
    /// <summary>
    /// Handles the options for paying the required resources for build actions and stack search
    /// </summary>
    public class RivalsHandleResourcePayment : UnityGameBase.GameComponent<GameRoot>
    {
        /// <summary>
        /// Assigned in Awake, so a later Awake on another instance overwrites it and the last one
        /// to wake is the instance others reach.
        /// </summary>
        public static RivalsHandleResourcePayment Instance { get; private set; }
        /// <summary>
        /// Build action offered for resource selection, cached only for the event's own player; it
        /// is null outside a build payment, and the button handlers return early while it is null.
        /// </summary>
        private CommonGameActionState buildCardPlayAction;
        /// <summary>
        /// Event paired with buildCardPlayAction; its game state is used to look up the
        /// principality, the build card definition and the principality view.
        /// </summary>
        private DelayedControllerEvent buildCardPlayEvent;
        /// <summary>
        /// Cached only when the cancel action belongs to the event's player;
        /// OnButtonClickedCancelBuildCard does nothing while this is null.
        /// </summary>
        private CommonGameActionState buildCardCancelAction;

        /// <summary>
        /// Cached when entering stack-search payment becomes available, and played when the
        /// pay-for-stack-search button is clicked.
        /// </summary>
        private CommonGameActionState enterSwapHandCardPayAction;
        private CommonGameActionState cancelSwapHandCardPayAction;
        /// <summary>
        /// Swap action whose state collects the paid resource fields and the chosen draw stack
        /// index before it is played.
        /// </summary>
        private CommonGameActionState swapHandCardPayAction;
        private DelayedControllerEvent swapHandCardPayEvent;

        /// <summary>
        /// Raised after each resource is added in HandleTouchForSpendResources, with the clicked
        /// card's world position and the updated build action state.
        /// </summary>
        public event Action<Vector3, RivalsGameActionState> OnResourceSelected;

        private void Awake()
        {
            Instance = this;
        }

        private void Start()
        {
            // Build flow: resource selection, then its cancel option.
            UnityPlayerController.Instance.WhenActionIsAvailable(
                CommonActionId.AsRivalsId(RivalsGameActionId.Base_SelectResourcesForBuild), this,
                BuildCardSelectFieldAvailable);
            UnityPlayerController.Instance.WhenActionIsAvailable(
                CommonActionId.AsRivalsId(RivalsGameActionId.Base_CancelBuildChooseResource), this,
                BuildCardCancelAvailable);

            // Stack-search flow: enter, cancel and pay. Playing either the cancel action or the
            // pay action resets the action button to Deactivated through RestoreActionButton.
            UnityPlayerController.Instance.WhenActionIsAvailable(
                CommonActionId.AsRivalsId(RivalsGameActionId.Base_SwapHandCardPayResourcesEnter), this,
                SwapHandCardEnterPayAvailable);
            UnityPlayerController.Instance.WhenActionIsAvailable(
                CommonActionId.AsRivalsId(RivalsGameActionId.Base_SwapHandCardPayResourcesCancel), this,
                SwapHandCardCancelPayAvailable);
            UnityPlayerController.Instance.WhenActionPlayed(
                CommonActionId.AsRivalsId(RivalsGameActionId.Base_SwapHandCardPayResourcesCancel), this, RestoreActionButton);
            UnityPlayerController.Instance.WhenActionIsAvailable(
                CommonActionId.AsRivalsId(RivalsGameActionId.Base_SwapHandCardPayResourcesForStackSearch), this,
                SwapHandCardPayResourcesAvailable);
            // When the pay action stops being available, the click and tap handlers are removed so
            // later touches add no payment and choose no stack.
            UnityPlayerController.Instance.WhenActionIsNotAvailable(
                CommonActionId.AsRivalsId(RivalsGameActionId.Base_SwapHandCardPayResourcesForStackSearch), this,
                SwapHandCardPayResourcesUnavailable);
            UnityPlayerController.Instance.WhenActionPlayed(
                CommonActionId.AsRivalsId(RivalsGameActionId.Base_SwapHandCardPayResourcesForStackSearch), this, RestoreActionButton);

            // Static event, so it is unsubscribed in OnDestroy to keep a destroyed instance from
            // being called.
            RivalsPayForStackSearchButton.OnPayForStackSearchClicked += OnPayForStackSearchClicked;

        }

        private void OnDestroy()
        {
            // The singletons may already be destroyed during teardown, hence the null checks
            // before removing handlers.
            if (RivalsCardClick.Instance != null)
            {
                RivalsCardClick.Instance.DeregisterCardClick(HandleTouchForHandCardPayResources);
            }
            if (Application.isPlaying && UnityPlayerController.Instance != null)
            {
                UnityPlayerController.Instance.RemoveSubscriptions(this);
            }
            RivalsPayForStackSearchButton.OnPayForStackSearchClicked -= OnPayForStackSearchClicked;
        }

        private void SwapHandCardEnterPayAvailable(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            enterSwapHandCardPayAction = action;
        }

        private void OnPayForStackSearchClicked()
        {
            // A click before the enter action has been offered does nothing.
            if (enterSwapHandCardPayAction == null)
            {
                return;
            }
            UnityPlayerController.Instance.PlayAction(enterSwapHandCardPayAction);
        }

        private void SwapHandCardCancelPayAvailable(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            cancelSwapHandCardPayAction = action;
           // The action button becomes a skip button whose click plays the cached cancel action.
           RivalsActionButton.Instance.SetButtonState(RivalsActionButtonStates.SkipOptionalAction, OnButtonClickedCancelPayResourceForCardSwap);
        }

        private void OnButtonClickedCancelPayResourceForCardSwap()
        {
            UnityPlayerController.Instance.PlayAction(cancelSwapHandCardPayAction);
        }

        private void RestoreActionButton(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            RivalsActionButton.Instance.SetButtonState(RivalsActionButtonStates.Deactivated, null);
        }

        private void SwapHandCardPayResourcesAvailable(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            swapHandCardPayAction = action;
            swapHandCardPayEvent = delayedEvent;

            // A null RequiredAttributeAmount skips this shortcut. A value of 0 or less means
            // nothing is left to pay, so highlighting is skipped and the flow goes straight to
            // choosing a draw stack.
            if(swapHandCardPayAction.RivalsGameActionState.RequiredAttributeAmount != null && swapHandCardPayAction.RivalsGameActionState.RequiredAttributeAmount.Value <= 0)
            {
                OnEnoughResourcesPayedForStackSearch();
                return;
            }
            RivalsPrincipalitysComponent.Instance.HideAllHighlights();
            // The view is looked up from the event's game state, and the principality state is
            // indexed by the same player id, so both describe the paying player.
            var principalityView = RivalsPrincipalitysComponent.Instance.GetPrincipalityForPlayerId(swapHandCardPayEvent.RivalsGameState, swapHandCardPayAction.PlayerId.Value);
            var principality = delayedEvent.RivalsGameState.BoardState.Principalities[swapHandCardPayAction.PlayerId.Value];
            HighlightResourceFieldsWithResources(principality, principalityView);
            
            // Removing before adding keeps a repeated availability notification from leaving the
            // click handler registered twice.
            RivalsCardClick.Instance.DeregisterCardClick(HandleTouchForHandCardPayResources);
            RivalsCardClick.Instance.RegisterCardClick(HandleTouchForHandCardPayResources);
        }

        private void SwapHandCardPayResourcesUnavailable(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            RivalsCardClick.Instance.DeregisterCardClick(HandleTouchForHandCardPayResources);
            // The tap handler is removed as well, since it is only subscribed once payment is
            // already complete.
            UGB.Input.TapEvent -= new UnityGameBase.Core.Input.TouchDetection.TouchEventDelegate(TouchSwapCardChooseDrawStackForSearch);
        }

        private void HighlightResourceFieldsWithResources(RivalsPrincipalityState principality, RivalsPrincipalityView principalityView)
        {
            // Only fields whose rotation still yields a positive attribute amount get the
            // PayResources highlight; empty fields stay plain.
            var regionCards = RivalsPrincipalityManager.regions.GetRegionCardsIncludingSpecial(principality);
            foreach (var gridPositionCard in regionCards)
            {
                var cardState = gridPositionCard.GetCardState(principality);
                if (cardState.GetTotalAttributeAmountFromRotation() <= 0)
                {
                    continue;
                }
                principalityView.HighlightCardAtPosition(gridPositionCard.GridPosition,
                    RivalsHighlightType.PayResources, true);
            }
        }

        /// <summary>
        /// Reached once payment suffices: it swaps the resource highlights for draw-stack
        /// highlights and hands input from card clicks over to taps.
        /// </summary>
        private void OnEnoughResourcesPayedForStackSearch()
        {
            RivalsPrincipalitysComponent.Instance.HideAllHighlights();
            RivalsPrincipalitysComponent.Instance.HighlightStacksOfType(StackType.DrawStack, RivalsHighlightType.StackSearch);
            
            RivalsCardClick.Instance.DeregisterCardClick(HandleTouchForHandCardPayResources);
            // Removing first, then adding, leaves exactly one tap subscription even if this method
            // is reached more than once, because delegates to the same method and target compare
            // equal.
            UGB.Input.TapEvent -= new UnityGameBase.Core.Input.TouchDetection.TouchEventDelegate(TouchSwapCardChooseDrawStackForSearch);
            UGB.Input.TapEvent += new UnityGameBase.Core.Input.TouchDetection.TouchEventDelegate(TouchSwapCardChooseDrawStackForSearch);
        }

        private void HandleTouchForHandCardPayResources(TouchInformation touchInfo)
        {
            // Once enough has been paid, further clicks add nothing.
            if(BaseSwapCardRule.EnoughResourcesPayedForHandCardSwap(swapHandCardPayAction, swapHandCardPayEvent.RivalsGameState))
            {
                return;
            }
            var cardComponent = RivalsCardClick.Instance.GetTouchedCard();
            // Ignores misses, non-resource cards and fields with no amount left.
            if (cardComponent == null || !cardComponent.currentState.CardData.IsResource() || cardComponent.currentState.GetTotalAttributeAmountFromRotation() <= 0)
            {
                return;
            }

            // Records the field in the action state, and then lowers the clicked card's rotation
            // by one step in the view.
            BaseSwapCardRule.AddResourceFieldForPayment(swapHandCardPayAction.RivalsGameActionState, cardComponent.currentState);

            ViewTurnResourceFieldDown(cardComponent);

            // Checked again after adding, so the click that completes the payment moves straight
            // on to stack selection.
            if (BaseSwapCardRule.EnoughResourcesPayedForHandCardSwap(swapHandCardPayAction, swapHandCardPayEvent.RivalsGameState))
            {
                OnEnoughResourcesPayedForStackSearch();
            }
        }

        private void TouchSwapCardChooseDrawStackForSearch(TouchInformation touchInfo)
        {
            var stackComponent = RivalsCardClick.Instance.GetTouchedDrawStack();
            // Taps that miss a draw stack, or that hit an empty one, are ignored and the handler
            // stays subscribed.
            if (stackComponent == null || stackComponent.GetCardsCount() <= 0)
            {
                return;
            }
            // The stack object and index are stored before the action is played. The tap handler
            // is removed first so a second tap cannot play the action again.
            RivalsCardFanComponent.Instance.stackInteraction.SetDrawStackObject(stackComponent.gameObject);
            swapHandCardPayAction.RivalsGameActionState.DrawStackInteraction.StackIndex = stackComponent.GetDrawStackIndex();
            UGB.Input.TapEvent -= new UnityGameBase.Core.Input.TouchDetection.TouchEventDelegate(TouchSwapCardChooseDrawStackForSearch);
            RivalsPrincipalitysComponent.Instance.HideAllHighlights();
            UnityPlayerController.Instance.PlayAction(swapHandCardPayAction);
        }

        private void BuildCardSelectFieldAvailable(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            // A total cost of 0 or less after reduction needs no selection, so the action is
            // played at once and nothing is cached or registered.
            if (BaseBuildRule.GetTotalBuildResourceCosts(action.RivalsGameActionState.BuildCost.Cost,
                    action.RivalsGameActionState.BuildCost.CostsReduction) <= 0)
            {
                UnityPlayerController.Instance.PlayAction(action);
                return;
            }

            var principalityView = RivalsPrincipalitysComponent.Instance.GetPrincipalityForActivePlayer(delayedEvent.RivalsGameState);
            principalityView.HideAllHighlights();

            // Clicks are registered and the action cached only for the event's own player; the pay
            // indicator canvas is updated in either case.
            if (action.PlayerId.Value == delayedEvent.PlayerId)
            {
                RivalsCardClick.Instance.RegisterCardClick(HandleTouchForSpendResources);
                buildCardPlayAction = action;
                buildCardPlayEvent = delayedEvent;
                HighlightFieldsForSpendResources(action, principalityView);
            }
            MonoBehaviourSingleton<RivalsPayIndicatorComponent>.Instance.UpdateSelectResourcesCanvas(action, delayedEvent);
        }

        private void BuildCardCancelAvailable(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            if (action.PlayerId.Value == delayedEvent.PlayerId)
            {
                buildCardCancelAction = action;
            }
        }

        private void HighlightFieldsForSpendResources(CommonGameActionState action, RivalsPrincipalityView principalityView)
        {
            var cardList = action.RivalsGameActionState.BuildCost.Cost;
            principalityView.HighlightCardsForBuildCosts(cardList);
        }

        private void HandleTouchForSpendResources(TouchInformation touchInfo)
        {
            var cardComponent = RivalsCardClick.Instance.GetTouchedCard();
            // Rejects misses, resource types the build no longer needs, empty fields, and cards
            // owned by a player other than the action's player.
            if (cardComponent == null || !BaseBuildRule.NeedResourceTypeForBuild(buildCardPlayAction.RivalsGameActionState, cardComponent.currentState)
                                      || cardComponent.currentState.GetTotalAttributeAmountFromRotation() <= 0
                                      || buildCardPlayAction.PlayerId.Value != cardComponent.currentState.CardData.OwnerPlayerID.Value)
            {
                return;
            }

            BaseBuildRule.AddToSpendResources(buildCardPlayAction.RivalsGameActionState, cardComponent.currentState.CardData);

            ViewTurnResourceFieldDown(cardComponent);

            OnResourceSelected?.Invoke(cardComponent.transform.position, buildCardPlayAction.RivalsGameActionState);

            // Once this resource type is fully covered, its remaining highlights are hidden, so
            // only fields that are still needed stay marked.
            if (!BaseBuildRule.NeedResourceTypeForBuild(buildCardPlayAction.RivalsGameActionState, cardComponent.currentState))
            {
                var principalityView = RivalsPrincipalitysComponent.Instance.GetPrincipalityForActivePlayer(buildCardPlayEvent.RivalsGameState);
                principalityView.HideHighlightForCardOfResourceType(cardComponent.currentState.CardData.GetResourceType());
            }

            // The costs reduction is recomputed from the player's region cards against the
            // definition of the card being built, then used for the completion check.
            var principality = buildCardPlayEvent.RivalsGameState.GetPrincipalityStateForPlayer(buildCardPlayAction.PlayerId.Value);
            var cardDefinition = CardDefinitionsResourceComponent.Instance.GetCardDefinitionById(buildCardPlayEvent.RivalsGameState.IntermediateState.BuildCardDefinition.Id);
            int costsReduction = RivalsPrincipalityManager.regions.GetCostsReductionForCardDefinition(principality, cardDefinition);
            if (BaseBuildRule.HasSpendEnoughResourcesForBuild(buildCardPlayAction.RivalsGameActionState, costsReduction))
            {
                OnConfirmBuildCardSelection();
            }
        }

        /// <summary>
        /// Lowers the card's rotation by reducedValue steps through its int value; for example, the
        /// default of 1 moves it down by one. It refreshes the view, passing onFinish to the tween,
        /// hides the highlight once the amount reaches 0 or less, and plays the turn-down sound.
        /// </summary>
        public static void ViewTurnResourceFieldDown(RivalsGameCardComponent cardCompo, Action<AbstractGoTween> onFinish = null, int reducedValue = 1)
        {
            var cardState = cardCompo.currentState;
            cardState.RotationState = (RotationStates)((int)cardState.RotationState - reducedValue);
            cardCompo.UpdateFromDefinition(cardState, onFinish);
            
            if(cardState.GetTotalAttributeAmountFromRotation() <= 0)
            {
                cardCompo.HideHighlight();
            }
            RivalsHandleAudio.Instance.OnCardViewTurnedDown();
        }

        /// <summary>
        /// Mirror of ViewTurnResourceFieldDown that always rises by one step; the highlight is
        /// hidden once the amount reaches 3 or more.
        /// </summary>
        public static void ViewTurnResourceFieldUp(RivalsGameCardComponent cardCompo, Action<AbstractGoTween> onFinish = null)
        {
            var cardState = cardCompo.currentState;
            cardState.RotationState = (RotationStates)((int)cardState.RotationState + 1);
            cardCompo.UpdateFromDefinition(cardState, onFinish);
            
            if(cardState.GetTotalAttributeAmountFromRotation() >= 3)
            {
                cardCompo.HideHighlight();
            }

            RivalsHandleAudio.Instance.OnCardViewTurnedUp();
        }

        private void OnCancelBuildCardSelection()
        {
            // The cancelled flag is set on the action state before the action is played, and the
            // build fields and highlights are cleared afterwards.
            buildCardCancelAction.RivalsGameActionState.BuildCost.ActionCancelled = true;
            UnityPlayerController.Instance.PlayAction(buildCardCancelAction);
            ResetBuildCard();
        }

        private void OnConfirmBuildCardSelection()
        {
            // Deferred to a coroutine so the build is only played after the pay indicator
            // animation ends.
            StartCoroutine(PlayBuildActionAfterAnimation());
        }

        private System.Collections.IEnumerator PlayBuildActionAfterAnimation()
        {
            // Checked once per frame until animationRunning turns false.
            yield return new WaitUntil(() => !MonoBehaviourSingleton<RivalsPayIndicatorComponent>.Instance.animationRunning);

            UnityPlayerController.Instance.PlayAction(buildCardPlayAction);
            ResetBuildCard();
        }

        /// <summary>
        /// Clears all three build fields, removes the payment click handler and hides every
        /// highlight, which makes both button handlers return early again.
        /// </summary>
        private void ResetBuildCard()
        {
            buildCardPlayAction = null;
            buildCardPlayEvent = null;
            buildCardCancelAction = null;
            RivalsCardClick.Instance.DeregisterCardClick(HandleTouchForSpendResources);
            RivalsPrincipalitysComponent.Instance.HideAllHighlights();
        }

        /// <summary>
        /// Pays automatically. It walks the player's region cards and spends units from each field
        /// for as long as the build still needs that field's type, then checks for completion after
        /// each field.
        /// </summary>
        public void OnButtonClickedIDontCarePayResources()
        {
            if(buildCardPlayAction == null)
            {
                return;
            }
            
            int playerId = buildCardPlayAction.PlayerId.Value;
            var principal = buildCardPlayEvent.RivalsGameState.GetPrincipalityStateForPlayer(playerId);

            var principalCards = RivalsPrincipalityManager.regions.GetRegionCardsIncludingSpecial(principal);
            foreach (var gridPositionCard in principalCards)
            {
                var cardState = gridPositionCard.GetCardState(principal);
                var attributeAmount = cardState.GetTotalAttributeAmountFromRotation();
                if (attributeAmount <= 0)
                {
                    continue;
                }

                // Example: for a field with amount 3 when the build needs one more unit of its
                // type, the first pass adds one unit, and the second pass breaks because the type
                // is no longer needed. Each unit also updates the pay indicator at the card's
                // position.
                for (int i = 0; i < attributeAmount; i++)
                {
                    if (!BaseBuildRule.NeedResourceTypeForBuild(buildCardPlayAction.RivalsGameActionState, cardState))
                    {
                        break;
                    }
                    var cardCompo = RivalsPrincipalitysComponent.Instance.GetPrincipalityForPlayerId(buildCardPlayEvent.RivalsGameState, playerId).GetCardComponentAtPosition(cardState.CardData.GridPosition);
                    MonoBehaviourSingleton<RivalsPayIndicatorComponent>.Instance.UpdateStuffs(cardCompo.transform.position, cardState.CardData.GetResourceType());
                    BaseBuildRule.AddToSpendResources(buildCardPlayAction.RivalsGameActionState, cardState.CardData);
                }

                var cardDefinition = CardDefinitionsResourceComponent.Instance.GetCardDefinitionById(buildCardPlayEvent.RivalsGameState.IntermediateState.BuildCardDefinition.Id);
                int costsReduction = RivalsPrincipalityManager.regions.GetCostsReductionForCardDefinition(principal, cardDefinition);
                // On success the build is played after the animation, and the loop stops so no
                // further fields are spent.
                if (BaseBuildRule.HasSpendEnoughResourcesForBuild(buildCardPlayAction.RivalsGameActionState, costsReduction))
                {
                    OnConfirmBuildCardSelection();
                    RivalsHandleAudio.Instance.OnCardViewTurnedDown();
                    break;
                }
            }
        }

        public void OnButtonClickedCancelBuildCard()
        {
            if (buildCardCancelAction == null)
            {
                return;
            }
            // Reached only while a cancel action is cached.
            OnCancelBuildCardSelection();
        }
    }
}
