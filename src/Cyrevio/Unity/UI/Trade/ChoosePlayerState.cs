/*
 * Drives the trade board while the local player's offer waits for answers from the other players,
 * and lets them pick one player who accepted to finish the trade with. RegisterInGamelogic hooks
 * game-logic callbacks. When finishing a trade becomes available, the offer is turned into board
 * data and this state is entered. Answers to the offer then mark the matching player buttons as
 * accepted or denied. Clicking an accepted button fills the stored finish action, which the OK
 * button plays. Enter wires the buttons only while PendingTradeState is Undefined, so button
 * subscriptions last until Cleanup runs after a finish or cancel.
 */
using System.Collections.Generic;
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Model.Advanced;
using UnityGameBase.Core.Globalization;
using Cyrevio.Unity.Components;
using Common.GameLogic.Controllers;
using Common.GameLogic.Model;
using Common.GameLogic.Unity;
using Common.IngameMenu.ViewControllers;
using Common.Net;
using Common.Unity.Utilities;
using UnityEngine;

namespace Cyrevio.Unity.UI.Trade
{
    public class ChoosePlayerState : TradeBoardState
    {
        /// <summary>
        /// Position of the selected button among the opponent buttons, not a player id; -1 means
        /// nothing is selected, and UpdateTradeButtons keeps OK disabled in that case.
        /// </summary>
        private int currentSelectedButton = -1;
        private CommonGameActionState finishTradeAction;
        private CommonGameActionState cancelTradeAction;
        /// <summary>
        /// Board built from the offer when finishing became available. CancelTrade puts it back on
        /// the board so the player returns to their original offer.
        /// </summary>
        private TradeBoardInfo saveInitial;
        /// <summary>
        /// Per-opponent board data keyed by player id. Enter fills it and accept answers update it;
        /// it is shown when that opponent's button is clicked and is emptied in Cleanup.
        /// </summary>
        private Dictionary<int, TradeBoardInfo> playerBoardInfo = new Dictionary<int, TradeBoardInfo>();

        private enum ChoosePlayerTextState
        {
            WaitingForAnswer,
            OnePlayerWillTrade,
            NoPlayerWillTrade
        }

        /// <summary>
        /// Kept across Enter calls so the description matches the answers received so far; Cleanup
        /// resets it to WaitingForAnswer.
        /// </summary>
        private ChoosePlayerTextState textState;

        public ChoosePlayerState(TradeBoardController c)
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

        public override bool MobileShowTradeTypePanel
        {
            get
            {
                return false;
            }
        }

        public override TradeboardStateEnum BoardState
        {
            get
            {
                return TradeboardStateEnum.ChoosePlayer;
            }
        }

        public override string Title
        {
            get
            {
                return new LString("ingame_trade_headline");
            }
        }

