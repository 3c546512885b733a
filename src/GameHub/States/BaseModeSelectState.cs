/*
 * Builds the mode-select menu shared by all expansions on the "CommonModeSelect" screen, with
 * subclasses supplying the expansion, game type and target states. Opening it cancels matchmaking
 * and hooks five button events. It then sets the screen's game type and header, computes button
 * availability and starts the tutorial stage for Rivals or standard multiplayer. Buttons are
 * recomputed whenever local player details or the connection change. The singleplayer, custom and
 * auto-match handlers require ownership of the expansion. Without it they show an
 * offline-promotion notice or a buy overlay, which adds a ticket option when tickets are held.
 * With it they switch to the subclass's state; the multiplayer ones switch only when connected.
 */
using System;
using Cyrevio.GameLogic.Utilities;
using Common;
using Common.GameLogic.Model;
using Common.Net;
using Common.Screens;
using Common.Screens.Overlay;
using Common.Shop;
using Common.Tutorials;
using Common.Unity.Utilities;
using GameHub.Controllers;
using GameHub.Screens;
using UnityEngine;
using UnityGameBase;
using UnityGameBase.Core.Globalization;

namespace GameHub.States
{
	public abstract class BaseModeSelectState : BaseGameHubState<CommonModeSelectScreen>
	{
		public abstract ExpansionsEnum Expansion { get; }
		protected abstract string FreeMatchScenarioName { get; }
		protected abstract GameHubMenuStates CustomMatchState { get; }
		protected abstract GameHubMenuStates AutoMatchState { get; }
		protected abstract GameHubMenuStates SingleplayerState { get; }
		protected abstract GameHubMenuStates TutorialState { get; }

		protected abstract string ScreenName { get; }
		protected abstract CyrevioGameUtils.ExpansionId SelectedGameType { get; }

		protected BaseModeSelectState(string name)
			: base(name, "CommonModeSelect")
		{
		}

		public string HEADER
		{
			get
			{
				// The enum name becomes the key suffix: ExpansionId.RivalsBase gives
				// "modeselect_header_RivalsBase".
				return "modeselect_header_" + this.SelectedGameType.ToString();
			}
		}

		protected override void OpenScreen(Action onDone = null)
		{
			WaitForMultiplayerGameController.Instance.CancelMatchmaking();
			this.screen.SingleplayerClickEvent += HandleSingleplayerClickEvent;
			this.screen.AutoMatchClickEvent += HandleAutoMatchClickEvent;
			this.screen.CustomMatchClickEvent += HandleCustomMatchClickEvent;
			this.screen.FreeMatchClickEvent += HandleFreeMatchClickEvent;
			this.screen.TutorialClickEvent += HandleTutorialClickEvent;

			// Set before Show and SetHeader, so the screen already knows its game type when it is
			// displayed.
			this.screen.SelectedGameType = this.SelectedGameType;
			this.screen.SetDefaultFreeMatchLocaKey();
			this.screen.Show(onDone);

			LString header = new LString(this.HEADER);
			screen.SetHeader(header);
			SetupButtons();

			if (this.SelectedGameType == CyrevioGameUtils.ExpansionId.RivalsBase)
			{
				StartTutorial(TriggeredTutorialStage.MultiplayerRivals);
			}
			else
			{
				StartTutorial(TriggeredTutorialStage.Multiplayer);
			}

			if (MainMenu.Instance != null)
			{
				MainMenu.Instance.Colors.SetColor(this.Expansion);
			}

			// Hooked after the first SetupButtons call and removed in CloseScreen. Each open must
			// be paired with a close, or SetupButtons runs more than once per change.
			CommonNetworking.Instance.LocalPlayer.DetailsChanged += SetupButtons;
		}

		protected override void CloseScreen(Action onDone = null)
		{
			this.screen.SingleplayerClickEvent -= HandleSingleplayerClickEvent;
			this.screen.AutoMatchClickEvent -= HandleAutoMatchClickEvent;
			this.screen.CustomMatchClickEvent -= HandleCustomMatchClickEvent;
			this.screen.FreeMatchClickEvent -= HandleFreeMatchClickEvent;
			this.screen.TutorialClickEvent -= HandleTutorialClickEvent;
			this.screen.Hide(onDone);
			CommonNetworking.Instance.LocalPlayer.DetailsChanged -= SetupButtons;
		}

