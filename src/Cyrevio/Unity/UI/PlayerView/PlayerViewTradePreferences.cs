/*
 * Shows one player's stored trade preferences on a button and opens the trade board from them when
 * trading is allowed. Start subscribes to preference updates and to the availability of two trade
 * actions, then paints the current preferences once; OnDestroy removes these subscriptions. Each
 * update fills a "give" slot from the player's selected cards and a "want" slot from the
 * opponent's, showing only the first resource with a positive count in each. The availability
 * callbacks keep isTradePossible and the button's interactable state in step, and a click opens
 * the board only when trade is possible and the preferences are not empty.
 */
using Cyrevio.GameLogic.Model;
using Cyrevio.Unity.Components;
using Cyrevio.Unity.UI.Trade;
using Cyrevio.GameLogic.Model.Advanced;
using UnityEngine;
using UnityEngine.UI;
using Cyrevio.GameLogic;
using Cyrevio.GameLogic.Utilities;
using Common.GameLogic.Controllers;
using Common.GameLogic.Model;
using Common.GameLogic.Unity;
using Common.Unity;
using Common.Unity.Utilities;

namespace Cyrevio.Unity.UI.PlayerView {
	public class PlayerViewTradePreferences : MonoBehaviour {
		[SerializeField] private Button tradePrefsButton;

		[SerializeField] private Text[] tradeResourceWantValues;

		[SerializeField] private Image[] tradeResourceWantIcons;
		[SerializeField] private Image[] tradeResourceWantArrows;

		[SerializeField] private Text[] tradeResourceGiveValues;

		[SerializeField] private Image[] tradeResourceGiveIcons;
		[SerializeField] private Image[] tradeResourceGiveArrows;

		[SerializeField] private GameObject[] emptyTradePanels;

		PlayerView playerView;
		bool isTradePossible = false;

		void Start () {
			playerView = GetComponent<PlayerView> ();
			TradePreferencesController.Instance.PreferencesUpdated += OnTradePreferencesUpdated;
			// The handler is called once here so the slots show the current preferences before any
			// update arrives. It reads playerView.PlayerIdx, so playerView must be assigned above
			// first.
			OnTradePreferencesUpdated ();
			tradePrefsButton.onClick.AddListener (OnButtonClicked);
			// Either trade action becoming available enables the button.
			UnityPlayerController.Instance.WhenActionIsAvailable (CommonActionId.AsCyrevioId (CyrevioGameActionId.Trade_Init), this, TradeActive);
			UnityPlayerController.Instance.WhenActionIsAvailable (CommonActionId.AsCyrevioId (CyrevioGameActionId.Cak_Trade_Init), this, TradeActive);
			UnityPlayerController.Instance.WhenActionIsNotAvailable (CommonActionId.AsCyrevioId (CyrevioGameActionId.Trade_Init), this, TradeNotActive);
			UnityPlayerController.Instance.WhenActionIsNotAvailable (CommonActionId.AsCyrevioId (CyrevioGameActionId.Cak_Trade_Init), this, TradeCakNotActive);
		}

		void TradeActive (CommonGameActionState action, DelayedControllerEvent delayedEvent) {
			SetTradeIsPossible (true);
		}

		/// <summary>
		/// In rule sets where IsCakOrCakSfExpansion is true, losing the plain trade action leaves
		/// the button unchanged, and only TradeCakNotActive disables it. In the other rule sets
		/// this handler disables it. For any one rule set, exactly one of the two handlers can turn
		/// trading off.
		/// </summary>
		void TradeNotActive (CommonGameActionState action, DelayedControllerEvent delayedEvent) {
			if (CyrevioGameUtils.IsCakOrCakSfExpansion (delayedEvent.CyrevioGameState.StaticState.RuleId)) {
				//will be disabled by cak-trade (see below)
			} else {
				SetTradeIsPossible (false);
			}
		}