        /// <summary>
        /// Only buttons showing ACCEPTED react. The click turns that player's accepted terms into
        /// the pending finish action and recomputes which of the local player's cards are missing
        /// for it. It then shows that player's board and enables OK only if nothing is missing.
        /// </summary>
        private void OnPlayerButtonClicked(PlayerButton button)
        {
            if (button.CurrentState == PlayerButtonState.ACCEPTED)
            {
                if (currentSelectedButton >= 0)
                {
                    controller.UiReferences.GetPlayerButton(currentSelectedButton).SetSelected(false);
                }

                // The accepting player's answer is stored with Want and Give swapped (see
                // OnPlayerAcceptOffer), so the finish offer's Want is the cards that player gives
                // and its Give is the cards the local player hands over.
                finishTradeAction.CyrevioGameActionState.AsTradeFinish.AcceptedPlayerId = button.PlayerIdx;
                var opponentInfo = playerBoardInfo[button.PlayerIdx];
                finishTradeAction.CyrevioGameActionState.AsTradeFinish.Offer.Want = opponentInfo.OpponentCardsSelected.ToBundle();
                finishTradeAction.CyrevioGameActionState.AsTradeFinish.Offer.Give = opponentInfo.PlayerCardsSelected.ToBundle();

                var gameState = UnityPlayerController.Instance.PlayerController.GameState;
                int localId = UnityPlayerController.Instance.PlayerController.PlayerState.SlotIdx;
                CardBundleModel playerResources = gameState.CyrevioGameState.Player[localId].Inventory.Resources;
                // The local board is rebuilt against the local inventory. Any resource the local
                // player holds fewer of than the Give asks for is flagged in
                // PlayerCardsUnavailable, which UpdateTradeButtons checks.
                boardInfo.PlayerCardsSelected = finishTradeAction.CyrevioGameActionState.AsTradeFinish.Offer.Give.ToResourceVector();
                SetBoardInfoForIncomingOffer(playerResources.ToResourceVector());

                // The opponent's board gets the local side that was just recomputed, so the board
                // shown below reflects the local player's remaining cards.
                opponentInfo.PlayerCardsSelected = boardInfo.PlayerCardsSelected;
                opponentInfo.PlayerCards = boardInfo.PlayerCards;

                // select button
                button.SetSelected(true);
                controller.Tradeboard.SetupTradeBoard(opponentInfo, true);

                // Stored before UpdateTradeButtons, which reads this index to decide whether OK is
                // enabled.
                currentSelectedButton = button.ButtonIdx;
                UpdateTradeButtons();

                string playerName = PlayerCollection.Instance.GetNameById(gameState.CommonPlayerStates[button.PlayerIdx].CommunicationId);
                string desc = new LString("ingame_trade_with_player").Params(playerName);
                controller.UiReferences.SetDescriptionText(desc);

                SetOpponentColor(button.PlayerIdx);
                controller.UiReferences.SetResetButton(false);
            }
        }