		protected virtual void SetupButtons()
		{
			// Free match counts as allowed when the login is not credential-based, when the player
			// lacks the base game, or when the game options enable it.
			var allowFreematchOffline = CommonNetworking.Instance.Authentication.AuthType != AuthenticationType.Credentials || !CommonNetworking.Instance.LocalPlayer.Details.HasExpansion(ExpansionsEnum.CyrevioBaseGame) || (Game.Instance.gameOptions as CyrevioUniverseGameOptions).EnableFreematch;
			// Because && binds tighter than ||, the button is on for CyrevioBaseGame only when
			// allowed, always on for RivalsBaseGame, and off for any other expansion.
			var enableFreeMatchButton = this.Expansion == ExpansionsEnum.CyrevioBaseGame && allowFreematchOffline || this.Expansion == ExpansionsEnum.RivalsBaseGame;
			screen.EnableFreeMatchButton(enableFreeMatchButton);
			var enableSinglePlayerButton = true;
			var enableAutoMatchButton = true;

			// Only production and staging hide singleplayer and auto match for Rivals; in other
			// environments both stay enabled. Custom match is off for Rivals in every environment.
			if (CommandLineController.Instance.IsProductionEnvironment || CommandLineController.Instance.IsStagingEnvironment)
			{
				enableSinglePlayerButton = this.Expansion != ExpansionsEnum.RivalsBaseGame;
				enableAutoMatchButton = this.Expansion != ExpansionsEnum.RivalsBaseGame;
			}

			var enableCustomMatchButton = this.Expansion != ExpansionsEnum.RivalsBaseGame;
			screen.EnableSinglePlayerButton(enableSinglePlayerButton);
			screen.EnableCustomMatchButton(enableCustomMatchButton);
			screen.EnableAutoMatchButton(enableAutoMatchButton);
			screen.EnableTutorialButton(this.TutorialState != GameHubMenuStates.Invalid);
			// Anonymous players and players without Expansion get the lock, and the
			// expansion-required tooltip appears only on desktop.
			var lockButton = CommonNetworking.Instance.Authentication.AuthType == AuthenticationType.Anonymous || !CommonNetworking.Instance.LocalPlayer.Details.HasExpansion(this.Expansion);
			var tooltipText = lockButton && GameRoot.IsDesktop() ? "menu_expansion_required_to_proceed" : string.Empty;
			this.screen.LockSinglePlayerButton(lockButton, tooltipText);
			var screenLocked = !CommonNetworking.Instance.Connection.IsConnected;
			// Example: the player owns the expansion but is disconnected, so lockButton is false
			// and screenLocked is true. Auto and custom match are then locked with
			// "offline_not_available" and the third argument is true. Singleplayer ignores the
			// connection state.
			if (!lockButton && screenLocked)
			{
				tooltipText = "offline_not_available";
			}

			this.screen.LockAutoMatchButton(screenLocked || lockButton, tooltipText, !lockButton && screenLocked);
			this.screen.LockCustomMatchButton(screenLocked || lockButton, tooltipText, !lockButton && screenLocked);
		}

		protected override void OnConnectionChanged(bool connected)
		{
			base.OnConnectionChanged(connected);
			SetupButtons();
		}

		protected void DisplayBuyOrArrivalAtCyrevioOverlay()
		{
			DisplayBuyExpansionOverlay("meta_tutorial_expansion_or_ticket_to_proceed_text", "meta_tutorial_expansion_to_proceed_text");
		}

		protected void DisplayBuyExpansionOverlay()
		{
			DisplayBuyExpansionOverlay("shop_need_expansion_or_ticket_to_proceed_text", "shop_need_expansion_to_proceed_text");
		}

		/// <summary>
		/// With a positive ticket count, a three-button overlay offers a ticket unlock. A null or
		/// zero count falls back to confirm/cancel. In both cases the expansion's localized name
		/// fills the text parameter.
		/// </summary>
		protected void DisplayBuyExpansionOverlay(string withYeTicketsLocaKey, string withoutTicketsLocaKey)
		{
			LString header = new LString("shop_need_expansion_to_proceed_header");
			string expOrPackName = new LString(Expansions.GetLocaKeyForExpansionsEnum(this.Expansion));
			OverlaySetup setup;
			if (CommonNetworking.Instance.LocalPlayer.Details.TicketsAmount.HasValue && CommonNetworking.Instance.LocalPlayer.Details.TicketsAmount > 0)
			{
				string text = new LString(withYeTicketsLocaKey).Params(expOrPackName);
				setup = OverlaySetup.CreateSimpleWithConfirmCancelSpecial(OverlayType.MAINMENU, text, header, OnBuyExpansionOverlayClickConfirm, OnBuyExpansionOverlayClickCancel, OnBuyExpansionOverlayClickUseTickets);
				setup.ButtonNaming = ButtonNaming.SHOP_CANCEL_TICKET;
			}
			else
			{
				string text = new LString(withoutTicketsLocaKey).Params(expOrPackName);

				setup = OverlaySetup.CreateSimpleWithConfirmCancel(OverlayType.MAINMENU, text, header, OnBuyExpansionOverlayClickConfirm, OnBuyExpansionOverlayClickCancel);
				setup.ButtonNaming = ButtonNaming.OK_CANCEL;
			}
			// Enqueued with this state as owner, so the callbacks below can hide exactly this
			// state's window overlays.
			OverlayGenerator.Instance.EnqueueOverlay(OverlayLayer.WINDOW, this, setup);
		}

		protected void DisplayScrollsPurchaseNotAvailableOffline()
		{
			DisplayOkDialogue(new LString("purchase_but_offline"), new LString("connection_problems_headline"));
		}

