/*
 * Serves as the shared base for trade board states where the player picks an exact number of
 * resources, from their own row or the upper row. A subclass fills in the protected fields and
 * hooks cardHandler to one of the two card-tap methods. Each tap moves a card, then redraws the
 * board, locks or unlocks selection and refreshes the remaining count. OK hands the chosen bundle
 * to fillAction, plays chooseAction, closes the board and resets the state.
 */
using System;
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Model.Advanced;
using UnityGameBase.Core.Globalization;
using Cyrevio.Unity.Components;
using Common.GameLogic.Model;
using Common.GameLogic.Unity;
using UnityEngine;

namespace Cyrevio.Unity.UI.Trade
{
    public abstract class ChooseResourceBaseState : TradeBoardState
    {
        /// <summary>
        /// Played when OK is pressed, after fillAction has written the selection into it.
        /// </summary>
        protected CommonGameActionState chooseAction;
        protected Action<CardBundleModel> fillAction;
        /// <summary>
        /// Lock vector for the row being chosen from while the count is not yet reached; once it is
        /// reached, the whole row is locked with Ones.
        /// </summary>
        protected ResourceVector possibleSelectableResources;
        protected int resourcesToChoose;
        /// <summary>
        /// Added to and removed from the board's CardSelected event in Enter and Exit, so it must
        /// be set before Enter.
        /// </summary>
        protected Action<CyrevioGameCardComponent, SelectedCardType> cardHandler;
        protected SelectResourceType selectType = SelectResourceType.selectBottomLine;
        /// <summary>
        /// The localized string is used as a format pattern, and the number of resources still to
        /// pick is passed as its first argument.
        /// </summary>
        protected string descriptionKey = string.Empty;

        public ChooseResourceBaseState(TradeBoardController c) : base(c)
        {
        }

        public override bool MobileShowTradeTypePanel
        {
            get
            {
                return false;
            }
        }

        public virtual string Description
        {
            get
            {
                return new LString(this.descriptionKey);
            }
        }

        /// <summary>
        /// Every control except OK is disabled, so the choice can only be confirmed. The shown
        /// board is taken from info only on a fresh entry, and PendingTradeState then marks the
        /// choice as in progress.
        /// </summary>
        public override void Enter(TradeBoardInfo info)
        {
            base.Enter(info);

            TradeBoardController.Instance.UiReferences.OkButton.onClick.AddListener(this.OnOkButtonClicked);

            controller.UiReferences.CancelButton.interactable = false;

            controller.UiReferences.BankToggle.interactable = false;
            controller.UiReferences.PlayerToggle.interactable = false;
            controller.UiReferences.PreferencesToggle.interactable = false;
            controller.UiReferences.Title.text = this.Title;

            controller.UiReferences.SetDescriptionText(Description);

            TradeBoardTouchHandler touchHandler = controller.Tradeboard.GetComponent<TradeBoardTouchHandler>();
            touchHandler.CardSelected += this.cardHandler;

            this.UpdateBoardInfo(info);
            controller.PendingTradeState = this.BoardState;

            this.UpdateTradeButtons();
            this.UpdateText();

            this.ResetPlayerColor();
        }

        public override void Exit(TradeBoardInfo info)
        {
            TradeBoardController.Instance.UiReferences.OkButton.onClick.RemoveListener(this.OnOkButtonClicked);

            TradeBoardTouchHandler touchHandler = controller.Tradeboard.GetComponent<TradeBoardTouchHandler>();
            touchHandler.CardSelected -= this.cardHandler;

            TradeBoardController.Instance.UiReferences.SetDescriptionText(string.Empty);
        }

        /// <summary>
        /// An exact count locks the active row entirely so no more cards can be picked. Any other
        /// count restores possibleSelectableResources on that row and disables OK. The board is
        /// redrawn either way.
        /// </summary>
        protected override void UpdateTradeButtons()
        {
            if (this.CheckIfEnoughResourcesSelected())
            {
                controller.UiReferences.OkButton.interactable = true;
                if (selectType == SelectResourceType.selectBottomLine)
                {
                    boardInfo.PlayerCardsLocked = ResourceVector.Ones;
                }
                else
                {
                    boardInfo.OpponentCardsLocked = ResourceVector.Ones;
                }
            }
            else
            {
                controller.UiReferences.OkButton.interactable = false;
                if (selectType == SelectResourceType.selectBottomLine)
                {
                    boardInfo.PlayerCardsLocked = possibleSelectableResources;
                }
                else
                {
                    boardInfo.OpponentCardsLocked = possibleSelectableResources;
                }
            }

            TradeBoardController.Instance.Tradeboard.SetupTradeBoard(this.boardInfo, true);
        }

