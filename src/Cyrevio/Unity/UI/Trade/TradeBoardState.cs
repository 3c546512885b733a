/*
 * Base for each trade board mode. Setup adds the mode to the controller and subscribes it to game
 * events, and the controller calls Enter and Exit as it switches modes. Enter applies the shared
 * mobile layout from the subclass's Mobile flags; subclasses supply the title, the button refresh
 * and the exit logic. The shared card-tap handler edits the selected counts in the board info,
 * redraws the board and refreshes the buttons. Helpers manage toggles, colors, hint text and the
 * expansion detected at game start.
 */
using Cyrevio.GameLogic.Model.Advanced;
using Cyrevio.GameLogic.Utilities;
using Cyrevio.Unity.Components;
using Cyrevio.Unity.UI.Buttons;
using Cyrevio.Unity.UI.Hud;
using Common.GameLogic.Controllers;
using Common.GameLogic.Unity;
using Common.Net;
using Common.Unity.Utilities;
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityGameBase.Core.Globalization;
using UnityGameBase.Core.XUI;
using Cyrevio.GameLogic.Model;
using Common.IngameMenu.ViewControllers;

namespace Cyrevio.Unity.UI.Trade
{
    public abstract class TradeBoardState
    {
        /// <summary>
        /// Counts the board shows and edits. Subclasses create or replace it, and the card handlers
        /// change it in place.
        /// </summary>
        protected TradeBoardInfo boardInfo;
        protected TradeBoardController controller;

        /// <summary>
        /// Callback stored by UpdateFromTutorial for subclasses to invoke.
        /// </summary>
        protected System.Action onTutorialActionDone;

        public abstract TradeboardStateEnum BoardState { get; }

        public abstract string Title { get; }

        protected TradeBoardState(TradeBoardController c)
        {
            controller = c;
            // Stays at the base game until OnGameStarted reads the rule id.
            ActiveExpansionId = CyrevioGameUtils.ExpansionId.CyrevioBase;
        }

        protected CyrevioGameUtils.ExpansionId ActiveExpansionId { get; private set; }

        public virtual bool MobileShowTradeTypePanel { get { return true; } }
        public virtual bool MobileEnableTradeTypes { get { return true; } }
        public virtual bool MobileEnableBlockTrade { get  { return false; } }

        public void Setup()
        {
            controller.AddState(this);
            RegisterInGamelogic();
        }

        /// <summary>
        /// On mobile only, shows either the trade-type panel or the title container, never both. It
        /// colors the player side with the local player's slot color, clears the opponent color,
        /// and sets toggle and block-trade availability from the flags. The reset button is hidden
        /// on every platform.
        /// </summary>
        public virtual void Enter(TradeBoardInfo info)
        {
            if (GameRoot.IsMobile())
            {
                controller.UiReferences.TradeTypePanel.SetActive(MobileShowTradeTypePanel);
                controller.UiReferences.TitleContainer.SetActive(!MobileShowTradeTypePanel);

                int playerIndex = CommonNetworking.Instance.LocalPlayer.Details.Index;
                Color playerColor = ColorHelper.GetHudColorBySlotId(playerIndex);
                SetPlayerColor(playerColor);
                ResetOpponentColor();

                controller.UiReferences.BankToggle.interactable = MobileEnableTradeTypes;
                controller.UiReferences.PlayerToggle.interactable = MobileEnableTradeTypes;

                if (MobileEnableBlockTrade)
                {
                    CyrevioBlockTradeButton.Instance.ShowButton();
                }
                else
                {
                    CyrevioBlockTradeButton.Instance.HideButton();
                }
            }
            controller.UiReferences.SetResetButton(false);
        }

        /// <summary>
        /// With null, all three mode toggles are switched off. Otherwise the given toggle is
        /// switched on only if it is off. The two branches pass different second arguments.
        /// </summary>
        protected void CheckToggleEnabled(UnityGameBase.Core.XUI.Toggle toggle)
        {
            if (toggle == null)
            {
                controller.UiReferences.BankToggle.SetToggleIsOn(false, true);
                controller.UiReferences.PlayerToggle.SetToggleIsOn(false, true);
                controller.UiReferences.PreferencesToggle.SetToggleIsOn(false, true);
                return;
            }

            if (!toggle.isOn)
                toggle.SetToggleIsOn(true, false);
        }

