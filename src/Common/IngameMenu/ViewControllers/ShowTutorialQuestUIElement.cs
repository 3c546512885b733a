/*
 * Runs a tutorial step that asks the player to press one UI button and points a 2D arrow at it.
 * Show makes the relevant button clickable, then either sets up at once or, when the step must
 * wait for the trade board, defers Setup until the board becomes visible. Setup hooks the
 * completion callback onto the element's button. For buttons inside the trade board, the step also
 * follows state changes and the mobile panel collapsing, so the arrow can lead the player back.
 * The isShowing flag keeps repeated Show or Hide calls from doubling subscriptions or unhooking
 * twice.
 */
using Common.Unity.UI;
using Common.Unity.Utilities;
using UnityEngine;
using UnityEngine.UI;
using System;
using Cyrevio.Unity.UI.Trade;

namespace Common.IngameMenu.ViewControllers
{
    public class ShowTutorialQuestUIElement : ShowTutorialQuestBase
    {
        private RectTransform elementToShow;
        private TutorialUiReferences.UiElement usedElementToClicked;
        private System.Action onDoneAction;
        /// <summary>
        /// Guards Show and Hide so that each does its work once per showing; base.Show still runs
        /// on every call.
        /// </summary>
        private bool isShowing;

        public ShowTutorialQuestUIElement(string headerText, string descText, RectTransform element, Transform uiParent, System.Action onDone, TutorialUiReferences.UiElement elementClicked) : base(headerText, descText)
        {
            elementToShow = element;
            usedElementToClicked = elementClicked;
            onDoneAction = onDone;
        }

        public override void Show()
        {
            base.Show();
            if(isShowing)
            {
                return;
            }
            isShowing = true;
            EnableBlockedButton();            
            // When WaitForTradeboardOpened is set and the board is closed, Setup is deferred to
            // OnTradeBoardVisible; in every other case it runs immediately.
            if(WaitForTradeboardOpened && !TradeBoardController.Instance.Tradeboard.IsBoardVisible)
            {
                TradeBoardController.Instance.Tradeboard.OnVisible += OnTradeBoardVisible;
            }
            else
            {
                Setup();
            }
        }

        public override void Hide()
        {
            if(!isShowing)
            {
                return;
            }
            isShowing = false;
            if (elementToShow != null)
            {
                // Unhooks the same button that Setup hooked, so a later press no longer runs the
                // callback.
                Button b = elementToShow.GetComponentInChildren<Button>();
                if (b != null)
                {
                    b.onClick.RemoveListener(ExecuteOnDone);
                }
            }
            TutorialArrow.Instance.Hide();
            // Hide skips controller cleanup when a singleton instance is null.
            if (IngameTutorialController.Instance != null)
            {
                IngameTutorialController.Instance.FinishQuest();
                IngameTutorialController.Instance.SetClickableButton(TutorialUiReferences.UiElement.NONE);
            }
            if (TradeBoardController.Instance != null)
            {
                TradeBoardController.Instance.StateChange -= OnStateChange;
                TradeBoardController.Instance.Tradeboard.OnVisible -= OnTradeBoardVisible;
                if (TradeBoardController.Instance.UiReferences.MobileExpandPanel != null)
                {
                    TradeBoardController.Instance.UiReferences.MobileExpandPanel.PanelExpanded -= OnTradeboardClosedMobile;
                }
            }
        }