		void TradeCakNotActive (CommonGameActionState action, DelayedControllerEvent delayedEvent) {

			if (CyrevioGameUtils.IsCakOrCakSfExpansion (delayedEvent.CyrevioGameState.StaticState.RuleId)) {
				//if we are playing with cak-expansion, there is an additional check for cak-trade possibility
				SetTradeIsPossible (false);
			}
		}

		/// <summary>
		/// The flag is kept next to the button state because OnButtonClicked checks it again before
		/// opening the board.
		/// </summary>
		void SetTradeIsPossible (bool isPossible) {
			isTradePossible = isPossible;
			tradePrefsButton.interactable = isPossible;
		}

		void OnDestroy () {
			tradePrefsButton.onClick.RemoveListener (OnButtonClicked);
			// The singletons are checked for null before unsubscribing, because this object can be
			// destroyed after they are.
			if (TradePreferencesController.Instance != null) {
				TradePreferencesController.Instance.PreferencesUpdated -= OnTradePreferencesUpdated;
			}
			if (UnityPlayerController.Instance != null) {
				UnityPlayerController.Instance.RemoveSubscriptions (this);
			}
		}

		void OnButtonClicked () {
			TradePreferences tradePreferences = TradePreferencesController.Instance.GetPreferencesForPlayerIndex (playerView.PlayerIdx);
			if (isTradePossible && !tradePreferences.IsEmpty ()) {
				TradeBoardInfo info = tradePreferences.GetTradeBoardInfo ();
				TradeBoardController.Instance.SetState (TradeboardStateEnum.Initial, info);
			}
		}

		void OnTradePreferencesUpdated () {
			TradePreferences tradePreferences = TradePreferencesController.Instance.GetPreferencesForPlayerIndex (playerView.PlayerIdx);
			SetTradePreferencesValues (tradePreferences.PlayerCardsSelected, tradeResourceGiveValues, tradeResourceGiveIcons, tradeResourceGiveArrows);
			SetTradePreferencesValues (tradePreferences.OpponentCardsSelected, tradeResourceWantValues, tradeResourceWantIcons, tradeResourceWantArrows);
			foreach (GameObject go in emptyTradePanels) {
				// Each empty panel is shown only when both selections sum to zero. For example,
				// giving 0 and wanting 2 hides them.
				go.SetActive (tradePreferences.PlayerCardsSelected.Sum == 0 && tradePreferences.OpponentCardsSelected.Sum == 0);
			}
		}

		/// <summary>
		/// The slot is cleared first. The cards are then scanned in the vector's enumeration order,
		/// and the first resource whose count, truncated to an int, is positive is shown. Its icon,
		/// the arrows and its count go on every element of the arrays, and the method returns
		/// there. For example, {A: 0, B: 2, C: 1} shows B and "2". If no count is positive, the
		/// slot stays blank.
		/// </summary>
		void SetTradePreferencesValues (ResourceVector cards, Text[] valueComp, Image[] resourceImage, Image[] arrow) {
			DisableValues (valueComp, resourceImage, arrow);
			foreach (var pair in cards) {
				int number = (int)pair.Value;
				ResourceIndex resourceIndex = pair.Key;
				if (number > 0) {
					foreach (Image img in resourceImage) {
						img.sprite = MonoBehaviourSingleton<ResourceToIconMapping>.Instance.GetIconForResourceIndex (resourceIndex);
						img.enabled = true;
					}
					foreach (Image img in arrow) {
						img.enabled = true;
					}
					foreach (Text txt in valueComp) {
						txt.text = number.ToString ();
					}
					return;
				}
			}
		}

		void DisableValues (Text[] valueComp, Image[] resourceImage, Image[] arrow) {
			foreach (Text txt in valueComp) {
				txt.text = string.Empty;
			}
			foreach (Image img in resourceImage) {
				img.enabled = false;
			}
			foreach (Image img in arrow) {
				img.enabled = false;
			}
		}
	}
}