        /// <summary>
        /// Moves one card between the player's inventory and the give row. A move is refused when
        /// the same resource is already selected in the upper row, so one resource cannot sit on
        /// both sides, and when the source count is zero. Greyed-out cards are ignored.
        /// </summary>
        public virtual void TouchHandler_CardSelectedBottom(CyrevioGameCardComponent gameCard, SelectedCardType cardType)
        {
            if (!gameCard.Greyedout)
            {
                ResourceIndex resource = TradeBoard.GetResourceIndex(gameCard);
                if (cardType == SelectedCardType.PLAYER_INVENTORY)
                {
                    // move to selection cards
                    if ((int)boardInfo.OpponentCardsSelected[resource] == 0 && boardInfo.PlayerCards[resource] > 0)
                    {
                        boardInfo.PlayerCards[resource]--;
                        boardInfo.PlayerCardsSelected[resource]++;
                    }
                }
                else if (cardType == SelectedCardType.PLAYER_GIVE)
                {
                    // move from selection to inventory
                    if ((int)boardInfo.OpponentCardsSelected[resource] == 0 &&  boardInfo.PlayerCardsSelected[resource] > 0)
                    {
                        boardInfo.PlayerCards[resource]++;
                        boardInfo.PlayerCardsSelected[resource]--;
                    }
                }
                TradeBoardController.Instance.Tradeboard.SetupTradeBoard(this.boardInfo, true);
                this.UpdateTradeButtons();
                this.UpdateText();
            }
        }

        /// <summary>
        /// A tap on the upper inventory adds one of that resource to the selection without an upper
        /// bound here; a tap on the want row removes one, never going below zero.
        /// </summary>
        public virtual void TouchHandler_CardSelectedUpper(CyrevioGameCardComponent gameCard, SelectedCardType cardType)
        {
            if (!gameCard.Greyedout)
            {
                ResourceIndex resource = TradeBoard.GetResourceIndex(gameCard);
                if (cardType == SelectedCardType.OPPONENT_INVENTORY)
                {
                    boardInfo.OpponentCardsSelected[resource]++;
                }
                else if (cardType == SelectedCardType.OPPONENT_WANT)
                {
                    if (boardInfo.OpponentCardsSelected[resource] > 0)
                    {
                        boardInfo.OpponentCardsSelected[resource]--;
                    }
                }

                TradeBoardController.Instance.Tradeboard.SetupTradeBoard(this.boardInfo, true);
                UpdateTradeButtons();
                UpdateText();
            }
        }

        /// <summary>
        /// Counts what is left from the upper row only. For example, with resourcesToChoose at 3
        /// and 1 card selected above, the description key is formatted with 2; at 0 the finished
        /// text is shown. An empty result leaves the old text in place.
        /// </summary>
        protected virtual void UpdateText()
        {
            int amountLeft = this.resourcesToChoose - (int)boardInfo.OpponentCardsSelected.Sum;
            string text;
            if (amountLeft == 0)
            {
                text = new LString("tradeboard_finished_choose");
            }
            else
            {
                string descKey = new LString(this.descriptionKey);
                text = string.Format(descKey, amountLeft);
            }
            
            if (!string.IsNullOrEmpty(text))
            {
                TradeBoardController.Instance.UiReferences.SetDescriptionText(text);
            }
        }

        /// <summary>
        /// While PendingTradeState is not Undefined, a re-entry keeps the current selection instead
        /// of taking the incoming info.
        /// </summary>
        protected virtual void UpdateBoardInfo(TradeBoardInfo info)
        {
            if (controller.PendingTradeState == TradeboardStateEnum.Undefined && info != null)
            {
                boardInfo = info;
            }
        }

        /// <summary>
        /// Starts an empty choice over the given cards. possibleSelectableResources and selectType
        /// must already be set, because they decide which row gets the partial lock; the other row
        /// is locked with Ones.
        /// </summary>
        protected virtual void CreateBoardInfo(CardBundleModel selectableCards)
        {
            boardInfo = new TradeBoardInfo();
            boardInfo.PlayerCards = selectableCards.ToResourceVector();
            boardInfo.PlayerCardsSelected = ResourceVector.Zero;
            boardInfo.OpponentCards = ResourceVector.Zero;
            boardInfo.OpponentCardsSelected = ResourceVector.Zero;
            boardInfo.PlayerCardsLocked = (selectType == SelectResourceType.selectBottomLine) ? this.possibleSelectableResources : ResourceVector.Ones;
            boardInfo.OpponentCardsLocked = (selectType == SelectResourceType.selectUpperLine) ? this.possibleSelectableResources : ResourceVector.Ones;
        }

        /// <summary>
        /// Both too few and too many selected return false, so OK only works at the exact count.
        /// </summary>
        protected virtual bool CheckIfEnoughResourcesSelected()
        {
            int selected = (selectType == SelectResourceType.selectBottomLine) ? (int)boardInfo.PlayerCardsSelected.Sum : (int)boardInfo.OpponentCardsSelected.Sum;
            if (this.resourcesToChoose == selected)
            {
                return true;
            }

            return false;
        }

        private void OnOkButtonClicked()
        {
            // fillAction must run before PlayAction so that the action carries the chosen bundle.
            // Cleanup comes last, after the board has been closed.
            var selection = (selectType == SelectResourceType.selectBottomLine) ? boardInfo.PlayerCardsSelected : boardInfo.OpponentCardsSelected;
            fillAction(selection.ToBundle());
            UnityPlayerController.Instance.PlayAction(chooseAction);
            controller.SetState(TradeboardStateEnum.Closed, null);

            Cleanup();
        }

        /// <summary>
        /// Resetting PendingTradeState to Undefined lets the next Enter adopt fresh board data.
        /// </summary>
        protected virtual void Cleanup()
        {
            controller.PendingTradeState = TradeboardStateEnum.Undefined;
            boardInfo = null;
            chooseAction = null;
        }
    }
}
