/*
 * Runs the bank-trade mode of the trade board for the local player. It keeps the board model
 * (`boardInfo`) and the pending trade action (`tradeAction`) in step with the game, and plays that
 * action when the player confirms. `RegisterInGamelogic` subscribes the game-logic callbacks, and
 * `OnGameStarted` builds the first model. `Enter` and `Exit` add and remove the button and
 * card-touch handlers while the board shows this mode. Card clicks move resources in steps of the
 * current trade ratio on the give side and one card at a time on the want side, and each click
 * redraws the board and recomputes the buttons. After the trade is played, the board closes and
 * the model is rebuilt.
 */
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Model.Advanced;
using Cyrevio.GameLogic.Rules.Trade;
using Cyrevio.GameLogic.Utilities;
using Cyrevio.Unity.Components;
using Common.GameLogic.Controllers;
using Common.GameLogic.Model;
using Common.GameLogic.Unity;
using Common.IngameMenu.ViewControllers;
using Common.Unity.Utilities;
using System;
using UnityEngine;
using UnityGameBase.Core.Globalization;

namespace Cyrevio.Unity.UI.Trade
{
    public class BankTradeState : TradeBoardState
    {
        public override bool MobileEnableBlockTrade
        {
            get
            {
                return true;
            }
        }

        public override TradeboardStateEnum BoardState
        {
            get
            {
                return TradeboardStateEnum.BankTrade;
            }
        }

        public override string Title
        {
            get { return (string)new LString("ingame_branktrade_headline"); }
        }

        /// <summary>
        /// Holds the action state last reported as available for a bank trade. It stays null until
        /// then and is cleared again in `Cleanup`. While it is null the board locks every card, and
        /// `OnConfirmBankTradeClicked` writes the offer into this object.
        /// </summary>
        private CommonGameActionState tradeAction;

        public BankTradeState(TradeBoardController c)
            : base(c)
        {
        }

        private void Initialize()
        {
            CreateBoardInfo();
        }

        public override void Enter(TradeBoardInfo info)
        {
            base.Enter(info);

            // The bank toggle is made non-interactable a few lines below because this mode is
            // already active, while the player and preferences toggles stay usable.
            CheckToggleEnabled(controller.UiReferences.BankToggle);

            controller.UiReferences.Title.text = Title;

            controller.UiReferences.OkButton.onClick.AddListener(OnConfirmBankTradeClicked);
            controller.UiReferences.CancelButton.onClick.AddListener(OnCancelButtonClicked);

            controller.UiReferences.CancelButton.interactable = true;
            controller.UiReferences.PlayerToggle.interactable = true;
            controller.UiReferences.BankToggle.interactable = false;
            controller.UiReferences.PreferencesToggle.interactable = true;
            controller.UiReferences.SetDescriptionText(String.Empty);

            // The card handler added here and the button listeners above are removed in `Exit`;
            // without that, re-entering this state would fire each handler once per entry.
            var touchHandler = controller.Tradeboard.GetComponent<TradeBoardTouchHandler>();
            touchHandler.CardSelected += TouchHandler_CardSelected;

            // The model is refreshed before drawing, so selections kept from an earlier visit are
            // clamped to the current inventory and ratios, and the lock state reflects whether a
            // trade action is now available.
            UpdateBoardInfo();
            UpdateTradeButtons();

            controller.Tradeboard.SetupTradeBoard(boardInfo, true);

            controller.UiReferences.SetResetButton(CanResetBoard());
        }

        public override void Exit(TradeBoardInfo info)
        {
            controller.UiReferences.OkButton.onClick.RemoveListener(OnConfirmBankTradeClicked);
            controller.UiReferences.CancelButton.onClick.RemoveListener(OnCancelButtonClicked);

            var touchHandler = controller.Tradeboard.GetComponent<TradeBoardTouchHandler>();
            touchHandler.CardSelected -= TouchHandler_CardSelected;
        }

        private void Cleanup()
        {
            CreateBoardInfo();
            controller.Tradeboard.SetupTradeBoard(boardInfo, false); 
            controller.UiReferences.SetDescriptionText(null);
            tradeAction = null;
        }

