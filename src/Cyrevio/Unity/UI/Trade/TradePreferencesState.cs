/*
 * Lets the local player mark which resource types they would give and want, and passes that choice
 * to TradePreferencesController on every tap. OnGameStarted hooks the preferences toggle and
 * builds empty board info from the player's resources; switching that toggle on moves the
 * controller into this state. Enter wires OK, Cancel, the bank toggle and the card handler,
 * refreshes the counts and draws the board, and Exit unhooks them. Taps change only selected
 * counts. After each tap, while a side has any selection, every unselected type on that side is
 * locked.
 */
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Model.Advanced;
using Cyrevio.Unity.Components;
using Cyrevio.Unity.UI.Buttons;
using Common.GameLogic.Controllers;
using Common.GameLogic.Model;
using Common.GameLogic.Unity;
using Common.IngameMenu.ViewControllers;
using Common.Net;
using Common.Unity.Utilities;
using System;
using UnityEngine;
using UnityGameBase.Core.Globalization;

namespace Cyrevio.Unity.UI.Trade
{
    public class TradePreferencesState : TradeBoardState
    {
        public TradePreferencesState(TradeBoardController c) : base(c)
        {
        }

        public override bool MobileEnableBlockTrade
        {
            get { return true; }
        }

        public override TradeboardStateEnum BoardState
        {
            get { return TradeboardStateEnum.TradePreferences; }
        }

        public override string Title
        {
            get { return (string)new LString("tradeboard_preferences_title"); }
        }

        public string SubTitle
        {
            get { return (string)new LString("tradeboard_preferences_subtext"); }
        }

        /// <summary>
        /// Starts from the player's current resources with every other vector at zero, so nothing
        /// is selected or locked.
        /// </summary>
        public void CreateBoardInfo()
        {
            int slotId = UnityPlayerController.Instance.PlayerController.PlayerState.SlotIdx;
            CyrevioGameState gameState = UnityPlayerController.Instance.PlayerController.GameState.CyrevioGameState;
            CardBundleModel playerResources = gameState.Player[slotId].Inventory.Resources;

            boardInfo = new TradeBoardInfo();
            boardInfo.PlayerCards = playerResources.ToResourceVector();
            boardInfo.PlayerCardsSelected = ResourceVector.Zero;
            boardInfo.OpponentCards = ResourceVector.Zero;
            boardInfo.OpponentCardsSelected = ResourceVector.Zero;
            boardInfo.PlayerCardsLocked = ResourceVector.Zero;
            boardInfo.OpponentCardsLocked = ResourceVector.Zero;
        }

        /// <summary>
        /// The preferences toggle listener is added once per game start rather than in Enter, and
        /// Exit does not remove it.
        /// </summary>
        protected override void OnGameStarted(DelayedControllerEvent delayedEvent)
        {
            controller.UiReferences.PreferencesToggle.onValueChanged.AddListener(OnOpenPreferences);
            CreateBoardInfo();
        }

        public override void Enter(TradeBoardInfo info)
        {
            base.Enter(info);
            // Makes sure the preferences toggle shows as on; it is made non-interactive below, so
            // it cannot be switched off from inside this state.
            CheckToggleEnabled(controller.UiReferences.PreferencesToggle);

            // Exit removes the listeners added here; a UnityEvent would otherwise hold another
            // copy after each re-entry.
            controller.UiReferences.BankToggle.onValueChanged.AddListener(OnBankButtonClicked);

            controller.UiReferences.OkButton.interactable = true;
            controller.UiReferences.CancelButton.interactable = true;
            controller.UiReferences.PlayerToggle.interactable = true;
            controller.UiReferences.BankToggle.interactable = true;
            controller.UiReferences.PreferencesToggle.interactable = false;

            controller.UiReferences.OkButton.onClick.AddListener(CloseBoard);
            controller.UiReferences.CancelButton.onClick.AddListener(CloseBoard);
            controller.UiReferences.Title.text = Title;
            controller.UiReferences.SetDescriptionText(SubTitle);

            int slotId = UnityPlayerController.Instance.PlayerController.PlayerState.SlotIdx;
            CyrevioGameState gameState = UnityPlayerController.Instance.PlayerController.GameState.CyrevioGameState;
            CardBundleModel playerResources = gameState.Player[slotId].Inventory.Resources;
            // Refreshes the player's counts from the current game state on every entry.
            boardInfo.PlayerCards = playerResources.ToResourceVector();

            // Use player touchhandler
            TradeBoardTouchHandler touchHandler = controller.Tradeboard.GetComponent<TradeBoardTouchHandler>();
            touchHandler.CardSelected += TouchHandler_CardSelected;

            // A passed info replaces the whole board info, including the counts just refreshed.
            if(info != null)
            {
                boardInfo = info;
            }

            TradeBoardController.Instance.Tradeboard.SetupTradeBoard(boardInfo, true);
            UpdateTradeButtons();
        }

        /// <summary>
        /// Undoes the subscriptions made in Enter. OK is cleared with RemoveAllListeners, which
        /// also drops any other listener on that button.
        /// </summary>
        public override void Exit(TradeBoardInfo info)
        {
            //Remove events
            controller.UiReferences.BankToggle.onValueChanged.RemoveListener(OnBankButtonClicked);
            controller.UiReferences.CancelButton.onClick.RemoveListener(CloseBoard);

            // Use player touchhandler
            TradeBoardTouchHandler touchHandler = controller.Tradeboard.GetComponent<TradeBoardTouchHandler>();
            touchHandler.CardSelected -= TouchHandler_CardSelected;

            controller.UiReferences.OkButton.onClick.RemoveAllListeners();
        }

