/*
 * Shows the player's inbox and outbox, but only to credential-authenticated players; anyone else
 * is redirected to WannaLogin. While open, it subscribes to the screen's mail actions and to the
 * collection's incoming-mail event, and redraws both boxes after changes. On close it unsubscribes
 * and saves the collection. isShown pairs each hide and unsubscription with an open that really
 * showed the screen.
 */
using System;
using System.Collections.Generic;
using Common.Net;
using Common.Net.Friends;
using Common.Net.MailSystem;
using Common.PlayerAccount.Blacklist;
using Common.Screens.Overlay;
using Common.Unity.Utilities;
using GameHub.Screens;
using GameSparks.RT;
using UnityGameBase.Core.XUI;

namespace GameHub.States
{
	public class MailState : BaseGameHubState<MailScreen>
	{
		/// <summary>
		/// Cached so Dispose can unsubscribe from the same instance the constructor subscribed to.
		/// </summary>
		private PlayerMainScreen playerMain;
		/// <summary>
		/// True only after the screen was really shown. The redirect path leaves it false, so
		/// CloseScreen then just calls onDone without hiding or unsubscribing.
		/// </summary>
		private bool isShown;

		public MailState(string name)
			: base(name, "Mail")
		{
			playerMain = ScreenManager.Instance.GetScreen<PlayerMainScreen>("PlayerMainScreen");
			playerMain.MailClickEvent += OnMailClickEvent;
		}

		protected override GameHubMenuStates LastMainState
		{
			get { return GameHubMenuStates.PlayerMain; }
		}

		protected override void OpenScreen(Action onDone = null)
		{
			if (CommonNetworking.Instance.Authentication.AuthType != AuthenticationType.Credentials)
			{
				// onDone is called before SetState, so the opening transition completes before the
				// redirect starts.
				if (onDone != null)
				{
					onDone();
				}
				SetState(GameHubMenuStates.WannaLogin);
				return;
			}

			MainMenuScreen mainMenu = ScreenManager.Instance.GetScreen<MainMenuScreen>("MainMenu");
			// Turns off the highlight on the main menu's mail button once the mailbox is opened.
			mainMenu.EnableFlashlightForButton(MainMenuScreen.ButtonType.MAIL, false);
			isShown = true;

			screen.Show(onDone);
			// Fills both boxes right after Show. The IncomingMailEvent subscription below keeps
			// them current afterwards.
			UpdateMailboxesUI();

			CommonNetworking.Instance.LocalPlayer.Mails.IncomingMailEvent += UpdateMailboxesUI;
			screen.MailReadEvent += OnMailRead;
			screen.SendMailClickEvent += OnSendMailClicked;
			screen.InboxButtonClickedEvent += OnInboxButtonClicked;
			screen.OutboxButtonClickedEvent += OnOutboxButtonClicked;
			screen.ToSendMailPanelButtonClickedEvent += OnToSendMailPanelClicked;
			screen.BlockButtonEvent += OnBlockPlayer;
			screen.ReportButtonEvent += OnReportPlayer;
			screen.RemoveMailEvent += OnRemoveMailClicked;
		}

		protected override void CloseScreen(Action onDone = null)
		{
			if (isShown)
			{
				isShown = false;
				screen.Hide(onDone);
				screen.MailReadEvent -= OnMailRead;
				screen.SendMailClickEvent -= OnSendMailClicked;
				screen.InboxButtonClickedEvent -= OnInboxButtonClicked;
				screen.OutboxButtonClickedEvent -= OnOutboxButtonClicked;
				screen.ToSendMailPanelButtonClickedEvent -= OnToSendMailPanelClicked;
				screen.BlockButtonEvent -= OnBlockPlayer;
				screen.ReportButtonEvent -= OnReportPlayer;
				screen.RemoveMailEvent -= OnRemoveMailClicked;

				var mailCollection = CommonNetworking.Instance.LocalPlayer.Mails;
				mailCollection.IncomingMailEvent -= UpdateMailboxesUI;
				// The collection is saved on every close that follows a real open, after all
				// handlers are removed.
				mailCollection.SaveUsersMailCollection();
			}
			else if (onDone != null)
			{
				onDone();
			}
		}

		public override void Update()
		{
		}

		public override void Dispose()
		{
			playerMain.MailClickEvent -= OnMailClickEvent;
			// Also removes the incoming-mail handler, covering disposal while the screen is still
			// open.
			CommonNetworking.Instance.LocalPlayer.Mails.IncomingMailEvent -= UpdateMailboxesUI;
		}

