/*
 * Drives the friends screen, switching between the friends list, the blocked-players list and a
 * mail composer that share one screen. Panel references come from a `FriendsReferences` component
 * found under the screen instance during `Show`, so every accessor depends on `Show` having run.
 * `Show` wires the mail and add-friends events and `Hide` unwires them. A sent mail is passed out
 * through `SendMailClickEvent`.
 */
using System;
using System.Collections.Generic;
using Common.Net;
using Common.Unity;
using Common.Unity.Utilities;
using GameHub.Misc;
using UnityEngine;
using UnityGameBase.Core.Globalization;
using XUI = UnityGameBase.Core.XUI;

namespace GameHub.Screens
{
	public class FriendsScreen : BaseMainMenuScreen
	{
		private FriendsReferences refs;

		public enum PanelState
		{
			FRIENDS,
			BLOCKED_PLAYERS,
			SEND_MAIL
		}

		/// <summary>
		/// Shows which of the three panels was last switched to; the `Switch...` methods set it.
		/// </summary>
		public PanelState State { get; private set; }

		public FriendsPanel FriendsPanel
		{
			get { return refs.friendsPanel; }
		}

		public AddFriendsPanel AddFriendsPanel
		{
			get { return refs.addFriendsPanel; }
		}

		public BlockedPlayersPanel BlockedPlayersPanel
		{
			get { return refs.blockedPlayersPanel; }
		}

		public MailPanel MailPanel
		{
			get { return refs.mailPanel; }
		}


		public XUI.Toggle BlockedToggle
		{
			get { return refs.blockedPlayersToggle; }
		}

		public XUI.Toggle FriendsToggle
		{
			get { return refs.friendsToggle; }
		}

		public XUI.Button AddFriendsButton
		{
			get { return refs.addFriendsButton; }
		}

		public override void Show(Action onDone = null)
		{
			base.Show(onDone);
			// The references are looked up on every show, after the base screen has created its
			// instance.
			refs = screenInstance.GetComponentInChildren<FriendsReferences>();
			MailPanel.SendMailEvent += OnSendMail;
			MailPanel.Hide(true);

			AddFriendsPanel.Hide(true);
			AddFriendsPanel.CloseEvent += OnAddFriendsClosed;
			// Called directly so the add-friends button is interactable again whenever the screen
			// opens.
			OnAddFriendsClosed();
			SwitchToFriendsPanel();
		}

		public override void Hide(Action onDone = null)
		{
			FriendsPanel.Hide(false);
			AddFriendsPanel.CloseEvent -= OnAddFriendsClosed;
			MailPanel.SendMailEvent -= OnSendMail;
		    
            // Before the screen closes, the tile animation for the last expansion is played again
            // on the main menu.
            MainMenu.Instance.Animations.ShowTileAnimation(MainMenu.Instance.Animations.LastExpansion);
			base.Hide(onDone);
		}

		private void OnAddFriendsClosed()
		{
			AddFriendsButton.interactable = true;
		}

		public void SwitchToFriendsPanel()
		{
			State = PanelState.FRIENDS;
			BlockedPlayersPanel.Hide(false);
			FriendsPanel.Show();
		}

		public void SwitchToBlockedPlayersPanel()
		{
			State = PanelState.BLOCKED_PLAYERS;
			FriendsPanel.Hide(false);
			BlockedPlayersPanel.Show();
		}

		/// <summary>
		/// The mail panel receives a one-item list, because sending works with a list of
		/// recipients.
		/// </summary>
		public void SwitchToMailPanel(PlayerDetails playerDetails)
		{
			State = PanelState.SEND_MAIL;
			ScreenBackgroundPanel.ShowSmallCenteredPanelOnDesktop(true);
			MainMenu.Instance.ShowGamesPanelOnDesktop(false);
			MailPanel.Show(new List<PlayerDetails> {playerDetails});
		}

		/// <summary>
		/// Public delegate field rather than an event, so outside code can also assign it or invoke
		/// it.
		/// </summary>
		public System.Action<string, string, List<PlayerDetails>> SendMailClickEvent;

		private void OnSendMail(string subject, string message, List<PlayerDetails> details)
		{
			// The composer closes first, then subject, message and recipients are passed on.
			refs.mailPanel.Hide(false);
			if (SendMailClickEvent != null)
			{
				SendMailClickEvent(subject, message, details);
			}
		}
	}
}
