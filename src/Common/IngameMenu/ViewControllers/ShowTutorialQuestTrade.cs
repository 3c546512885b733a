/*
 * Runs a tutorial trade quest in which the player must offer exactly one resource set and ask for
 * exactly another, with the bank or with players depending on the quest type. Show defers Setup
 * until the trade board is visible. It then listens for board edits, trade board state changes,
 * quest updates and the mobile panel collapsing. Each board change rebuilds a snapshot of the
 * selections, moves a 2D arrow to the next control the player must use and sets the hint key.
 * Completion is reported only when the tab and both selections match.
 */
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Model.Advanced;
using Cyrevio.Unity.Components;
using Cyrevio.Unity.UI;
using Cyrevio.Unity.UI.Trade;
using Common.IngameMenu.ViewControllers;
using Common.Unity.Utilities;
using Common.Unity.UI;
using Common.Tutorials;
using System;
using UnityEngine;
using UnityEngine.UI;
using Common.Unity;

namespace Common.IngameMenu.ViewControllers
{
    public class ShowTutorialQuestTrade : ShowTutorialQuestBase
    {
        private RectTransform elementToShow;
        private Transform oldUiElementParent;
        private System.Action onDoneAction;
        private ResourceVector questGive;
        private ResourceVector questWant;
        private TutorialQuestType questType;
        private string questKey;
        private TradeBoardInfo info;
        /// <summary>
        /// True while the mobile trade panel is collapsed; UpdateArrow then points at the mobile
        /// hide button instead of the board.
        /// </summary>
        private bool mobileTradeboardHidden;
        private TradeBoardTouchHandler touchHandler;

        public ShowTutorialQuestTrade(string header, string text, ResourceVector give, ResourceVector want, TutorialQuestType type, string key, System.Action onDone) : base(header, text)
        {
            questGive = give;
            questWant = want;
            questType = type;
            questKey = key;
            onDoneAction = onDone;
        }

        public override void Show()
        {
            base.Show();

            // If the board is already open, Setup runs now; otherwise OnTradeBoardVisible runs it
            // once on the next OnVisible event.
            if(TradeBoardController.Instance.Tradeboard.IsBoardVisible)
            {
                OnTradeBoardVisible(TradeBoardController.Instance.Tradeboard.IsBoardVisible);
            }
            else
            {
                TradeBoardController.Instance.Tradeboard.OnVisible += OnTradeBoardVisible;
            }
            touchHandler = TradeBoardController.Instance.Tradeboard.GetComponent<TradeBoardTouchHandler>();
            touchHandler.BoardUpdated += BoardUpdated;
            IngameTutorialController.Instance.OnQuestUpdated += QuestUpdated;
            TradeBoardController.Instance.StateChange += OnStateChange;
            IngameTutorialController.Instance.SetClickableButton(TutorialUiReferences.UiElement.TRADE);
            if (TradeBoardController.Instance.UiReferences.MobileExpandPanel != null)
            {
                TradeBoardController.Instance.UiReferences.MobileExpandPanel.PanelExpanded += OnTradeboardClosedMobile;
            }
        }

        private void OnTradeboardClosedMobile(ExpandablePanel expandPanel)
        {
            mobileTradeboardHidden = !expandPanel.IsExpanded;

            bool stateRightTrade = (TradeBoardController.Instance.CurrentState == TradeboardStateEnum.BankTrade && questType == TutorialQuestType.Trade_Bank)
                                   || (TradeBoardController.Instance.CurrentState == TradeboardStateEnum.Initial && questType == TutorialQuestType.Trade_Player);
             // A collapsed panel overrides the state check, so the arrow goes to the mobile hide
             // button even when the tab is right.
             stateRightTrade = mobileTradeboardHidden ? false : stateRightTrade;
            UpdateArrow(info, stateRightTrade);
        }

        private void OnStateChange()
        {
            if (TradeBoardController.Instance.CurrentState == TradeboardStateEnum.Initial)
            {
                // Back at the initial state, the arrow returns to the trade button. Info may be
                // null here because UpdateArrow only reads it when rightState is true.
                UpdateArrow(null, false);
            }
            else
            {
                // Removing and then adding keeps exactly one subscription, so Setup reruns once
                // when the board next becomes visible, however many state changes arrive first.
                TradeBoardController.Instance.Tradeboard.OnVisible -= OnTradeBoardVisible;
                TradeBoardController.Instance.Tradeboard.OnVisible += OnTradeBoardVisible;
            }
        }

        public override void Hide()
        {
            base.Hide();
            if (TradeBoardController.Instance.UiReferences.MobileExpandPanel != null)
            {
                TradeBoardController.Instance.UiReferences.MobileExpandPanel.PanelExpanded -= OnTradeboardClosedMobile;
            }
            IngameTutorialController.Instance.FinishTradeQuest();
            // Relies on Show having run, since touchHandler is assigned there.
            touchHandler.BoardUpdated -= BoardUpdated;
            IngameTutorialController.Instance.OnQuestUpdated -= QuestUpdated;
            TradeBoardController.Instance.StateChange -= OnStateChange;
            TradeBoardController.Instance.Tradeboard.OnVisible -= OnTradeBoardVisible;
            ingameRefs.panelToMove.gameObject.SetActive(true);
            TutorialArrow.Instance.Hide();           
        }

