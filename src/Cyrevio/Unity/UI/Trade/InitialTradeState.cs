/*
 * Drives the trade board while the local player puts together their own trade offer to other
 * players. Trade_Init and Cak_Trade_Init actions from game logic are stored in initTradeAction,
 * and the board is unlocked only while one is pending and the local player is also the active
 * player. Ending the turn, finishing a trade or playing any other local action clears the pending
 * action and rebuilds a locked board with nothing selected. Enter wires the OK, cancel, bank and
 * card-touch handlers and Exit removes them; the OK button copies the give and want selections
 * into the stored action and plays it.
 */
using System;
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Model.Advanced;
using Cyrevio.Unity.Components;
using Common.GameLogic.Controllers;
using Common.GameLogic.Model;
using Common.GameLogic.Unity;
using Common.IngameMenu.ViewControllers;
using Common.Net;
using Common.Unity.Utilities;
using UnityEngine;
using UnityGameBase.Core.Globalization;

namespace Cyrevio.Unity.UI.Trade
{
    public class InitialTradeState : TradeBoardState
    {
        /// <summary>
        /// Pending trade-init action for the local player. While it is non-null the board can be
        /// unlocked and the OK button enabled; it is set back to null once played and whenever a
        /// reset action arrives.
        /// </summary>
        private CommonGameActionState initTradeAction;

        public InitialTradeState(TradeBoardController c)
			: base(c)
		{
		}

        public override bool MobileEnableBlockTrade
        {
            get
            {
                return true;
            }
        }

        public override TradeboardStateEnum BoardState
        {
            get { return TradeboardStateEnum.Initial; }
        }

        public override string Title
        {
            get { return (string)new LString("ingame_trade_headline"); }
        }