		protected void DisplayPromotionOfflineNotAvailable()
		{
			DisplayOkDialogue(new LString("offline_not_available"), new LString("connection_problems_headline"));
		}

		protected void DisplayOkDialogue(string text, string header = null)
		{
			OverlaySetup setup = OverlaySetup.CreateSimple(OverlayType.MAINMENU, text, header);
			// OK hides the overlay on the next frame instead of inside the click itself.
			setup.ConfirmAction = () => { OverlayGenerator.Instance.HideCurrentOverlayNextFrame(OverlayLayer.WINDOW, this); };
			setup.ButtonNaming = ButtonNaming.OK_CANCEL;
			OverlayGenerator.Instance.EnqueueOverlay(OverlayLayer.WINDOW, this, setup);
		}

		protected void OnBuyExpansionOverlayClickConfirm()
		{
			OverlayGenerator.Instance.HideOverlays(OverlayLayer.WINDOW, this);
			ShopController.Instance.GotoExpansion(this.Expansion);
		}

		protected void OnBuyExpansionOverlayClickCancel()
		{
			OverlayGenerator.Instance.HideOverlays(OverlayLayer.WINDOW, this);
		}

		protected void OnBuyExpansionOverlayClickUseTickets()
		{
			OverlayGenerator.Instance.HideOverlays(OverlayLayer.WINDOW, this);
			// The overlay is hidden first, then an offline player gets a notice instead of the
			// ticket request. Only a successful unlock shows a ticker; a failure shows nothing.
			if (!CommonNetworking.Instance.IsConnected)
			{
				DisplayScrollsPurchaseNotAvailableOffline();
				return;
			}

			ShopContentController.Instance.UnlockByTicket(Expansion, success =>
			{
				if (success)
				{
					LString headline = new LString("ticket_used_to_unlock_expansion_header");
					string text = new LString("ticket_used_to_unlock_expansion_text").Params(this.Expansion);
					TickerOverlayGenerator.Instance.ShowOverlay(headline, text);
				}
			});
		}

		protected virtual void HandleSingleplayerClickEvent()
		{
			// A player who is offline and holds the expansion through a promotion gets the offline
			// notice; any other non-owner gets the buy overlay.
			if (!HasLocalPlayerExpansion())
			{
				if (!CommonNetworking.Instance.IsConnected && CommonNetworking.Instance.LocalPlayer.Details.HasExpansionViaPromotion(this.Expansion))
				{
					DisplayPromotionOfflineNotAvailable();
				}
				else
				{
					DisplayBuyExpansionOverlay();
				}

				return;
			}

			SetState(this.SingleplayerState);
		}

		protected virtual void HandleTutorialClickEvent()
		{
			SetState(this.TutorialState);
		}

		protected virtual void HandleCustomMatchClickEvent()
		{
			if (!HasLocalPlayerExpansion())
			{
				if (!CommonNetworking.Instance.IsConnected && CommonNetworking.Instance.LocalPlayer.Details.HasExpansionViaPromotion(this.Expansion))
				{
					DisplayPromotionOfflineNotAvailable();
				}
				else
				{
					DisplayBuyExpansionOverlay();
				}

				return;
			}

			// An owner who is offline stays on this screen; the click does nothing.
			if (CommonNetworking.Instance.Connection.IsConnected)
			{
				SetState(this.CustomMatchState);
			}
		}

		protected virtual void HandleAutoMatchClickEvent()
		{
			// Calls HasExpansion directly, so an override of HasLocalPlayerExpansion changes
			// singleplayer and custom match but not auto match.
			if (!HasExpansion(this.Expansion))
			{
				if (!CommonNetworking.Instance.IsConnected && CommonNetworking.Instance.LocalPlayer.Details.HasExpansionViaPromotion(this.Expansion))
				{
					DisplayPromotionOfflineNotAvailable();
				}
				else
				{
					DisplayBuyExpansionOverlay();
				}

				return;
			}

			if (CommonNetworking.Instance.Connection.IsConnected)
			{
				SetState(this.AutoMatchState);
			}
		}

		/// <summary>
		/// Free match has no ownership check. When connected it writes the free-match setup into
		/// the game info, starts matchmaking and returns to Main; when offline the click does
		/// nothing.
		/// </summary>
		private void HandleFreeMatchClickEvent()
		{
			if (CommonNetworking.Instance.Connection.IsConnected)
			{
				CommonNetworking.Instance.MatchConnecting.GameInfo.SetFreeMatch(this.Expansion, this.FreeMatchScenarioName);
				WaitForMultiplayerGameController.Instance.StartMatchmaking(true);
				SetState(GameHubMenuStates.Main);
			}
		}

		protected virtual bool HasLocalPlayerExpansion()
		{
			return CommonNetworking.Instance.LocalPlayer.Details.HasExpansion(this.Expansion);
		}

		protected bool HasExpansion(ExpansionsEnum exp)
		{
			return CommonNetworking.Instance.LocalPlayer.Details.HasExpansion(exp);
		}

		public override void Dispose()
		{
		}
	}
}