		private void UpdateMailboxesUI()
		{
			MailsCollectionComponent mailsData = CommonNetworking.Instance.LocalPlayer.Mails;
			List<Mail> inbox = mailsData.GetInbox();
			List<Mail> outbox = mailsData.GetOutbox();
			screen.UpdateMails(inbox, outbox);
		}

		protected override void OnConnectionChanged(bool connected)
		{
			base.OnConnectionChanged(connected);
			// The screen is made non-interactive while the connection is down.
			screen.SetInteractable(connected);
		}

		private void OnMailClickEvent()
		{
			// The main screen's mail button leads here only for credential logins; other players
			// go to WannaLogin.
			if (CommonNetworking.Instance.Authentication.AuthType == AuthenticationType.Credentials)
			{
				SetState(GameHubMenuStates.Mail);
			}
			else
			{
				SetState(GameHubMenuStates.WannaLogin);
			}
		}

		private void OnMailRead(Mail mail)
		{
			// Only the mail object is changed here; no request or redraw follows.
			mail.AlreadyRead = true;
		}

		private void OnPlayerNameClicked(String id)
		{
			// Only friends can be resolved; an unknown id does nothing.
			PlayerDetails player = CommonNetworking.Instance.LocalPlayer.Friends.GetFriendWithId(id);

			if (player != null)
			{
				PlayerStatisticsState.PlayerDetails = player;
				PlayerStatisticsState.LastState = GameHubMenuStates.Mail;
				SetState(GameHubMenuStates.PlayerStatistics);
			}
		}

		private void OnRemoveMailClicked(Mail mail)
		{
			CommonNetworking.Instance.LocalPlayer.Mails.RemoveMail(mail);
			UpdateMailboxesUI();
		}

		private void OnBlockPlayer(String playerId)
		{
			PlayerDetails playerInfo = CommonNetworking.Instance.LocalPlayer.Friends.GetFriendWithId(playerId);
			// Block and report look the id up among friends only. A sender who is not a friend
			// just produces a logged warning.
			if (playerInfo != null)
			{
				BlacklistCollection.BlockPlayerDialogue(this, playerInfo, OverlayType.MAINMENU, null, true);
			}
			else
			{
				UnityEngine.Debug.logger.LogWarning(typeof(MailState).Name, "No friend with id " + playerId + " found.");
			}
		}

		private void OnReportPlayer(String playerId)
		{
			PlayerDetails playerInfo = CommonNetworking.Instance.LocalPlayer.Friends.GetFriendWithId(playerId);
			if (playerInfo != null)
			{
				// Static fields are set before SetState so ReportPlayerState knows whom to report
				// and where to return.
				ReportPlayerState.LastState = GameHubMenuStates.Mail;
				ReportPlayerState.Player = playerInfo;
				SetState(GameHubMenuStates.ReportPlayer);
			}
			else
			{
				UnityEngine.Debug.logger.LogWarning(typeof(MailState).Name, "No friend with id " + playerId + " found.");
			}
		}

		private void OnInboxButtonClicked()
		{
			List<Mail> inbox = CommonNetworking.Instance.LocalPlayer.Mails.GetInbox();
			screen.ShowInbox(inbox);
		}

		private void OnOutboxButtonClicked()
		{
			List<Mail> outbox = CommonNetworking.Instance.LocalPlayer.Mails.GetOutbox();
			screen.ShowOutbox(outbox);
		}

		private void OnToSendMailPanelClicked()
		{
			// Only players whose friendship state is FRIENDS are offered as recipients.
			List<PlayerDetails> friends =
				CommonNetworking.Instance.LocalPlayer.Friends.GetFriendsWithState(FriendshipState.FRIENDS);
			screen.SwitchToSelectFriends(friends);
		}

		private void OnSendMailClicked(string subject, string message, List<PlayerDetails> to)
		{
			CommonNetworking.Instance.LocalPlayer.Mails.SendMail(subject, message, to);
			// After sending, a ticker confirms it and the boxes are redrawn from whatever the
			// collection now holds.
			MonoBehaviourSingleton<Common.Screens.TickerOverlayGenerator>.Instance.ShowOverlayWithLoca(
				"mainmenu_message_message", "mainmenu_message_sent", null, false, false);
			UpdateMailboxesUI();
		}
	}
}