        /// <summary>
        /// Builds a fresh board from the local player's current resources with nothing selected on
        /// either side. Locks are cleared only when this client's slot is the active player and an
        /// init action is pending; otherwise every resource is locked with Ones, so a player
        /// waiting on another player's turn sees their cards but cannot move them.
        /// </summary>
        public void CreateBoardInfo()
        {
            int playerIdx = UnityPlayerController.Instance.PlayerController.PlayerState.SlotIdx;
            CyrevioGameState state = UnityPlayerController.Instance.PlayerController.GameState.CyrevioGameState;
            CardBundleModel playerBundle = state.Player[playerIdx].Inventory.Resources;

            boardInfo = new TradeBoardInfo();
            boardInfo.PlayerCards = playerBundle.ToResourceVector();
            boardInfo.PlayerCardsSelected = ResourceVector.Zero;
            boardInfo.OpponentCards = ResourceVector.Zero;
            boardInfo.OpponentCardsSelected = ResourceVector.Zero;

            if ((state.Match.GetActivePlayerId(state) == playerIdx) && (initTradeAction != null))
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
        /// Recomputes the board from the live inventory while keeping an existing selection. The
        /// selection is read from the given info, or from this state's own boardInfo when null is
        /// passed, but results are always written into boardInfo. Gold is skipped in the loop, so
        /// it never takes part in this trade.
        /// </summary>
        private void UpdateBoardInfo(TradeBoardInfo tradeBoardInfo)
        {
            int playerIdx = UnityPlayerController.Instance.PlayerController.PlayerState.SlotIdx;
            CyrevioGameState state = UnityPlayerController.Instance.PlayerController.GameState.CyrevioGameState;

            ResourceVector playerBundle = state.Player[playerIdx].Inventory.Resources.ToResourceVector();
            TradeBoardInfo tbInfo = tradeBoardInfo ?? boardInfo;

            foreach (ResourceIndex res in Enum.GetValues(typeof(ResourceIndex)))
            {
                if (res == ResourceIndex.Gold)
                {
                    continue;
                }

                // player's trade board is allowed to display only selected resources which the player did not have in the first place but eventualy received with an trade offer in meantime
                // so we need to reset those selected resources which are more than the amount the player has. Otherwise the player can place his selected resources to the upper part of his own
                // player board which is displayed in the player inventory panel. So he could select more resources than he really have. That is unlimted trading of resources ... so reset it.
                int alterationOffset = (int)(playerBundle[res] - tbInfo.PlayerCardsSelected[res]);

                // Trims a selection that exceeds the current holding: with 2 wood in the inventory
                // and 3 selected, the offset is -1 and the selection drops to 2; with 5 held and 2
                // selected, the offset is 3 and nothing changes.
                if (alterationOffset < 0d)
                {
                    tbInfo.PlayerCardsSelected[res] += alterationOffset; // here we decrease our selected resources by the offset value
                }

                // The inventory row shows only what is left after the selection, so the two rows
                // always add up to the current holding; in the 5-held, 2-selected case the row
                // shows 3.
                boardInfo.PlayerCards[res] = playerBundle[res] - tbInfo.PlayerCardsSelected[res];
                boardInfo.PlayerCardsSelected = tbInfo.PlayerCardsSelected;
                boardInfo.OpponentCardsSelected = tbInfo.OpponentCardsSelected;
            }

            // Same lock rule as CreateBoardInfo, checked again because the active player or the
            // pending action may have changed since the board was built.
            if ((state.Match.GetActivePlayerId(state) == playerIdx) && (initTradeAction != null))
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
        /// Hooks the player toggle so switching it on enters this state, and builds a first board
        /// from the starting inventory before any trade action has arrived.
        /// </summary>
        protected override void OnGameStarted(DelayedControllerEvent delayedEvent)
        {
            controller.UiReferences.PlayerToggle.onValueChanged.AddListener(OnPlayerTradeButtonClicked);
            TradeBoardController.Instance.UiReferences.PlayerToggle.interactable = true;
            CreateBoardInfo();
        }

        /// <summary>
        /// Stores the action and refreshes the board so the lock rule sees it. The board is redrawn
        /// only when the trade UI is closed or already in this state, so another open state such as
        /// bank trade or an incoming offer keeps its own display.
        /// </summary>
        private void TradeInitActionReceived(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            initTradeAction = action;
            UpdateBoardInfo(null);

            if ((this.controller.CurrentState == TradeboardStateEnum.Closed) || controller.CurrentState == TradeboardStateEnum.Initial)
            {
                controller.Tradeboard.SetupTradeBoard(boardInfo, false);
            }
        }

        /// <summary>
        /// Clearing the pending action first makes UpdateTradeButtons skip the OK and cancel logic,
        /// and makes CreateBoardInfo lock every resource and drop the selection.
        /// </summary>
        private void ResetStateFromAction(CommonGameActionState state, DelayedControllerEvent delayedEvent)
        {
            initTradeAction = null;
            UpdateTradeButtons();
            CreateBoardInfo();
        }

        /// <summary>
        /// Runs for every action the local player plays. If this state is showing, the board is
        /// redrawn from the current inventory while the old selection still applies; the reset that
        /// follows changes boardInfo but does not redraw it.
        /// </summary>
        private void AnyLocalActionPlayed(CommonGameActionState state, DelayedControllerEvent delayedEvent)
        {
            if (this.controller.CurrentState == BoardState)
            {
                UpdateBoardInfo(null);
                TradeBoardController.Instance.Tradeboard.SetupTradeBoard(boardInfo, false);
            }

            ResetStateFromAction(state, delayedEvent);
        }

        /// <summary>
        /// Both trade-init variants go to the same handler; end turn and finish trade reset the
        /// pending action and the board.
        /// </summary>
        protected override void RegisterInGamelogic()
        {
            base.RegisterInGamelogic();
            UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsCyrevioId(CyrevioGameActionId.Trade_Init), this, TradeInitActionReceived);
            UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_Trade_Init), this, TradeInitActionReceived);
            UnityPlayerController.Instance.WhenActionForLocalPlayerPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Base_EndTurn), this, ResetStateFromAction);
            UnityPlayerController.Instance.WhenActionForLocalPlayerPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Trade_FinishTrade), this, ResetStateFromAction);
            UnityPlayerController.Instance.WhenAnyActionForLocalPlayerPlayed(this, AnyLocalActionPlayed);
        }

        /// <summary>
        /// Listeners added here are paired with removals in Exit. The player toggle's listener is
        /// added once in OnGameStarted instead, so it stays across Enter and Exit.
        /// </summary>
        public override void Enter(TradeBoardInfo info)
        {
            base.Enter(info);

            CheckToggleEnabled(controller.UiReferences.PlayerToggle);
            controller.UiReferences.OkButton.onClick.AddListener(OnOkButtonClicked);
            controller.UiReferences.CancelButton.onClick.AddListener(OnCancelButtonClicked);
            controller.UiReferences.BankToggle.onValueChanged.AddListener(OnBankButtonClicked);
            // OK starts disabled and is recalculated by UpdateTradeButtons once the board info is
            // updated below.
            controller.UiReferences.OkButton.interactable = false;
            controller.UiReferences.CancelButton.interactable = true;
            // The player toggle is switched on but made non-interactable, so it shows as the
            // current tab and cannot fire OnPlayerTradeButtonClicked again while this state is
            // open.
            controller.UiReferences.PlayerToggle.interactable = false;
            controller.UiReferences.BankToggle.interactable = true;
            controller.UiReferences.PreferencesToggle.interactable = true;

            controller.UiReferences.PlayerToggle.SetToggleIsOn(true, true);

            controller.UiReferences.Title.text = Title;
            controller.UiReferences.SetDescriptionText(String.Empty);

            TradeBoardTouchHandler touchHandler = controller.Tradeboard.GetComponent<TradeBoardTouchHandler>();
            touchHandler.CardSelected += TouchHandler_CardSelected;

            // Passing info keeps a selection carried over from the previous state, trimmed to the
            // current inventory.
            UpdateBoardInfo(info);
            UpdateTradeButtons();
            TradeBoardController.Instance.Tradeboard.SetupTradeBoard(this.boardInfo, true);
            controller.UiReferences.SetResetButton(false);
        }

        public override void Exit(TradeBoardInfo info)
        {
            TradeBoardController.Instance.UiReferences.OkButton.onClick.RemoveListener(OnOkButtonClicked);
            TradeBoardController.Instance.UiReferences.CancelButton.onClick.RemoveListener(OnCancelButtonClicked);
            controller.UiReferences.BankToggle.onValueChanged.RemoveListener(OnBankButtonClicked);

            TradeBoardTouchHandler touchHandler = controller.Tradeboard.GetComponent<TradeBoardTouchHandler>();
            touchHandler.CardSelected -= TouchHandler_CardSelected;
            controller.UiReferences.SetResetButton(false);
        }

        /// <summary>
        /// Puts each opponent button back to NONE. Buttons are indexed over the other players in
        /// order, skipping the local slot: with players 0 to 3 and local slot 1, players 0, 2 and 3
        /// use buttons 0, 1 and 2. OK, preferences and cancel change only while an init action is
        /// pending.
        /// </summary>
        protected override void UpdateTradeButtons()
        {
            int playerIdx = UnityPlayerController.Instance.PlayerController.PlayerState.SlotIdx;
            int idx = 0;

            foreach (CommonPlayerState player in UnityPlayerController.Instance.PlayerController.GameState.CommonPlayerStates)
            {
                if (player.Id == playerIdx)
                {
                    continue;
                }

                PlayerButton playerButton = controller.UiReferences.GetPlayerButton(idx);
                playerButton.SetButtonState(PlayerButtonState.NONE);
                idx++;
            }

            if ((initTradeAction != null))
            {
                bool tutorialEnabled = MonoBehaviourSingleton<IngameTutorialController>.Instance.IsTutorialRunning;
                // During the tutorial OK also needs the trade quest to be fulfilled, and while
                // that quest is active preferences and cancel are blocked so the player cannot
                // leave the board.
                controller.UiReferences.OkButton.interactable = CheckIfEnoughResourcesSelected() && (!tutorialEnabled || (tutorialEnabled && MonoBehaviourSingleton<IngameTutorialController>.Instance.IsTradeQuestFulfilled()));
                bool isBlocked = tutorialEnabled && MonoBehaviourSingleton<IngameTutorialController>.Instance.IsTradeQuestEnabled();
                controller.UiReferences.PreferencesToggle.interactable = !isBlocked;
                controller.UiReferences.CancelButton.interactable = !isBlocked;
            }
        }

        /// <summary>
        /// Any card on either side is enough, so an offer that only gives or only asks counts;
        /// false only when both sums are zero or less.
        /// </summary>
        protected bool CheckIfEnoughResourcesSelected()
        {
            double selectedOpponentResSum = boardInfo.OpponentCardsSelected.Sum;
            double selectedPlayerResSum = boardInfo.PlayerCardsSelected.Sum;

            if (selectedOpponentResSum <= 0 && selectedPlayerResSum <= 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Only switching the toggle on matters; switching it off is ignored.
        /// </summary>
        private void OnPlayerTradeButtonClicked(bool toggled)
        {
            if (toggled)
            {
                TradeBoardController.Instance.UiReferences.PlayerToggle.interactable = false;
                controller.SetState(BoardState); // show initial trade
            }
        }

        /// <summary>
        /// The tutorial callback runs first, even when no init action is pending.
        /// </summary>
        private void OnOkButtonClicked()
        {
            if (onTutorialActionDone != null)
            {
                onTutorialActionDone(); //callback function when Ok Button hit.
            }

            if (initTradeAction != null)
            {
                initTradeAction.CyrevioGameActionState.AsTradeInit.Offer.Give = boardInfo.PlayerCardsSelected.ToBundle();
                initTradeAction.CyrevioGameActionState.AsTradeInit.Offer.Want = boardInfo.OpponentCardsSelected.ToBundle();
                UnityPlayerController.Instance.PlayAction(initTradeAction);
                // Clearing the action after playing it means a second click sends nothing and the
                // board stays locked until a new init action arrives.
                initTradeAction = null;
            }
        }

        /// <summary>
        /// Cancel has two roles: with anything selected it clears the selection back to the
        /// inventory and hides the reset button, and with nothing selected it closes the trade
        /// board.
        /// </summary>
        private void OnCancelButtonClicked()
        {
            if (CanResetBoard())
            {
                // An empty TradeBoardInfo is passed to UpdateBoardInfo, so its selections are
                // taken from that empty object rather than from the old board.
                boardInfo = new TradeBoardInfo();
                UpdateBoardInfo(boardInfo);
                TradeBoardController.Instance.Tradeboard.SetupTradeBoard(this.boardInfo, true);
                UpdateTradeButtons();
                controller.UiReferences.SetResetButton(false);
            }
            else
            {
                controller.SetState(TradeboardStateEnum.Closed);
            }
        }

        private void OnBankButtonClicked(bool toggled)
        {
            if (toggled)
            {
                controller.SetState(TradeboardStateEnum.BankTrade);
            }
        }

        /// <summary>
        /// After the base state moves the card, the reset button is shown only when something is
        /// selected on either side.
        /// </summary>
        public override void TouchHandler_CardSelected(CyrevioGameCardComponent gameCard, SelectedCardType cardType)
        {
            base.TouchHandler_CardSelected(gameCard, cardType);

            bool resetBoard = CanResetBoard();
            controller.UiReferences.SetResetButton(resetBoard);
        }

        /// <summary>
        /// True when either side has at least one selected resource; drives both the reset button
        /// and the choice made by cancel.
        /// </summary>
        private bool CanResetBoard()
        {
            return !boardInfo.OpponentCardsSelected.IsZero
                || !boardInfo.PlayerCardsSelected.IsZero;
        }
    }
}