        /// <summary>
        /// Attaches the OK, Cancel and Bank handlers, which Exit detaches again, and restores the
        /// description that matches textState. On the first entry of a trade it also sets up one
        /// button per opponent.
        /// </summary>
        public override void Enter(TradeBoardInfo info)
        {
            base.Enter(info);

            CheckToggleEnabled(controller.UiReferences.PlayerToggle);
            controller.UiReferences.OkButton.onClick.AddListener(FinishTrade);

            controller.UiReferences.CancelButton.interactable = true;
            controller.UiReferences.CancelButton.onClick.AddListener(CancelTrade);
            
            controller.UiReferences.BankToggle.interactable = true;
            controller.UiReferences.BankToggle.onValueChanged.AddListener(BankButtonPressed);

            controller.UiReferences.PlayerToggle.interactable = false;
            controller.UiReferences.PreferencesToggle.interactable = false;
            
            controller.UiReferences.Title.text = Title;

            switch (textState)
            {
                case ChoosePlayerTextState.WaitingForAnswer:
                    controller.UiReferences.SetDescriptionText(new LString("tradeboard_wait_for_player"));
                    break;
                case ChoosePlayerTextState.OnePlayerWillTrade:
                    controller.UiReferences.SetDescriptionText(new LString("ingame_trade_description"));
                    break;
                case ChoosePlayerTextState.NoPlayerWillTrade:
                    controller.UiReferences.SetDescriptionText(new LString("tradeboard_no_player_to_trade"));
                    break;
            }

            // Undefined means no trade is being shown yet. Setting PendingTradeState below means a
            // later re-entry skips this block, so ButtonClicked is not subscribed twice and the
            // button states are not reset.
            if (controller.PendingTradeState == TradeboardStateEnum.Undefined)
            {
                int localPlayerIndex = UnityPlayerController.Instance.PlayerController.PlayerState.SlotIdx;
                var gameState = UnityPlayerController.Instance.PlayerController.GameState;
                var tradeState = gameState.CyrevioGameState.IntermediateState.Trade;

                // Buttons are numbered by the opponents' order in CommonPlayerStates with the
                // local player skipped. SetPlayerButtonState and Cleanup rely on the same
                // numbering.
                int idx = 0;
                foreach (var playerState in gameState.CommonPlayerStates)
                {
                    if (playerState.Id != localPlayerIndex)
                    {
                        if (!playerBoardInfo.ContainsKey(playerState.Id))
                        {
                            // Every opponent starts from a copy of the current board, so edits to
                            // one opponent's entry do not leak into another's.
                            playerBoardInfo.Add(playerState.Id, this.boardInfo.Copy());
                        }

                        PlayerButton button = controller.UiReferences.GetPlayerButton(idx);
                        PlayerButtonState initialState = PlayerButtonState.WAITING;
                        // show accepted/denied state if this was previously pressed by local player
                        if (!(tradeState.CanceledOrFinished ?? false))
                        {
                            // While the trade is still open, answers already recorded in the trade
                            // state are restored onto the button and into that opponent's board
                            // data.
                            TradeBoardInfo curInfo = playerBoardInfo[playerState.SlotIdx];
                            if (tradeState.Accepted.ContainsKey(playerState.SlotIdx))
                            {
                                initialState = PlayerButtonState.ACCEPTED;
                                curInfo.PlayerCardsSelected = tradeState.Accepted[playerState.SlotIdx].Want.ToResourceVector();
                                curInfo.OpponentCardsSelected = tradeState.Accepted[playerState.SlotIdx].Give.ToResourceVector();
                            }
                            else if (tradeState.Denied.ContainsKey(playerState.SlotIdx))
                            {
                                initialState = PlayerButtonState.DENIED;
                                curInfo.PlayerCardsSelected = tradeState.Denied[playerState.SlotIdx].Want.ToResourceVector();
                                curInfo.OpponentCardsSelected = tradeState.Denied[playerState.SlotIdx].Give.ToResourceVector();
                            }
                        }

                        // A button whose player has not answered yet stays WAITING.
                        button.SetButtonState(initialState);
                        button.SetSelected(false);
                        button.ButtonClicked += OnPlayerButtonClicked;

                        ++idx;
                    }
                }

                controller.PendingTradeState = this.BoardState;
            }

            this.UpdateTradeButtons();
            controller.Tradeboard.SetupTradeBoard(this.boardInfo, true);
            controller.UiReferences.SetResetButton(false);
        }

        public override void Exit(TradeBoardInfo info)
        {
            controller.UiReferences.OkButton.onClick.RemoveListener(FinishTrade);
            controller.UiReferences.CancelButton.onClick.RemoveListener(CancelTrade);
            controller.UiReferences.BankToggle.onValueChanged.RemoveListener(BankButtonPressed);
            controller.UiReferences.SetResetButton(false);
        }

        /// <summary>
        /// Unless a tutorial is running with its trade quest enabled, the Bank, Preferences and
        /// Cancel controls stay usable. OK becomes clickable only when a selected opponent has
        /// accepted and the local player has every card the deal requires.
        /// </summary>
        protected override void UpdateTradeButtons()
        {
            bool tutorialRunning = MonoBehaviourSingleton<IngameTutorialController>.Instance.IsTutorialRunning;

            var cancelButton = controller.UiReferences.CancelButton;
            var itemsEnabled = !tutorialRunning || tutorialRunning && !MonoBehaviourSingleton<IngameTutorialController>.Instance.IsTradeQuestEnabled();
            controller.UiReferences.BankToggle.interactable = itemsEnabled;
            controller.UiReferences.PreferencesToggle.interactable = itemsEnabled;
            cancelButton.interactable = itemsEnabled;

            // PlayerCardsUnavailable is null until SetBoardInfoForIncomingOffer has run, so OK
            // stays off before any accepted button is clicked.
            if (currentSelectedButton >= 0 && this.boardInfo.PlayerCardsUnavailable != null && this.boardInfo.PlayerCardsUnavailable.IsZero)
            {
                bool buttonState = controller.UiReferences.GetPlayerButton(currentSelectedButton).CurrentState == PlayerButtonState.ACCEPTED;
                controller.UiReferences.OkButton.interactable = buttonState;
            }
            else
            {
                controller.UiReferences.OkButton.interactable = false;
            }
        }

