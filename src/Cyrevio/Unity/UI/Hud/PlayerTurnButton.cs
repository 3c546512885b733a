/*
 * Drives the single turn button that rolls dice, ends the turn or reopens a pending trade board,
 * coloured by the active player. Setup must run after the player controller, the confirm and
 * cancel build buttons, the trade board controller and the overlay generator exist, or it throws.
 * It subscribes to action availability, played actions and UI events, then hides the object until
 * the game starts. Action callbacks funnel into SetButton, which records the acting player, mode
 * and playable action. UI events re-run UpdateButton, which picks the state the UI controller
 * shows.
 */
namespace Cyrevio.Unity.UI.Hud
{
	using System;
	using Cyrevio.GameLogic.Model;
	using Cyrevio.GameLogic.Utilities;
	using Cyrevio.Unity.UI.Buttons;
	using Cyrevio.Unity.UI.Trade;
	using Common;
	using Common.GameLogic.Controllers;
	using Common.GameLogic.Model;
	using Common.GameLogic.Unity;
	using Common.IngameMenu.ViewControllers;
	using Common.Net;
	using Common.Screens;
	using Common.Unity.UI;
	using Common.Unity.UI.ToolTips;
	using Common.Unity.Utilities;
	using UnityEngine;
	using UnityGameBase.Core;

    public class PlayerTurnButton : CyrevioButtonBase<PlayerTurnButton>
	{
		[SerializeField] 
		private PlayerTurnButtonUiController uiController;
		/// <summary>
		/// Mode of the button; TRADEBOARD_PENDING makes a press reopen the trade menu instead of
		/// playing an action.
		/// </summary>
		private TurnState currentState;
		/// <summary>
		/// Action that a press plays; cleared after it has been played.
		/// </summary>
		private CommonGameActionState buttonAction;
		/// <summary>
		/// Whether the acting player index matches the local player's index.
		/// </summary>
		private bool currentlyMyTurn;
		/// <summary>
		/// Index of the player whose turn it is, also used to pick the button colour.
		/// </summary>
		private int currentPlayerIdx;

		public void Setup()
		{
            if (UnityPlayerController.Instance == null)
            {
                // Each throw in Setup stops it at that point, and subscriptions made before it
                // stay in place.
                throw new UnityException("PlayerTurnButton: UnityPlayerController is not yet set up.");
            }

            UnityPlayerController.Instance.WhenGameStarted(this, OnGameStarted);

            // Both dice-roll action variants share the same handlers, so either one becoming
            // available switches the button to ROLL_DICE.
            UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsCyrevioId(CyrevioGameActionId.CaK_RollDice), gameObject, RollDiceAvailable);
            UnityPlayerController.Instance.WhenActionIsNotAvailable(CommonActionId.AsCyrevioId(CyrevioGameActionId.CaK_RollDice), gameObject, RollDiceNotAvailable);
            UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsCyrevioId(CyrevioGameActionId.Base_RollDice), gameObject, RollDiceAvailable);
            UnityPlayerController.Instance.WhenActionIsNotAvailable(CommonActionId.AsCyrevioId(CyrevioGameActionId.Base_RollDice), gameObject, RollDiceNotAvailable);
            // End turn must be playable as well as available to show, while losing availability
            // alone is enough to clear it.
            UnityPlayerController.Instance.WhenActionIsAvailableAndPlayable(CommonActionId.AsCyrevioId(CyrevioGameActionId.Base_EndTurn), gameObject, EndTurnAvailable);
            UnityPlayerController.Instance.WhenActionIsNotAvailable(CommonActionId.AsCyrevioId(CyrevioGameActionId.Base_EndTurn), gameObject, EndTurnNotAvailable);