        private void OnTradeBoardVisible(bool visible)
        {
            // Unsubscribes itself, so each OnVisible subscription triggers only one Setup.
            TradeBoardController.Instance.Tradeboard.OnVisible -= OnTradeBoardVisible;
            Setup(false);
        }

        protected override void Setup(bool showQuestPanel = false)
        {
            base.Setup(showQuestPanel);
            // Registers the quest type, key and callback with the tutorial controller. Unlike the
            // other quest views, this Setup defaults to not showing the quest panel.
            IngameTutorialController.Instance.SetTradeQuestAction(questType, questKey, onDoneAction);
            IngameTutorialController.Instance.UpdateQuest(false);
            // Computes the first arrow target from the board as it is when it opens.
            BoardUpdated();
        }

        private void BoardUpdated()
        {
            info = TradeBoardController.Instance.Tradeboard.CreateTradeBoardInfo();
            // The right tab is BankTrade for a bank quest and Initial for a player quest; for
            // example, a Trade_Player quest at BankTrade never completes.
            bool stateRightTrade = (TradeBoardController.Instance.CurrentState == TradeboardStateEnum.BankTrade && questType == TutorialQuestType.Trade_Bank)
                                   || (TradeBoardController.Instance.CurrentState == TradeboardStateEnum.Initial && questType == TutorialQuestType.Trade_Player);

            UpdateArrow(info, stateRightTrade);
            // Completion needs exact equality of both selections, so offering 3 wood where 2 are
            // asked does not count.
            IngameTutorialController.Instance.UpdateQuest(stateRightTrade && info.PlayerCardsSelected.Equals(questGive) && info.OpponentCardsSelected.Equals(questWant));
        }

        private void QuestUpdated(string hintText, System.Action onDone)
        {
            // Forwards the hint key last set by UpdateArrow, not the event's hint text, together
            // with the callback.
            TradeBoardController.Instance.UpdateTutorialState(descTextKey, onDone);
        }

        private void UpdateArrow(TradeBoardInfo info, bool rightState)
        {
            // The OK button is the default target and stays the target once the tab and both
            // selections match.
            RectTransform target = IngameTutorialController.Instance.UIHelper.GetButtonRect(TutorialUiReferences.UiElement.TRADE_OK);
            if (!rightState)
            {
                // On the wrong tab, the order of choice is the trade button at the initial state,
                // then the mobile hide button if the panel is collapsed, then the tab that matches
                // the quest type.
                if (TradeBoardController.Instance.CurrentState == TradeboardStateEnum.Initial)
                {
                    target = IngameTutorialController.Instance.UIHelper.GetButtonRect(TutorialUiReferences.UiElement.TRADE);
                }
                else if(mobileTradeboardHidden)
                {
                    target = IngameTutorialController.Instance.UIHelper.GetButtonRect(TutorialUiReferences.UiElement.TRADE_MOBILE_HIDE);
                }
                else if( questType == TutorialQuestType.Trade_Bank)
                {
                    target = IngameTutorialController.Instance.UIHelper.GetButtonRect(TutorialUiReferences.UiElement.TRADE_BANK);
                    descTextKey = "tutorial_trade_changeTabBank";
                }
                else
                {
                    target = IngameTutorialController.Instance.UIHelper.GetButtonRect(TutorialUiReferences.UiElement.TRADE_PLAYER);
                    descTextKey = "tutorial_trade_changeTabPlayer";
                }
            }
            else if (!info.PlayerCardsSelected.Equals(questGive))
            {
                // Positive entries are resources still to add and negative ones are selected too
                // often. For example, asking 2 wood with 3 selected gives wood -1 and the unchoose
                // hint. Each non-zero entry overwrites the target, so the last one in iteration
                // order is shown.
                ResourceVector changeList = questGive - info.PlayerCardsSelected;
                foreach (var change in changeList)
                {
                    if (change.Value != 0)
                    {
                        GameObject go = TradeBoardController.Instance.Tradeboard.GetCardObject(SelectedCardType.PLAYER_INVENTORY, change.Key);
                        target = go.GetComponent<RectTransform>();
                        if (change.Value < 0)
                        {
                            descTextKey = "tutorial_trade_unChooseResource";
                        }
                        else
                        {
                            descTextKey = "tutorial_trade_chooseResource";
                        }
                    }
                }
            }
            else if (!info.OpponentCardsSelected.Equals(questWant))
            {
                // The same rule for the opponent side, reached only once the player's offer
                // matches.
                ResourceVector changeList = questWant - info.OpponentCardsSelected;
                foreach (var change in changeList)
                {
                    if (change.Value != 0)
                    {
                        GameObject go = TradeBoardController.Instance.Tradeboard.GetCardObject(SelectedCardType.OPPONENT_INVENTORY, change.Key);
                        target = go.GetComponent<RectTransform>();
                        if (change.Value < 0)
                        {
                            descTextKey = "tutorial_trade_unChooseResource";
                        }
                        else
                        {
                            descTextKey = "tutorial_trade_chooseResource";
                        }
                    }
                }
            }
            else
            {
                // Reached only on the right tab with both selections matching, so the target stays
                // the OK button.
                descTextKey = "tutorial_trade_confirmPlayer";
            }

            TutorialArrow.Instance.Show2D(target.position);
        }
    }
}