        protected void ResetPlayerColor()
        {
            // Fully transparent black serves as no color.
            controller.UiReferences.SetPlayerColor(new Color(0, 0, 0, 0));
        }

        protected void SetPlayerColor(Color playerColor)
        {
            controller.UiReferences.SetPlayerColor(playerColor);
        }

        protected void ResetOpponentColor()
        {
            controller.UiReferences.SetOpponentColor(new Color(0, 0, 0, 0));
        }

        protected void SetOpponentColor(int idx)
        {
            Color playerColor = ColorHelper.GetHudColorBySlotId(idx);
            controller.UiReferences.SetOpponentColor(playerColor);
        }

        /// <summary>
        /// Stores the tutorial callback, then refreshes the buttons and shows the localized hint.
        /// </summary>
        public void UpdateFromTutorial(string hintKey, System.Action onDone)
        {
            onTutorialActionDone = onDone;
            UpdateTradeButtons();
            UpdateTradeHint(hintKey);
        }

        protected void UpdateTradeHint(string hintKey)
        {
            controller.UiReferences.SetDescriptionText((string)new LString(hintKey));
        }

        protected virtual void RegisterInGamelogic()
        {
            UnityPlayerController.Instance.WhenGameStarted(this, OnGameStarted);
        }

        protected virtual void OnGameStarted(DelayedControllerEvent delayedEvent)
        {
            SetupActiveExpansion(delayedEvent);
        }

        protected void SetupActiveExpansion(DelayedControllerEvent delayedEvent)
        {
            // Cak and Cak Sf rule ids select the Cak expansion; any other rule id falls back to
            // the base game.
            if (CyrevioGameUtils.IsCakOrCakSfExpansion(delayedEvent.CyrevioGameState.StaticState.RuleId)) {
                ActiveExpansionId = CyrevioGameUtils.ExpansionId.CyrevioCak;
            } else {
                ActiveExpansionId = CyrevioGameUtils.ExpansionId.CyrevioBase;
            }
        }

        public abstract void Exit(TradeBoardInfo info);

        protected abstract void UpdateTradeButtons();

        /// <summary>
        /// Player cards move one at a time between inventory and the give pile, so their total
        /// stays fixed, and only while no opponent card of that type is wanted. Opponent cards can
        /// be wanted without limit while the player gives none of that type, so a type is never on
        /// both sides. Example: with 2 in inventory and 0 given, two taps give 0 and 2, and a third
        /// tap does nothing.
        /// </summary>
        public virtual void TouchHandler_CardSelected(CyrevioGameCardComponent gameCard, SelectedCardType cardType)
        {
            if (!gameCard.Greyedout)
            {
                ResourceIndex index = TradeBoard.GetResourceIndex(gameCard);
                // While a tutorial runs, a tap it does not allow is dropped before any change or
                // redraw.
                if(IngameTutorialController.Instance.IsTutorialRunning && !IngameTutorialController.Instance.IsTradeboadCardSelectable(cardType, index))
                {
                    return;
                }

                if (cardType == SelectedCardType.PLAYER_INVENTORY)
                {
                    // Blocked while the same type is wanted from the opponent.
                    if ((int)boardInfo.OpponentCardsSelected[index] == 0)
                    {
                        if (boardInfo.PlayerCards[index] > 0)
                        {
                            boardInfo.PlayerCards[index] -= 1;
                            boardInfo.PlayerCardsSelected[index] += 1;
                        }
                    }
                }
                else if (cardType == SelectedCardType.PLAYER_GIVE)
                {
                    if ((int)boardInfo.OpponentCardsSelected[index] == 0)
                    {
                        if (boardInfo.PlayerCardsSelected[index] > 0)
                        {
                            boardInfo.PlayerCards[index] += 1;
                            boardInfo.PlayerCardsSelected[index] -= 1;
                        }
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
                // The redraw and button refresh run after every accepted tap, even one that
                // changed no count.
                TradeBoardController.Instance.Tradeboard.SetupTradeBoard(boardInfo, true);
                UpdateTradeButtons();
            }
        }
    }
}