        /// <summary>
        /// HandleOffer is watched for every player, while the cancel and finish plays are watched
        /// only for the local player. Those two plays end the trade through Cleanup.
        /// </summary>
        protected override void RegisterInGamelogic()
        {
            UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsCyrevioId(CyrevioGameActionId.Trade_FinishTrade), this, this.OnFinishTradeAvailable);
            UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsCyrevioId(CyrevioGameActionId.Trade_CancelTrade), this, this.OnCancelTradeAvailable);
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Trade_HandleOffer), this, this.OnHandleOffer);
            UnityPlayerController.Instance.WhenActionForLocalPlayerPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Trade_CancelTrade), this, this.OnCancelTradeActionPlayed);
            UnityPlayerController.Instance.WhenActionForLocalPlayerPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Trade_FinishTrade), this, this.OnFinishTradeActionPlayed);
        }

        /// <summary>
        /// Turns a player id into a button position by counting the non-local players before it.
        /// For example, with ids 0 to 3 and local id 1, id 3 is preceded by ids 0 and 2, so it uses
        /// button 2. Ids not found change no button.
        /// </summary>
        private void SetPlayerButtonState(int playerId, CommonGameState gameState, PlayerButtonState buttonState)
        {
            int localPlayerIndex = UnityPlayerController.Instance.PlayerController.PlayerState.SlotIdx;
            int glogicIdx = 0;
            foreach (var playerState in gameState.CommonPlayerStates)
            {
                if (playerState.Id == playerId)
                {
                    PlayerButton button = controller.UiReferences.GetPlayerButton(glogicIdx);
                    button.SetButtonState(buttonState);
                    break;
                }

                if (localPlayerIndex != playerState.Id)
                {
                    glogicIdx++;
                }
            }
        }

        /// <summary>
        /// Shows the offer that is already in the trade state. The local inventory minus the
        /// offered Give goes in PlayerCards and the Give goes in the selected row. The opponent
        /// side holds no cards, only the wanted ones, and both sides' lock vectors are set to Ones.
        /// </summary>
        private TradeBoardInfo CreateBoardInfo(CyrevioGameState state)
        {
            int localPlayerIndex = UnityPlayerController.Instance.PlayerController.PlayerState.SlotIdx;

            TradeBoardInfo info = new TradeBoardInfo()
            {
                PlayerCards = state.Player[localPlayerIndex].Inventory.Resources.ToResourceVector() - state.IntermediateState.Trade.Offer.Give.ToResourceVector(),
                PlayerCardsSelected = state.IntermediateState.Trade.Offer.Give.ToResourceVector(),
                PlayerCardsLocked = ResourceVector.Ones,
                OpponentCards = ResourceVector.Zero,
                OpponentCardsSelected = state.IntermediateState.Trade.Offer.Want.ToResourceVector(),
                OpponentCardsLocked = ResourceVector.Ones
            };
            return info;
        }

        /// <summary>
        /// Answers matter only when the local player is the active player, who is the one that made
        /// the offer.
        /// </summary>
        private void OnHandleOffer(CommonGameActionState state, DelayedControllerEvent delayedEvent)
        {
            int localPlayerIndex = UnityPlayerController.Instance.PlayerController.PlayerState.SlotIdx;
            int activePlayer = delayedEvent.CyrevioGameState.Match.GetActivePlayerId(delayedEvent.CyrevioGameState);
            if (localPlayerIndex == activePlayer)
            {
                if (state.CyrevioGameActionState.AsTradeOffer.AcceptedOffer)
                {
                    OnPlayerAcceptOffer(state, delayedEvent);
                }
                else
                {
                    OnPlayerDenyOffer(state, delayedEvent);
                }
            }
        }

        /// <summary>
        /// Stores the answer in that player's board data with Want and Give swapped to the local
        /// player's view. It marks the button ACCEPTED, switches the description to the trade
        /// prompt, and the choice is then made via OnPlayerButtonClicked.
        /// </summary>
        private void OnPlayerAcceptOffer(CommonGameActionState state, DelayedControllerEvent delayedEvent)
        {
            int playerId = state.PlayerId.Value;
            TradeBoardInfo info = playerBoardInfo[playerId];
            info.PlayerCardsSelected = state.CyrevioGameActionState.AsTradeOffer.Offer.Want.ToResourceVector();
            info.OpponentCardsSelected = state.CyrevioGameActionState.AsTradeOffer.Offer.Give.ToResourceVector();

            // Here the accepting player's inventory is passed, not the local one, and it is
            // compared against boardInfo's current PlayerCardsSelected.
            SetBoardInfoForIncomingOffer(delayedEvent.CyrevioGameState.Player[playerId].Inventory.Resources.ToResourceVector());
            SetPlayerButtonState(playerId, delayedEvent.GameState, PlayerButtonState.ACCEPTED);

            textState = ChoosePlayerTextState.OnePlayerWillTrade;
            controller.UiReferences.SetDescriptionText(new LString("ingame_trade_description"));
        }

        /// <summary>
        /// Marks the denying player's button. Once the denials count equals the number of players
        /// minus one, every opponent has refused.
        /// </summary>
        private void OnPlayerDenyOffer(CommonGameActionState state, DelayedControllerEvent delayedEvent)
        {
            int playerId = state.PlayerId.Value;
            SetPlayerButtonState(playerId, delayedEvent.GameState, PlayerButtonState.DENIED);

            if (delayedEvent.CyrevioGameState.IntermediateState.Trade.Denied.Count == delayedEvent.CyrevioGameState.Player.Count - 1)
            {
                textState = ChoosePlayerTextState.NoPlayerWillTrade;
                controller.UiReferences.SetDescriptionText(new LString("tradeboard_no_player_to_trade"));
                // With nobody left to trade with, tapping any card on the board cancels the trade
                // through ExitTradeByCard; Cleanup removes this handler.
                TradeBoardTouchHandler touchHandler = controller.Tradeboard.GetComponent<TradeBoardTouchHandler>();
                touchHandler.CardSelected += this.ExitTradeByCard;
            }
        }

        /// <summary>
        /// Sets PlayerCards to the inventory minus the selected Give, clamping shortfalls at zero
        /// and flagging them with 1 in PlayerCardsUnavailable. For example, holding 2 of a resource
        /// with 3 selected gives a difference of -1, so PlayerCards shows 0 and Unavailable shows 1
        /// for that resource.
        /// </summary>
        private void SetBoardInfoForIncomingOffer(ResourceVector playerResources)
        {
            ResourceVector diffPlayerVector = playerResources - boardInfo.PlayerCardsSelected;
            boardInfo.PlayerCardsUnavailable = ResourceVector.Zero;

            foreach (var kv in diffPlayerVector)
            {
                if (kv.Value < 0)
                {
                    boardInfo.PlayerCardsUnavailable[kv.Key] = 1;
                    diffPlayerVector[kv.Key] = 0;
                }
            }

            boardInfo.PlayerCards = diffPlayerVector;
        }

        /// <summary>
        /// Keeps the action so FinishTrade and OnPlayerButtonClicked can fill and play it.
        /// CreateBoardInfo is called twice so saveInitial and boardInfo are separate objects, and
        /// later changes to boardInfo leave the saved offer untouched.
        /// </summary>
        private void OnFinishTradeAvailable(CommonGameActionState state, DelayedControllerEvent delayedEvent)
        {
            finishTradeAction = state;
            saveInitial = CreateBoardInfo(delayedEvent.CyrevioGameState);
            boardInfo = CreateBoardInfo(delayedEvent.CyrevioGameState);

            // Switching into this state here runs Enter, which sets up the opponent buttons.
            controller.SetState(BoardState, null);
        }

        /// <summary>
        /// Kept for CancelTrade and BankButtonPressed, which play it.
        /// </summary>
        private void OnCancelTradeAvailable(CommonGameActionState state, DelayedControllerEvent delayedEvent)
        {
            cancelTradeAction = state;
        }

        /// <summary>
        /// Clearing both lock vectors before going back to the Initial state lets the returned
        /// board be edited again. Cleanup runs afterward, so the buttons are reset even if
        /// boardInfo was already null.
        /// </summary>
        private void OnCancelTradeActionPlayed(CommonGameActionState state, DelayedControllerEvent delayedEvent)
        {
            if (boardInfo != null)
            {
                boardInfo.PlayerCardsLocked = ResourceVector.Zero;
                boardInfo.OpponentCardsLocked = ResourceVector.Zero;
                controller.SetState(TradeboardStateEnum.Initial, boardInfo);
            }

            Cleanup();
        }

        /// <summary>
        /// The board was already closed by FinishTrade, so only the trade state needs resetting.
        /// </summary>
        private void OnFinishTradeActionPlayed(CommonGameActionState state, DelayedControllerEvent delayedEvent)
        {
            Cleanup();
        }

        /// <summary>
        /// OK is disabled at once so a second tap cannot play the action again. The reset happens
        /// later in OnFinishTradeActionPlayed.
        /// </summary>
        private void FinishTrade()
        {
            controller.UiReferences.OkButton.interactable = false;
            UnityPlayerController.Instance.PlayAction(finishTradeAction);
            controller.SetState(TradeboardStateEnum.Closed, null);
        }

        /// <summary>
        /// Plays the cancel and shows the saved offer with its locks cleared, so the player can
        /// change it in the Initial state.
        /// </summary>
        private void CancelTrade()
        {
            UnityPlayerController.Instance.PlayAction(cancelTradeAction);
            boardInfo = saveInitial;
            boardInfo.PlayerCardsLocked = ResourceVector.Zero;
            boardInfo.OpponentCardsLocked = ResourceVector.Zero;
            controller.SetState(TradeboardStateEnum.Initial, boardInfo);
        }

        /// <summary>
        /// Only switching the toggle on counts: the pending player trade is cancelled and the bank
        /// trade view opens empty.
        /// </summary>
        private void BankButtonPressed(bool toggled)
        {
            if (toggled)
            {
                UnityPlayerController.Instance.PlayAction(cancelTradeAction);
                controller.SetState(TradeboardStateEnum.BankTrade, null);
            }
        }

        private void ExitTradeByCard(CyrevioGameCardComponent arg1, SelectedCardType arg2)
        {
            CancelTrade();
        }

        /// <summary>
        /// Undoes everything a trade set up. PendingTradeState goes back to Undefined so the next
        /// Enter rebuilds the buttons. The stored actions, board data and text state are cleared,
        /// and the card handler added after an all-denied answer is removed.
        /// </summary>
        private void Cleanup()
        {
            controller.PendingTradeState = TradeboardStateEnum.Undefined;

            // reset button state
            int size = UnityPlayerController.Instance.PlayerController.GameState.CommonPlayerStates.Count;
            // There is one button per opponent, which is the player count minus one.
            for (int i = 0; i < size - 1; i++)
            {
                PlayerButton button = controller.UiReferences.GetPlayerButton(i);
                button.ButtonClicked -= OnPlayerButtonClicked;
                button.SetButtonState(PlayerButtonState.NONE);
                button.SetSelected(false);
            }

            currentSelectedButton = -1;
            boardInfo = null;
            finishTradeAction = null;
            cancelTradeAction = null;
            controller.UiReferences.SetDescriptionText(null);
            playerBoardInfo.Clear();
            textState = ChoosePlayerTextState.WaitingForAnswer;

            TradeBoardTouchHandler touchHandler = controller.Tradeboard.GetComponent<TradeBoardTouchHandler>();
            touchHandler.CardSelected -= this.ExitTradeByCard;
        }
    }
}