            // Each of these start and next-player actions resets the button to NONE for the newly
            // active player.
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Base_StartGame), this, OnNextPlayer);
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_SetupGame), this, OnNextPlayer);
			UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Base_StartPhase_NextPlayer), this, OnNextPlayer);
			UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Base_NextPlayer), this, OnNextPlayer);

			UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Trade_FinishTrade), this, OnFinishTrade);
			UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Trade_CancelTrade), this, OnCancelTrade);

            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Base_WinGame), this, OnGameFinished);

            if (CyrevioButtonBase<CyrevioCancelBuildButton>.Instance == null)
            {
                throw new UnityException("PlayerTurnButton: CyrevioCancelBuildButton is not yet set up.");
            }

			// Showing or hiding a build button re-evaluates the button, because AnyOtherUiEnabled
			// masks its state while one is enabled.
			CyrevioButtonBase<CyrevioCancelBuildButton>.Instance.OnButtonSetActive += UpdateButton;
			CyrevioButtonBase<CyrevioCancelBuildButton>.Instance.OnButtonSetInactive += UpdateButton;

            if (CyrevioButtonBase<CyrevioConfirmBuildButton>.Instance == null)
            {
                throw new UnityException("PlayerTurnButton: CyrevioConfirmBuildButton is not yet set up.");
            }

			CyrevioButtonBase<CyrevioConfirmBuildButton>.Instance.OnButtonSetActive += UpdateButton;
			CyrevioButtonBase<CyrevioConfirmBuildButton>.Instance.OnButtonSetInactive += UpdateButton;

			if (MonoBehaviourSingleton<IngameTutorialController>.Instance != null)
			{
				MonoBehaviourSingleton<IngameTutorialController>.Instance.OnTutorialButtonStateChanged += UpdateButton;
			}

			if (TradeBoardController.Instance == null)
			{
                throw new UnityException("PlayerTurnButton: TradeBoardController is not yet set up.");
			}

			TradeBoardController.Instance.StateChange += OnTradeboardStateChanged;
            TradeBoardController.Instance.Tradeboard.OnVisible += OnTradeboardOpened;

            if (OverlayGenerator.Instance == null)
            {
                throw new UnityException("PlayerTurnButton: OverlayGenerator is not yet set up.");
            }

			OverlayGenerator.Instance.OverlayStartedEvent += UpdateButton;
			OverlayGenerator.Instance.OverlayFinishedEvent += UpdateButton;

			// Stays hidden until OnGameStarted activates it.
			gameObject.SetActive(false);
		}
		
		protected override void OnDestroy()
		{
			base.OnDestroy();

            // guard to prevent crashes in Rivals (Game gets destroyed before this button is destroyed, unsubscribing from UnityPlayerController will cause errors)
            if (UnityPlayerController.Instance != null)
            {
                UnityPlayerController.Instance.RemoveSubscriptions(gameObject);
            }

			// Handlers added in Setup are detached from the build buttons and the trade board only
			// when those still exist.
			if (CyrevioButtonBase<CyrevioCancelBuildButton>.Instance != null)
			{
				CyrevioButtonBase<CyrevioCancelBuildButton>.Instance.OnButtonSetActive -= UpdateButton;
				CyrevioButtonBase<CyrevioCancelBuildButton>.Instance.OnButtonSetInactive -= UpdateButton;
			}

			if (CyrevioButtonBase<CyrevioConfirmBuildButton>.Instance != null)
			{
				CyrevioButtonBase<CyrevioConfirmBuildButton>.Instance.OnButtonSetActive -= UpdateButton;
				CyrevioButtonBase<CyrevioConfirmBuildButton>.Instance.OnButtonSetInactive -= UpdateButton;
			}

			OverlayGenerator.Instance.OverlayStartedEvent -= UpdateButton;
			OverlayGenerator.Instance.OverlayFinishedEvent -= UpdateButton;

			if (TradeBoardController.Instance != null)
			{
				TradeBoardController.Instance.StateChange -= OnTradeboardStateChanged;
				TradeBoardController.Instance.Tradeboard.OnVisible -= OnTradeboardOpened;
			}
		}

		public override void ShowButton()
		{
		}

		public override void HideButton()
		{
		}

		private bool AnyOtherUiEnabled
		{
			get
			{
				// If any of these is gone, nothing is treated as blocking the button.
				if ((CyrevioButtonBase<CyrevioConfirmBuildButton>.Instance == null)
					|| (CyrevioButtonBase<CyrevioCancelBuildButton>.Instance == null)
					|| (OverlayGenerator.Instance == null))
				{
					return false;
				}

                // When this is true, UpdateButton shows NONE whatever the current mode.
                return CyrevioButtonBase<CyrevioConfirmBuildButton>.Instance.IsButtonEnabled 
					|| CyrevioButtonBase<CyrevioCancelBuildButton>.Instance.IsButtonEnabled
                    || (OverlayGenerator.Instance.IsShowingAnyOverlay() && ! OverlayGenerator.Instance.IsTickerActive); // ignore ticker popups, in particular the device which are stealing theft popup when clicking the end turn button
			}
		}

		public override void InvokeButtonAction()
		{
			if (IsButtonEnabled)
			{
				// A pending trade board takes priority over any stored action.
				if (currentState == TurnState.TRADEBOARD_PENDING)
				{
					TradeBoardController.Instance.SwitchTradeMenu();
				}
				else if (buttonAction != null)
				{
                    UnityPlayerController.Instance.PlayAction(buttonAction);
					// Cleared so a repeat press does nothing until a callback stores a new action.
					buttonAction = null;
				}
			}
		}

		private void OnGameStarted(DelayedControllerEvent delayedEvent)
		{
			gameObject.SetActive(true);
			// Treats game start like a player change, so colour and turn ownership come from the
			// first game state.
			OnNextPlayer(null, delayedEvent);
		}

		private void OnGameFinished(CommonGameActionState state, DelayedControllerEvent delayedEvent)
		{
			gameObject.SetActive(false);
		}

		private void SetButtonToTradeboardState(bool tradeboardEnabled)
		{
			// Leaving the trade board state drops to NONE rather than restoring an earlier roll or
			// end-turn mode.
			currentState = tradeboardEnabled ? TurnState.TRADEBOARD_PENDING : TurnState.NONE;
			UpdateButton();
		}

		private void SetButton(DelayedControllerEvent delayedEvent, CommonGameActionState state, TurnState turnState)
		{
			// Ownership is recomputed on every call; for example, active index 2 with local index
			// 2 gives currentlyMyTurn true, and local index 0 gives false.
			currentPlayerIdx = GetPlayerIndex(delayedEvent);
			currentState = turnState;
			buttonAction = state;
			int localPlayerIdx = CommonNetworking.Instance.LocalPlayer.Details.Index;
			currentlyMyTurn = (currentPlayerIdx == localPlayerIdx);
			UpdateButton();
		}

		private void UpdateButton()
		{
            Color playerColor = ColorHelper.GetPlayerButtonColorBySlotId(currentPlayerIdx);
			// Shows NONE when other UI blocks it, or when it is not the local player's turn,
			// unless the trade board is pending. Example: not my turn with ROLL_DICE gives NONE;
			// not my turn with TRADEBOARD_PENDING stays TRADEBOARD_PENDING unless a build button
			// or overlay is up.
			TurnState state = AnyOtherUiEnabled || (!currentlyMyTurn && (currentState != TurnState.TRADEBOARD_PENDING)) ? TurnState.NONE : currentState;
			uiController.SetButton(currentlyMyTurn, state, playerColor);
		}

		private bool IsLocalPlayer(DelayedControllerEvent delayedEvent)
		{
			int currentIdx = GetPlayerIndex(delayedEvent);
			int localPlayerIdx = CommonNetworking.Instance.LocalPlayer.Details.Index;
			return currentIdx == localPlayerIdx;
		}

		private void EndTurnAvailable(CommonGameActionState state, DelayedControllerEvent delayedEvent)
		{
			SetButton(delayedEvent, state, TurnState.END_TURN);
		}

		private void EndTurnNotAvailable(CommonGameActionState state, DelayedControllerEvent delayedEvent)
		{
			// Clears only while still in end-turn mode, so losing end turn does not wipe a
			// roll-dice or trade state.
			if (currentState == TurnState.END_TURN)
			{
				SetButton(delayedEvent, null, TurnState.NONE);
			}
		}

		private void RollDiceAvailable(CommonGameActionState state, DelayedControllerEvent delayedEvent)
		{
			SetButton(delayedEvent, state, TurnState.ROLL_DICE);
		}

		private void RollDiceNotAvailable(CommonGameActionState state, DelayedControllerEvent delayedEvent)
		{
			// Same guard for dice, so a roll becoming unavailable leaves end-turn or trade modes
			// untouched.
			if (currentState == TurnState.ROLL_DICE)
			{
				SetButton(delayedEvent, null, TurnState.NONE);
			}
		}

		private void OnNextPlayer(CommonGameActionState state, DelayedControllerEvent delayedEvent)
		{
			SetButton(delayedEvent, state, TurnState.NONE);
		}

		private void OnFinishTrade(CommonGameActionState state, DelayedControllerEvent delayedEvent)
		{
			SetButtonToTradeboardState(false);
		}

		private void OnCancelTrade(CommonGameActionState state, DelayedControllerEvent delayedEvent)
		{
			SetButtonToTradeboardState(false);
		}

		private void OnTradeboardOpened(bool obj)
		{
			OnTradeboardStateChanged();
		}

		private void OnTradeboardStateChanged()
		{
			// The board counts as shown only when it is open and a pending state exists that
			// differs from open and is not Undefined.
			bool tradeboardShown = (TradeBoardController.Instance.CurrentState == TradeboardStateEnum.OpenState) && (TradeBoardController.Instance.PendingTradeState != TradeBoardController.Instance.CurrentState) && (TradeBoardController.Instance.PendingTradeState != TradeboardStateEnum.Undefined);
			// When the board is not shown, the mode is changed only if it was TRADEBOARD_PENDING,
			// so other modes are left alone.
			if (tradeboardShown || currentState == TurnState.TRADEBOARD_PENDING)
			{
				SetButtonToTradeboardState(tradeboardShown);
			}
		}

		private int GetPlayerIndex(DelayedControllerEvent delayedEvent)
		{
			int playerIdx;
			// During the start phase the active player comes from the start-phase order, otherwise
			// from the normal turn order.
			if (delayedEvent.CyrevioGameState.Match.IsStartPhase(delayedEvent.CyrevioGameState))
			{
				playerIdx = delayedEvent.GameState.CyrevioGameState.Match.GetActiveStartPhasePlayerId(delayedEvent.GameState.CyrevioGameState);
			}
			else
			{
				playerIdx = delayedEvent.GameState.CyrevioGameState.Match.GetActivePlayerId(delayedEvent.GameState.CyrevioGameState);
			}

			return playerIdx;
		}
	}
}