        /// <summary>
        /// Checks that the give side pays exactly for the wanted count. For example, with 2 bank
        /// cards wanted and 8 wood given at ratio 4, the count is 2 - 8/4 = 0, so the check returns
        /// true. Gold and resources with a zero ratio are skipped. The `Sum &gt; 0` test keeps an
        /// empty board, where 0 - 0 = 0, from counting as valid.
        /// </summary>
        protected bool CheckIfEnoughResourcesSelected()
        {
            //the number of cards which the trader is trading for
            var traderCardsCount = (int)boardInfo.OpponentCardsSelected.Sum;
            foreach (ResourceIndex res in Enum.GetValues(typeof(ResourceIndex)))
            {
                if (res == ResourceIndex.Gold)
                {
                    continue;
                }

                //the number of resources the trader requests minus the needed resources to trade
                if ((int)boardInfo.TradeRatio[res] > 0)
                {
                    traderCardsCount -= (int)boardInfo.PlayerCardsSelected[res] / (int)boardInfo.TradeRatio[res];
                }
            }
            //everything was traded away and the player actually has selected more than 0 resources
            return traderCardsCount == 0 && boardInfo.PlayerCardsSelected.Sum > 0;
        }

        /// <summary>
        /// During a tutorial, the OK button also needs the trade quest to be fulfilled. The
        /// preferences toggle and cancel button are disabled while the tutorial's trade quest is
        /// enabled.
        /// </summary>
        protected override void UpdateTradeButtons()
        {
            var tutorialRunning = IngameTutorialController.Instance.IsTutorialRunning;

            // first check if enough resources are selected
            controller.UiReferences.OkButton.interactable = CheckIfEnoughResourcesSelected()
                && (!tutorialRunning || tutorialRunning && IngameTutorialController.Instance.IsTradeQuestFulfilled());

            var enableButtons = !tutorialRunning || tutorialRunning && !IngameTutorialController.Instance.IsTradeQuestEnabled();
            controller.UiReferences.PreferencesToggle.interactable = enableButtons;

            controller.UiReferences.CancelButton.interactable = enableButtons;
        }

