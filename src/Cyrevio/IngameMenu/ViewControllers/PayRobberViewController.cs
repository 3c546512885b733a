/*
 * Shows a card-selection screen when the local player must hand resources to the robber, give
 * cards through the Wedding or Saboteur progress cards, or pick a commodity at the commercial
 * harbor. Start registers one availability handler per action. Each handler stores a fill delegate
 * and text keys, then StartState opens the screen with the selectable cards and the required
 * count. On confirm, the selection is written into the pending action state through the fill
 * delegate and the action is played. A non-null fillAction marks the screen as open; the screen
 * closes when one of these actions is played for the local player, when the trade board's
 * OnVisible event fires, or when the component is destroyed.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

using Common.Net;
using Common.Unity.Utilities;
using Common.GameLogic.Model;
using Common.GameLogic.Unity;
using Common.GameLogic.Controllers;

using GameSparks.Api.Responses;
using GameSparks.Core;

using UnityGameBase;
using UnityGameBase.Core;
using UnityGameBase.Core.XUI;
using UnityGameBase.Core.Localization;
using UnityGameBase.Core.Extensions;

using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Queries;
using Cyrevio.GameLogic.Model.Advanced;
using Cyrevio.GameLogic.Utilities;
using Cyrevio.GameLogic.Controllers;
using Cyrevio.IngameMenu.Screens;

namespace Cyrevio.IngameMenu.ViewControllers {
	// Viewcontroller for progress cards "Wedding" and "Saboteur", and for resource handover to the robber after rolling a seven
	public class PayRobberViewController : MonoBehaviour {
		private PayRobberScreen screen;
		private string descriptionTextKey;
		private string headlineTextKey;
		/// <summary>
		/// Writes the confirmed bundle into the matching sub-state of chooseAction. Being non-null
		/// means the screen is open and OnConfirm is attached; only CleanupAndHideScreen clears it.
		/// </summary>
		private Action<CardBundleModel> fillAction;
		/// <summary>
		/// The action state passed to the availability handler; it is filled through fillAction and
		/// then played in OnConfirm.
		/// </summary>
		private CommonGameActionState chooseAction;
		/// <summary>
		/// Cards the player may pick from: the player's current hand, or a fixed vector for the
		/// commodity choice.
		/// </summary>
		private ResourceVector possibleSelectableResources;
		private ResourceVector playerCardsSelected;
		/// <summary>
		/// Number of cards the player must select, taken from the action state (or 1 for a
		/// commodity).
		/// </summary>
		private int resourceAmount;
				
		/// <summary>
		/// On desktop the component destroys itself before subscribing, so none of these handlers
		/// run there; OnDestroy then finds fillAction null and does nothing.
		/// </summary>
		private void Start() {
			if (GameRoot.IsDesktop()) {
				Destroy (this);
				return;
			}
			screen = ScreenManager.Instance.GetScreen<PayRobberScreen>("PayRobber");

			// Both robber handover ids share one handler, which writes through AsRobbedResources.
			UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsCyrevioId(CyrevioGameActionId.Base_Robber_HandOverResourcesToRobber), this, OnGiveResToRobber);
			UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_Robber_HandOverResourcesToRobber), this, OnGiveResToRobber);
			UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_PlayProgressCard_Wedding), this, OnGiveResToPlayer);
			UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_PlayProgressCard_Saboteur), this, OnSaboteur);
			UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_CommercialHarbor_PlayerChooseCommodity), this, OnChooseComodity);

			// Closes the screen once the action has been played for the local player; if OnConfirm
			// already closed it, cleanup does nothing.
			UnityPlayerController.Instance.WhenActionForLocalPlayerPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Base_Robber_HandOverResourcesToRobber), this, CloseBoard);
			UnityPlayerController.Instance.WhenActionForLocalPlayerPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_Robber_HandOverResourcesToRobber), this, CloseBoard);
			UnityPlayerController.Instance.WhenActionForLocalPlayerPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_PlayProgressCard_Wedding), this, CloseBoard);
			UnityPlayerController.Instance.WhenActionForLocalPlayerPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_PlayProgressCard_Saboteur), this, CloseBoard);
			UnityPlayerController.Instance.WhenActionForLocalPlayerPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_CommercialHarbor_PlayerChooseCommodity), this, CloseBoard);

			// Opening the trade board cancels an open selection without playing the action.
			Cyrevio.Unity.UI.Trade.TradeBoardController.Instance.Tradeboard.OnVisible += OnTradeboardOpened;
		}

		private void OnDestroy() {
			if(fillAction != null) {
				CleanupAndHideScreen();
			}
		}

		/// <summary>
		/// Callers must set fillAction before this, because CleanupAndHideScreen only hides and
		/// detaches when it is set. Each open adds one OnConfirm listener and each cleanup removes
		/// it, so the two must stay paired. The selection always restarts from zero.
		/// </summary>
		private void StartState(CommonGameActionState state, DelayedControllerEvent delayedEvent, int resourceCount, ResourceVector selectable, PayRobberCardEntry.ColorScheme scheme = PayRobberCardEntry.ColorScheme.DECREASE) {
			chooseAction = state;
			resourceAmount = resourceCount;
			possibleSelectableResources = selectable;
			playerCardsSelected = ResourceVector.Zero;
			screen.Show(null);
			screen.ConfirmButton.onClick.AddListener(OnConfirm);
			screen.Setup(delayedEvent);
			screen.SetupHandover(possibleSelectableResources, playerCardsSelected, resourceAmount, descriptionTextKey, headlineTextKey, scheme);
		}

		/// <summary>
		/// The guard makes hiding and listener removal happen once per open, whichever of confirm,
		/// action played, trade board or destroy comes first.
		/// </summary>
		private void CleanupAndHideScreen() {
			if(fillAction != null) {
				screen.Hide(null);

				screen.ConfirmButton.onClick.RemoveListener(OnConfirm);
				fillAction = null;
			}
		}

		private void CloseBoard(CommonGameActionState state, DelayedControllerEvent delayedEvent) {
			CleanupAndHideScreen();
		}

		/// <summary>
		/// Reads the selection from the screen, not from the field of the same name. The bundle
		/// must be written before PlayAction so the played action carries the chosen cards; cleanup
		/// comes last.
		/// </summary>
		private void OnConfirm() {
			ResourceVector playerCardsSelected = screen.PlayerCardsSelected;

			fillAction(playerCardsSelected.ToBundle());
			UnityPlayerController.Instance.PlayAction(chooseAction);

			CleanupAndHideScreen();
		}

		private void OnTradeboardOpened(bool shown) {
			if(fillAction != null) {
				CleanupAndHideScreen(); 
			}
		}

		/// <summary>
		/// Amount comes from AsRobbedResources.ResourcesToHandOver; the player may choose from
		/// their whole hand.
		/// </summary>
		private void OnGiveResToRobber(CommonGameActionState state, DelayedControllerEvent delayedEvent) {
			fillAction = OnFillRobber;
			descriptionTextKey = "tradeboard_robber";
			headlineTextKey = "ingame_trade_resources_headline";
			ResourceVector playerResources = GetPlayerResources(delayedEvent);
			StartState(state, delayedEvent, state.CyrevioGameActionState.AsRobbedResources.ResourcesToHandOver, playerResources);
		}

		private void OnGiveResToPlayer(CommonGameActionState state, DelayedControllerEvent delayedEvent) {
			fillAction = OnFillPlayer;
			descriptionTextKey = "tradeboard_robber";
			headlineTextKey = "ingame_trade_resources_headline";
			ResourceVector playerResources = GetPlayerResources(delayedEvent);
			StartState(state, delayedEvent, state.CyrevioGameActionState.AsWedding.ResourcesToHandOver, playerResources);
		}

		private void OnSaboteur(CommonGameActionState state, DelayedControllerEvent delayedEvent) {
			fillAction = OnSaboteurPlayer;
			descriptionTextKey = "tradeboard_robber";
			headlineTextKey = "ingame_trade_resources_headline";
			ResourceVector playerResources = GetPlayerResources(delayedEvent);
			StartState(state, delayedEvent, state.CyrevioGameActionState.AsSaboteur.ResourcesToHandOver, playerResources);
		}

		private void OnChooseComodity(CommonGameActionState state, DelayedControllerEvent delayedEvent) {
			fillAction = OnSelectComodity;
			descriptionTextKey = "tradeboard_choose_commodity";
			headlineTextKey = "ingame_trade_commodity_headline";
			ResourceVector playerResources = GetPlayerResources(delayedEvent);
			// The player picks one card from a fixed selectable vector rather than from their
			// hand, shown with the INCREASE scheme.
			StartState(state, delayedEvent, 1, new ResourceVector(1, 1, 1, 1, 1, 0, 0, 0, 1), PayRobberCardEntry.ColorScheme.INCREASE);
		}

		/// <summary>
		/// Reads the hand from the game state carried by the delayed event, indexed by the local
		/// player's slot.
		/// </summary>
		private ResourceVector GetPlayerResources(DelayedControllerEvent delayedEvent) {
			int playerIndex = UnityPlayerController.Instance.PlayerController.PlayerState.SlotIdx;
			CardBundleModel resourceCards = delayedEvent.CyrevioGameState.Player[playerIndex].Inventory.Resources;
			return resourceCards.ToResourceVector();
		}

		/// <summary>
		/// Each fill method writes into a different sub-state of the same chooseAction, matching
		/// the handler that set it.
		/// </summary>
		private void OnFillRobber(CardBundleModel bundle) {
			chooseAction.CyrevioGameActionState.AsRobbedResources.ChosenResources = bundle;
		}

		private void OnFillPlayer(CardBundleModel bundle) {
			chooseAction.CyrevioGameActionState.AsWedding.ChosenResources = bundle;
		}

		private void OnSaboteurPlayer(CardBundleModel bundle) {
			chooseAction.CyrevioGameActionState.AsSaboteur.ChosenResources = bundle;
		}

		private void OnSelectComodity(CardBundleModel bundle) {
			chooseAction.CyrevioGameActionState.AsCommercialHarbor.OponentResource = bundle;
		}
	}
}