        private void EnableBlockedButton()
        {
            // Elements not listed in this chain leave the clickable button unchanged.
            if (usedElementToClicked == TutorialUiReferences.UiElement.TRADE)
            {
                IngameTutorialController.Instance.SetClickableButton(TutorialUiReferences.UiElement.TRADE);
            }
            else if (usedElementToClicked == TutorialUiReferences.UiElement.TRADE_OK ||
                usedElementToClicked == TutorialUiReferences.UiElement.TRADE_PLAYER_1_SELECT ||
                usedElementToClicked == TutorialUiReferences.UiElement.TRADE_PLAYER_2_SELECT ||
                usedElementToClicked == TutorialUiReferences.UiElement.TRADE_PLAYER_3_SELECT)
            {
                // For controls inside the trade board, the trade button is what stays clickable.
                // State changes and the mobile panel are followed so the arrow can send the player
                // back to it.
                if (TradeBoardController.Instance.UiReferences.MobileExpandPanel != null)
                {
                    TradeBoardController.Instance.UiReferences.MobileExpandPanel.PanelExpanded += OnTradeboardClosedMobile;
                }
                TradeBoardController.Instance.StateChange += OnStateChange;
                IngameTutorialController.Instance.SetClickableButton(TutorialUiReferences.UiElement.TRADE);
            }
            else if (usedElementToClicked == TutorialUiReferences.UiElement.OPTIONS_BUTTON)
            {
                IngameTutorialController.Instance.SetClickableButton(TutorialUiReferences.UiElement.OPTIONS_BUTTON);
            }
            else if (usedElementToClicked == TutorialUiReferences.UiElement.PLAYER_TURN_BUTTON)
            {
                IngameTutorialController.Instance.SetClickableButton(TutorialUiReferences.UiElement.PLAYER_TURN_BUTTON);
            }
            else if (usedElementToClicked == TutorialUiReferences.UiElement.TRADE_BLOCK)
            {
                IngameTutorialController.Instance.SetClickableButton(TutorialUiReferences.UiElement.TRADE_BLOCK);
            }
        }

        private void OnTradeboardClosedMobile(ExpandablePanel expandPanel)
        {
            // With the panel expanded, the arrow points at the target element; with it collapsed,
            // the arrow points at the mobile hide button.
            if (expandPanel.IsExpanded)
            {
                TutorialArrow.Instance.Show2D(elementToShow.position);
            }
            else
            {
                RectTransform target = IngameTutorialController.Instance.UIHelper.GetButtonRect(TutorialUiReferences.UiElement.TRADE_MOBILE_HIDE);
                TutorialArrow.Instance.Show2D(target.position);
            }
        }

        private void OnTradeBoardVisible(bool visible)
        {
            // Unsubscribes before running Setup, so each subscription gives a single Setup.
            TradeBoardController.Instance.Tradeboard.OnVisible -= OnTradeBoardVisible;
            Setup(true);
        }

        protected override void Setup(bool showQuestPanel = true)
        {          
            base.Setup(showQuestPanel);
            RectTransform target = elementToShow;
            // GetComponentInChildren also checks the element itself, so the element may be the
            // button or contain it; the arrow then aims at that button's rect.
            Button b = elementToShow.GetComponentInChildren<Button>();
            if (b != null)
            {
                target = b.GetComponent<RectTransform>();
                // Removing before adding keeps a single ExecuteOnDone listener even if Setup runs
                // again after a trade board state change.
                b.onClick.RemoveListener(ExecuteOnDone);
                b.onClick.AddListener(ExecuteOnDone);
            }
            else
            {
                // Without a button the step cannot complete by a click, but the arrow still points
                // at the element.
                Debug.logger.LogError("ShowTutorialUiElement", "No button found for UI element");
            }

            // No callback is given to the quest; completion comes from the button listener.
            IngameTutorialController.Instance.StartQuest(TutorialQuestType.UI, null);
            TutorialArrow.Instance.Show2D(target.position);
        }

        private void OnStateChange()
        {
            if (usedElementToClicked == TutorialUiReferences.UiElement.TRADE_OK ||
                usedElementToClicked == TutorialUiReferences.UiElement.TRADE_PLAYER_1_SELECT ||
                usedElementToClicked == TutorialUiReferences.UiElement.TRADE_PLAYER_2_SELECT ||
                usedElementToClicked == TutorialUiReferences.UiElement.TRADE_PLAYER_3_SELECT)
            {
                // Back at the initial state, the arrow goes to the trade button. Otherwise Setup
                // waits for the board to become visible, and removing then adding keeps one
                // subscription.
                if (TradeBoardController.Instance.CurrentState == TradeboardStateEnum.Initial)
                {
                    RectTransform target = IngameTutorialController.Instance.UIHelper.GetButtonRect(TutorialUiReferences.UiElement.TRADE);
                    TutorialArrow.Instance.Show2D(target.position);
                }
                else
                {
                    TradeBoardController.Instance.Tradeboard.OnVisible -= OnTradeBoardVisible;
                    TradeBoardController.Instance.Tradeboard.OnVisible += OnTradeBoardVisible;
                }
            }
        }

        private void ExecuteOnDone()
        {
            if(onDoneAction != null)
            {
                onDoneAction();
            }
        }
    }
}
