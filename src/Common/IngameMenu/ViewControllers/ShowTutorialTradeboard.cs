/*
 * Guides the player through a scripted trade on the trade board, one card at a time. Show waits
 * for the board to become visible if required, then Setup works out which side and resource the
 * player must pick next and passes that to the tutorial controller as the only allowed action.
 * Each accepted card raises a selected count; Setup runs again until both the give and get totals
 * reach their targets, and then the done callback fires. The selected bundles persist across
 * Show/Hide, so progress is kept if the step is hidden and shown again.
 */
using System;
using Cyrevio.GameLogic.Model.Advanced;
using Cyrevio.Unity.Components;
using Cyrevio.Unity.UI.Trade;
using Common.Unity.UI;
using Common.Unity.Utilities;
using UnityEngine;

namespace Common.IngameMenu.ViewControllers
{
    public class ShowTutorialTradeboard : ShowTutorialElementBase
    {
        private Transform oldUiElementParent;
        private Action onDoneAction;
        private ResourceVector neededGiveBundle;
        private ResourceVector neededGetBundle;

        private ResourceVector selectedGiveBundle = new ResourceVector();
        private ResourceVector selectedGetBundle = new ResourceVector();
        
        private bool isShowing;
        private TradeBoardTouchHandler touchHandler;

        public ShowTutorialTradeboard(ResourceVector give, ResourceVector get, Transform uiParent, Action onDone)
        {
            neededGiveBundle = give;
            neededGetBundle = get;
            onDoneAction = onDone;
        }

        public override void Show()
        {
            // Guards against a second subscription to the board and card events when Show is
            // called twice.
            if (isShowing)
            {
                return;
            }

            isShowing = true;
            // Passing NONE means no tutorial button is clickable, so only trade board cards can
            // move the step forward.
            MonoBehaviourSingleton<IngameTutorialController>.Instance.SetClickableButton(Common.Unity.UI.TutorialUiReferences.UiElement.NONE);
            // WaitForTradeboardOpened comes from the base class; when it is set and the board is
            // hidden, Setup is deferred to the board's OnVisible event instead of running now.
            if (WaitForTradeboardOpened && !TradeBoardController.Instance.Tradeboard.IsBoardVisible)
            {
                TradeBoardController.Instance.Tradeboard.OnVisible += OnTradeBoardVisible;
            }
            else
            {
                Setup();
            }
            touchHandler = TradeBoardController.Instance.Tradeboard.GetComponent<TradeBoardTouchHandler>();
            touchHandler.CardSelected += HookCardSelected;
        }

        public override void Hide()
        {
            if (!isShowing)
            {
                return;
            }

            isShowing = false;
            // Only the card selection handler is removed here; the selected counts are kept.
            touchHandler.CardSelected -= HookCardSelected;
        }

        private void OnTradeBoardVisible(bool visible)
        {
            // Unsubscribes first so Setup runs once per wait, whatever the visible argument is.
            TradeBoardController.Instance.Tradeboard.OnVisible -= OnTradeBoardVisible;
            Setup();
        }

        private void Setup()
        {
            SelectedCardType cardType = GetCardType();
            ResourceIndex resourceIndex = GetResourceIndex(cardType);
            
            MonoBehaviourSingleton<IngameTutorialController>.Instance.SetAllowedTradeBoardAction(cardType, resourceIndex);

            // ingameRefs comes from the base class; the normal background is turned off while the
            // trade is being guided.
            ingameRefs.normalBackground.gameObject.SetActive(false);
        }

        /// <summary>
        /// Returns the first resource, in ResourceIndex declaration order, whose needed count
        /// differs from the selected count on the chosen side. For example, if Brick needs 2 and 1
        /// is selected, and every resource before it matches, Brick is returned. If every count
        /// matches, the fallback is Lumber.
        /// </summary>
        private ResourceIndex GetResourceIndex(SelectedCardType cardType)
        {
            ResourceVector neededResource = neededGiveBundle;
            ResourceVector selectedResource = selectedGiveBundle;
            if (cardType == SelectedCardType.OPPONENT_INVENTORY)
            {
                neededResource = neededGetBundle;
                selectedResource = selectedGetBundle;
            }

            foreach (ResourceIndex resourceIndex in Enum.GetValues(typeof(ResourceIndex)))
            {
                if (neededResource[resourceIndex] != selectedResource[resourceIndex])
                {
                    return resourceIndex;
                }
            }

            return ResourceIndex.Lumber;
        }

        /// <summary>
        /// Compares only totals, not per-resource counts: the give side is worked on until its
        /// total matches, then the get side. For example, with 2 needed give cards and 2 selected,
        /// the opponent inventory is chosen.
        /// </summary>
        private SelectedCardType GetCardType()
        {
            if (neededGiveBundle.Sum == selectedGiveBundle.Sum)
            {
                return SelectedCardType.OPPONENT_INVENTORY;
            }

            return SelectedCardType.PLAYER_INVENTORY;
        }

        private void HookCardSelected(CyrevioGameCardComponent card, SelectedCardType cardType)
        {
            ResourceIndex resource = TradeBoard.GetResourceIndex(card);
            // Cards the controller does not allow are ignored, so the counts only rise for the
            // side and resource Setup last allowed.
            if (!MonoBehaviourSingleton<IngameTutorialController>.Instance.IsTradeboadCardSelectable(cardType, resource))
            {
                return;
            }

            if (cardType == SelectedCardType.PLAYER_INVENTORY)
            {
                selectedGiveBundle[resource]++;
            }
            else
            {
                selectedGetBundle[resource]++;
            }

            // The step completes only when both totals match; otherwise Setup moves the allowed
            // action to the next mismatched resource.
            if (neededGiveBundle.Sum == selectedGiveBundle.Sum && neededGetBundle.Sum == selectedGetBundle.Sum)
            {
                ExecuteOnDone();
            }
            else
            {
                Setup();
            }
        }

        private void ExecuteOnDone()
        {
            if (onDoneAction != null)
            {
                onDoneAction();
            }
        }
    }
}