        /// <summary>
        /// The base and expansion action ids both lead to the same handlers, so one state serves
        /// both rule sets.
        /// </summary>
        protected override void RegisterInGamelogic()
        {
            base.RegisterInGamelogic();
            UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsCyrevioId(CyrevioGameActionId.Trade_Bank), this, OnTradeBankAvailable);
            UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_Trade_Bank), this, OnTradeBankAvailable);

            UnityPlayerController.Instance.WhenActionForLocalPlayerPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Trade_Bank), this, OnBankTradeFinished);
            UnityPlayerController.Instance.WhenActionForLocalPlayerPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_Trade_Bank), this, OnBankTradeFinished);

            UnityPlayerController.Instance.WhenAnyActionForLocalPlayerPlayed(this, AnyLocalActionPlayed);
        }

        protected override void OnGameStarted(DelayedControllerEvent delayedEvent)
        {
            base.OnGameStarted(delayedEvent);
            Initialize();
        }

        /// <summary>
        /// The action is stored even when the board shows another mode; only the visible bank board
        /// is redrawn at once. Otherwise the next `Enter` picks up the stored action through
        /// `UpdateBoardInfo`.
        /// </summary>
        private void OnTradeBankAvailable(CommonGameActionState state, DelayedControllerEvent delayedEvent)
        {
            this.tradeAction = state;
            if (controller.CurrentState == TradeboardStateEnum.BankTrade)
            {
                UpdateBoardInfo();
                UpdateTradeButtons();
                controller.Tradeboard.SetupTradeBoard(boardInfo, true);
            }
        }

        /// <summary>
        /// Builds a fresh model that discards every selection, starting from the player's current
        /// resources and an empty bank side. The ratio source depends on `ActiveExpansionId`. With
        /// `Ones`, every resource is locked unless the local slot is the active player and a trade
        /// action has been received.
        /// </summary>
        private void CreateBoardInfo()
        {
            int pSlot = UnityPlayerController.Instance.PlayerController.PlayerState.SlotIdx;
            var gameState = UnityPlayerController.Instance.PlayerController.GameState.CyrevioGameState;

            var cardBundle = gameState.Player[pSlot].Inventory.Resources;

            boardInfo = new TradeBoardInfo();
            boardInfo.PlayerCards = cardBundle.ToResourceVector();
            boardInfo.PlayerCardsSelected = ResourceVector.Zero;
            boardInfo.OpponentCards = ResourceVector.Zero;
            boardInfo.OpponentCardsSelected = ResourceVector.Zero;

            boardInfo.TradeRatio = ActiveExpansionId == CyrevioGameUtils.ExpansionId.CyrevioBase
                ? TradeInitRule.GenerateTradeRatio(pSlot, gameState).ToResourceVector()
                : TradeInitRule.GenerateCakTradeRatio(pSlot, gameState).ToResourceVector();

            //when it is the player's turn by now it is allowed to trade with the bank.
            if (gameState.Match.GetActivePlayerId(gameState) == pSlot && tradeAction != null)
            {
                boardInfo.PlayerCardsLocked = ResourceVector.Zero;
                boardInfo.OpponentCardsLocked = ResourceVector.Zero;
            }
            else
            {
                boardInfo.PlayerCardsLocked = ResourceVector.Ones;
                boardInfo.OpponentCardsLocked = ResourceVector.Ones;
            }
        }

        /// <summary>
        /// Unlike `CreateBoardInfo`, this keeps the current selections but adapts them to a changed
        /// inventory or ratio.
        /// </summary>
        private void UpdateBoardInfo()
        {
            int pSlot = UnityPlayerController.Instance.PlayerController.PlayerState.SlotIdx;
            var gameState = UnityPlayerController.Instance.PlayerController.GameState.CyrevioGameState;

            var cardBundle = gameState.Player[pSlot].Inventory.Resources;

            var playerCards = cardBundle.ToResourceVector();

            // calculate trade ration
            boardInfo.TradeRatio = ActiveExpansionId == CyrevioGameUtils.ExpansionId.CyrevioBase
                ? TradeInitRule.GenerateTradeRatio(pSlot, gameState).ToResourceVector()
                : TradeInitRule.GenerateCakTradeRatio(pSlot, gameState).ToResourceVector();
            // update the player's stuff
            foreach (ResourceIndex res in Enum.GetValues(typeof(ResourceIndex)))
            {
                if (res != ResourceIndex.Gold)
                {
                    // Example: 8 wood is selected at ratio 4 and the player now holds 6. The
                    // shortfall is -2, so the selection becomes 6, and 6 % 4 = 2 trims it to 4.
                    // The inventory side then shows 6 - 4 = 2.
                    var cardsLeftToChoose = (int)(playerCards[res] - boardInfo.PlayerCardsSelected[res]);
                    if (cardsLeftToChoose < 0)
                    {
                        boardInfo.PlayerCardsSelected[res] += cardsLeftToChoose;
                        if ((int)boardInfo.PlayerCardsSelected[res] % (int)boardInfo.TradeRatio[res] != 0)
                        {
                            boardInfo.PlayerCardsSelected[res] -= (int)boardInfo.PlayerCardsSelected[res] % (int)boardInfo.TradeRatio[res];
                        }
                    }
                    // This also covers a ratio that changed while nothing ran short. For instance,
                    // 4 selected at a new ratio of 3 is rounded down to 3.
                    if ((int)boardInfo.TradeRatio[res] > 0 &&
                        (int)boardInfo.PlayerCardsSelected[res] % (int)boardInfo.TradeRatio[res] != 0) {

                        boardInfo.PlayerCardsSelected[res] -= 
                            (int) boardInfo.PlayerCardsSelected[res] % (int) boardInfo.TradeRatio[res];
                    }
                    boardInfo.PlayerCards[res] = playerCards[res] - boardInfo.PlayerCardsSelected[res];
                }
            }

            //when it is the player's turn by now it is allowed to trade with the bank.
            if (gameState.Match.GetActivePlayerId(gameState) == pSlot && tradeAction != null)
            {
                boardInfo.PlayerCardsLocked = ResourceVector.Zero;
                boardInfo.OpponentCardsLocked = ResourceVector.Zero;
            }
            else
            {
                boardInfo.PlayerCardsLocked = ResourceVector.Ones;
                boardInfo.OpponentCardsLocked = ResourceVector.Ones;
            }
        }

        /// <summary>
        /// The tutorial callback runs before the offer is written and played. `Give` and `Want` are
        /// taken straight from the current selections, which `UpdateTradeButtons` has already
        /// checked before enabling this button.
        /// </summary>
        private void OnConfirmBankTradeClicked()
        {
            if (onTutorialActionDone != null)
            {
                onTutorialActionDone();
            }
            tradeAction.CyrevioGameActionState.AsTradeFinish.Offer.Give = boardInfo.PlayerCardsSelected.ToBundle();
            tradeAction.CyrevioGameActionState.AsTradeFinish.Offer.Want = boardInfo.OpponentCardsSelected.ToBundle();

            UnityPlayerController.Instance.PlayAction(tradeAction);
        }

        /// <summary>
        /// With any selection present, cancel acts as a reset: it rebuilds the model, redraws and
        /// hides the reset button. Only an empty board makes cancel close the trade board.
        /// </summary>
        private void OnCancelButtonClicked()
        {
            if (CanResetBoard())
            {
                CreateBoardInfo();
                UpdateTradeButtons();
                controller.UiReferences.SetResetButton(false);
                controller.Tradeboard.SetupTradeBoard(boardInfo, true);
            }
            else
            {
                controller.SetState(TradeboardStateEnum.Closed, null);
            }
        }

        private bool CanResetBoard()
        {
            return !boardInfo.OpponentCardsSelected.IsZero || !boardInfo.PlayerCardsSelected.IsZero;
        }

        /// <summary>
        /// Closing comes first; `Cleanup` then rebuilds the model from the inventory after the
        /// trade, clears the description and drops the used action. A later trade therefore waits
        /// for a new availability callback.
        /// </summary>
        private void OnBankTradeFinished(CommonGameActionState state, DelayedControllerEvent delayedEvent)
        {
            controller.SetState(TradeboardStateEnum.Closed, null);
            Cleanup();
        }

        /// <summary>
        /// Any local action may change resources or the turn. A visible board is refreshed while
        /// keeping its selections; a hidden one is rebuilt empty, so stale selections never survive
        /// a switch back.
        /// </summary>
        private void AnyLocalActionPlayed(CommonGameActionState state, DelayedControllerEvent delayedEvent)
        {
            if (controller.CurrentState == BoardState)
            {
                UpdateBoardInfo();
                TradeBoardController.Instance.Tradeboard.SetupTradeBoard(boardInfo, false);
            }
            else
            {
                CreateBoardInfo();
            }
        }

        /// <summary>
        /// Greyed-out cards and, during a tutorial, cards the tutorial does not allow are ignored
        /// before any change.
        /// </summary>
        public override void TouchHandler_CardSelected(CyrevioGameCardComponent gameCard, SelectedCardType cardType)
        {
            if (gameCard.Greyedout)
            {
                return;
            }
            var res = TradeBoard.GetResourceIndex(gameCard);

            // tutorial handling
            if (IngameTutorialController.Instance.IsTutorialRunning && !IngameTutorialController.Instance.IsTradeboadCardSelectable(cardType, res))
                return;

            if (cardType == SelectedCardType.PLAYER_INVENTORY)
            {
                //user can select from his own inventory only if no cards have been selected from the bank
                if ((int)boardInfo.OpponentCardsSelected[res] == 0 && boardInfo.PlayerCards[res] >= boardInfo.TradeRatio[res])
                {
                    boardInfo.PlayerCards[res] -= boardInfo.TradeRatio[res];
                    boardInfo.PlayerCardsSelected[res] += boardInfo.TradeRatio[res];
                }
            }

            else if (cardType == SelectedCardType.PLAYER_GIVE)
            {
                if ((int)boardInfo.OpponentCardsSelected[res] == 0 && boardInfo.PlayerCardsSelected[res] >= boardInfo.TradeRatio[res])
                {
                    boardInfo.PlayerCards[res] += boardInfo.TradeRatio[res];
                    boardInfo.PlayerCardsSelected[res] -= boardInfo.TradeRatio[res];
                }
            }
            else if (cardType == SelectedCardType.OPPONENT_INVENTORY)
            {
                //user can select resources from the bank only if he didn't give any
                if ((int)boardInfo.PlayerCardsSelected[res] == 0)
                {
                    boardInfo.OpponentCardsSelected[res]++;
                }
            }
            else if (cardType == SelectedCardType.OPPONENT_WANT)
            {
                if ((int)boardInfo.PlayerCardsSelected[res] == 0 && boardInfo.OpponentCardsSelected[res] > 0)
                {
                    boardInfo.OpponentCardsSelected[res]--;
                }
            }


            // After every click the board is redrawn and the OK button and reset button are
            // recalculated, including for clicks that changed nothing.
            TradeBoardController.Instance.Tradeboard.SetupTradeBoard(boardInfo, true);

            UpdateTradeButtons();

            var resetPossible = CanResetBoard();
            controller.UiReferences.SetResetButton(resetPossible);
        }
    }
}