        /// <summary>
        /// Sets each opponent's button to NONE. Buttons are numbered in player order, skipping the
        /// local slot: with four players and local slot 2, players 0, 1 and 3 use buttons 0, 1 and
        /// 2.
        /// </summary>
        protected override void UpdateTradeButtons()
        {
            int slotId = UnityPlayerController.Instance.PlayerController.PlayerState.SlotIdx;
            int currentIndex = 0;
            foreach (CommonPlayerState player in UnityPlayerController.Instance.PlayerController.GameState.CommonPlayerStates)
            {
                if (player.Id != slotId)
                {
                    PlayerButton playerButton = controller.UiReferences.GetPlayerButton(currentIndex);
                    playerButton.SetButtonState(PlayerButtonState.NONE);
                    currentIndex++;
                }
            }
        }

        private void CloseBoard()
        {
            controller.SetState(TradeboardStateEnum.Closed);
        }

        /// <summary>
        /// Preferences spend no cards. An inventory tap raises the selected count without lowering
        /// PlayerCards and with no upper limit, and a give-pile tap lowers it but not below zero.
        /// Opponent taps follow the base rules. Example: with 1 in inventory, three taps leave 3
        /// selected and still 1 in inventory.
        /// </summary>
        public override void TouchHandler_CardSelected(CyrevioGameCardComponent gameCard, SelectedCardType cardType)
        {
            if (!gameCard.Greyedout)
            {
                ResourceIndex index = TradeBoard.GetResourceIndex(gameCard);
                if (IngameTutorialController.Instance.IsTutorialRunning && !IngameTutorialController.Instance.IsTradeboadCardSelectable(cardType, index))
                {
                    return;
                }

                if (cardType == SelectedCardType.PLAYER_INVENTORY)
                {
                    // Nothing here lowers PlayerCards, so this check only excludes negative
                    // counts.
                    if (boardInfo.PlayerCards[index] >= 0)
                    {
                        // A type already wanted from opponents cannot also be offered.
                        if (boardInfo.OpponentCardsSelected[index] == 0)
                        {
                            boardInfo.PlayerCardsSelected[index] += 1;
                        }
                    }
                }
                else if (cardType == SelectedCardType.PLAYER_GIVE)
                {
                    if (boardInfo.PlayerCardsSelected[index] > 0)
                    {
                        boardInfo.PlayerCardsSelected[index] -= 1;
                    }
                }
                else if (cardType == SelectedCardType.OPPONENT_INVENTORY)
                {
                    if ((int)boardInfo.PlayerCardsSelected[index] == 0)
                    {
                        boardInfo.OpponentCardsSelected[index] += 1;
                    }
                }
                else if (cardType == SelectedCardType.OPPONENT_WANT)
                {
                    if ((int)boardInfo.PlayerCardsSelected[index] == 0)
                    {
                        if (boardInfo.OpponentCardsSelected[index] > 0)
                        {
                            boardInfo.OpponentCardsSelected[index] -= 1;
                        }
                    }
                }

                // Locks for both sides are recomputed before the redraw so that the board shows
                // them.
                UpdateBlockResources(boardInfo.PlayerCardsSelected, boardInfo.PlayerCardsLocked);
                UpdateBlockResources(boardInfo.OpponentCardsSelected, boardInfo.OpponentCardsLocked);

                TradeBoardController.Instance.Tradeboard.SetupTradeBoard(boardInfo, false);

                // The preferences are handed over on every tap; no OK press is needed.
                TradePreferencesController.Instance.SetTradePreferencesForLocalPlayer(boardInfo);
            }
        }

        /// <summary>
        /// Writes lock flags into blockVector for every ResourceIndex value. With any selection,
        /// unselected types get 1 and selected types get 0; for example, selections (0,2,0,…) give
        /// locks (1,0,1,…). With no selection every type has zero selected, so every lock is
        /// cleared.
        /// </summary>
        private void UpdateBlockResources(ResourceVector selectVector, ResourceVector blockVector)
        {
            if (selectVector.Sum > 0)
            {
                // At least 1 resource is selected, block other resources
                foreach (ResourceIndex index in (ResourceIndex[])Enum.GetValues(typeof(ResourceIndex)))
                {
                    if ((int)selectVector[index] == 0)
                    {
                        blockVector[index] = 1;
                    }
                    else
                    {
                        blockVector[index] = 0;
                    }
                }
            }
            else
            {
                // No resources selected, unblock blocked resources
                foreach (ResourceIndex index in (ResourceIndex[])Enum.GetValues(typeof(ResourceIndex)))
                {
                    if ((int)selectVector[index] == 0)
                    {
                        blockVector[index] = 0;
                    }
                }
            }
        }

        /// <summary>
        /// Only switching the toggle on changes state; switching it off is ignored.
        /// </summary>
        private void OnOpenPreferences(bool toggled)
        {
            if (toggled)
            {
                controller.SetState(BoardState);
            }
        }

        /// <summary>
        /// Switching the bank toggle on moves the controller to bank trade; switching it off is
        /// ignored.
        /// </summary>
        private void OnBankButtonClicked(bool toggled)
        {
            if (toggled)
            {
                controller.SetState(TradeboardStateEnum.BankTrade);
            }
        }
    }
}
