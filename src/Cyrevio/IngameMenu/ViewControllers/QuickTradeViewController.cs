using UnityEngine;
using UnityEngine.Events;

using Common.Net;
using Common.Unity.Utilities;
using Common.GameLogic.Model;
using Common.GameLogic.Unity;
using Common.GameLogic.Controllers;

using UnityGameBase;
using UnityGameBase.Core;
using UnityGameBase.Core.XUI;
using UnityGameBase.Core.Extensions;

using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Utilities;
using Cyrevio.GameLogic.Model.Advanced;
using Cyrevio.IngameMenu.Screens;
using Cyrevio.Unity.UI.Buttons;
using Cyrevio.Unity.UI.Hud;
using Cyrevio.Unity.UI.Trade;

namespace Cyrevio.IngameMenu.ViewControllers {
	public class QuickTradeViewController : MonoBehaviour {
		private CommonGameActionState offerAction;
		private TradeBoardInfo boardInfo;
		private QuickTradeScreen screen;
		private int tradeWithPlayerIdx;
		private ResourceVector localPlayerResources;
		
		private void Start() {
			if (GameRoot.IsDesktop()) {
				Destroy (this);
				return;
			}
			screen = ScreenManager.Instance.GetScreen<QuickTradeScreen>("QuickTrade");
			UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsCyrevioId(CyrevioGameActionId.Trade_HandleOffer), this, OnOfferAvailable);
			UnityPlayerController.Instance.WhenActionForLocalPlayerPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Trade_HandleOffer), this, OnHandleOffer);
			UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Trade_FinishTrade), this, CloseBoard);
			UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Trade_CancelTrade), this, CloseBoard);

			Cyrevio.Unity.UI.Trade.TradeBoardController.Instance.Tradeboard.OnVisible += OnTradeboardOpened;
		}

		private void OnDestroy() {
			if(offerAction != null) {
				CleanupAndHideScreen();
			}
		}

		private void OnTradeboardOpened(bool shown) {
			if(shown && offerAction != null) {
				CleanupAndHideScreen(); 
			}
		}

		private void OnOfferAvailable(CommonGameActionState state, DelayedControllerEvent delayedEvent) {
			if(CyrevioButtonBase<CyrevioBlockTradeButton>.Instance.ShowTradeoffers && !OfferBoardState.ShouldAutoAnswerOffer(state)) {
				CleanupAndHideScreen();
				offerAction = state;
				tradeWithPlayerIdx = delayedEvent.CyrevioGameState.Match.GetActivePlayerId(delayedEvent.CyrevioGameState);

				CreateBoardInfo();

				// Do not show offers where the player has to give or wants to take nothing.
				if(boardInfo.PlayerCardsSelected.Sum == 0 || boardInfo.OpponentCardsSelected.Sum == 0) {
					offerAction = null;
					CleanupAndHideScreen();
					return;
				}

				CloseTradeboardIfNeeded();

				localPlayerResources = GetPlayerResources(delayedEvent);
				bool shouldShowScreen = (boardInfo.PlayerCardsSelected.Sum > 0 && boardInfo.OpponentCardsSelected.Sum > 0);
				if(shouldShowScreen) {
					ShowScreen();
				}
				else {
					offerAction = null;
					boardInfo = null;
				}
			}
		}

		private void CloseTradeboardIfNeeded() {
			if(Cyrevio.Unity.UI.Trade.TradeBoardController.Instance.Tradeboard.IsBoardVisible) {
				Cyrevio.Unity.UI.Trade.TradeBoardController.Instance.Tradeboard.CloseBoard();
			}
		}

		private void CloseBoard(CommonGameActionState state, DelayedControllerEvent delayedEvent) {
			if(offerAction != null) {
				CleanupAndHideScreen(); 
			}
		}

		private void OnHandleOffer(CommonGameActionState state, DelayedControllerEvent delayedEvent) {
			if(state.CyrevioGameActionState.AsTradeOffer.AcceptedOffer) {
				CleanupAndHideScreen();
			}
		}

		private void CreateBoardInfo() {
			boardInfo = new TradeBoardInfo();
			boardInfo.PlayerCards = ResourceVector.Zero;
			boardInfo.PlayerCardsSelected = offerAction.CyrevioGameActionState.AsTradeOffer.Offer.Give.ToResourceVector();
			boardInfo.OpponentCards = ResourceVector.Zero;
			boardInfo.OpponentCardsSelected = offerAction.CyrevioGameActionState.AsTradeOffer.Offer.Want.ToResourceVector();
		}

		private void OnConfirm() {
			offerAction.CyrevioGameActionState.AsTradeOffer.Offer.Want = boardInfo.OpponentCardsSelected.ToBundle();
			offerAction.CyrevioGameActionState.AsTradeOffer.Offer.Give = boardInfo.PlayerCardsSelected.ToBundle();
			offerAction.CyrevioGameActionState.AsTradeOffer.AcceptedOffer = true;
			UnityPlayerController.Instance.PlayAction(offerAction);

			CleanupAndHideScreen();
		}

		private void OnCancel() {
			UnityPlayerController.Instance.PlayAction(offerAction);

			CleanupAndHideScreen();
		}

		private void OnGotoTradeboard() {
			CleanupAndHideScreen();
			Cyrevio.Unity.UI.Trade.TradeBoardController.Instance.SetState(TradeboardStateEnum.Offer, null);
		}

		private void ShowScreen() {
			screen.Show(null);

			screen.TradeboardButton.onClick.AddListener(OnGotoTradeboard);
			screen.CancelButton.onClick.AddListener(OnCancel);
			screen.ConfirmButton.onClick.AddListener(OnConfirm);

			PlayerDetails playerDetails = PlayerCollection.Instance.GetPlayerDetailsByIndex(tradeWithPlayerIdx);
			string tradingPartnerName = playerDetails.Name;
			Color tradingPartnerColor = ColorHelper.GetHudColorBySlotId(playerDetails.Index);

			bool localPlayerHasEnoughResources = localPlayerResources.Contains(boardInfo.PlayerCardsSelected);

			screen.SetupQuickTrade(boardInfo.PlayerCardsSelected, boardInfo.OpponentCardsSelected, tradingPartnerName, tradingPartnerColor, localPlayerHasEnoughResources);
		}

		private ResourceVector GetPlayerResources(DelayedControllerEvent delayedEvent) {
			int playerIndex = UnityPlayerController.Instance.PlayerController.PlayerState.SlotIdx;
			CardBundleModel resourceCards = delayedEvent.CyrevioGameState.Player[playerIndex].Inventory.Resources;
			return resourceCards.ToResourceVector();
		}

		private void CleanupAndHideScreen() {
			if(offerAction != null) {
				screen.Hide(null);

				screen.TradeboardButton.onClick.RemoveListener(OnGotoTradeboard);
				screen.CancelButton.onClick.RemoveListener(OnCancel);
				screen.ConfirmButton.onClick.RemoveListener(OnConfirm);
				boardInfo = null;
				offerAction = null;
			}
		}
	}
}
