/*
 * Shows one mail as a list row. UpdateEntry stores the Mail and fills the name, subject, date and
 * unread marker. User actions become events that carry either the Mail or a player id. Turning the
 * toggle on raises MailSelectedEvent. A right click, or the mobile context handler, opens a
 * context menu whose entries depend on mail direction, recipient count and friendship. Click
 * handlers are attached in Start and detached in OnDestroy, and DataObject must be set through
 * UpdateEntry before any interaction.
 */
using System;

using UnityEngine;

using Common.Unity.DistributeEntries;
using Common.Unity.UI;
using Common.Unity.UI.ToolTips;
using Common.Screens;
using Common.Net.MailSystem;
using Common.Net;

using UnityGameBase.Core.XUI;
using Common.Net.Friends;
using UnityGameBase.Core.Globalization;

using Common.Unity.Utilities;

namespace GameHub.Screens
{
	public class MailEntry : MonoBehaviour, IEntry<Mail>
	{
		public Mail DataObject { get; private set; }
		/// <summary>
		/// Reads DataObject, so it needs UpdateEntry first.
		/// </summary>
		public string EntryId { get { return this.DataObject.MessageId; } }
		public event Action<Mail> RemoveMailEvent;
		public event Action<Mail> ReplyMailEvent;
		public event Action<Mail> MailSelectedEvent;
		public event Action<string> ReportPlayerEvent;
		public event Action<string> BlockPlayerEvent;

		[SerializeField]
		private Toggle toggle = null;	
	
		[SerializeField]
		private ClickHandler rightClickHandler = null;
		[SerializeField]
		private ClickHandler mobileContextClickHandler = null;

		[SerializeField]
		private LocalizedTextComponent playerName = null;
		[SerializeField]
		private LocalizedTextComponent subject = null;
		[SerializeField]
		private LocalizedTextComponent date = null;

		[SerializeField]
		private GameObject unreadNotification = null;

		[SerializeField]
		private ToolTipComponentUI tooltipComponent = null;

		void Start()
		{
			this.toggle.onValueChanged.AddListener( this.OnMailSelected );
			if ( this.rightClickHandler != null )
			{
				this.rightClickHandler.OnRightButtonClick += this.OnRightClick;
			}
			if ( this.mobileContextClickHandler != null )
			{
				this.mobileContextClickHandler.OnLeftButtonEnd += this.OnRightClick;
			}
		}

		void OnDestroy()
		{
			if ( this.rightClickHandler != null )
			{
				this.rightClickHandler.OnRightButtonClick -= this.OnRightClick;
			}
			if ( this.mobileContextClickHandler != null )
			{
				this.mobileContextClickHandler.OnLeftButtonEnd -= this.OnRightClick;
			}
		}

		/// <summary>
		/// Incoming mail shows the sender's friend name, or the unknown label if the sender is not
		/// a friend. Outgoing mail shows the first recipient's name the same way. For example, with
		/// three recipients the row shows the first name followed by ", ..." and a tooltip listing
		/// all of them.
		/// </summary>
		public void UpdateEntry( Mail mail )
		{
			this.DataObject = mail;
			FriendsCollection friendCollection = CommonNetworking.Instance.LocalPlayer.Friends;
			PlayerDetails player = friendCollection.GetFriendWithId( mail.From );

			string unknownPlayerName = new LString( "mail_unknown" ).ToString();
			string playerNameString = unknownPlayerName;
			// Turned off first so that a refreshed row does not keep an earlier tooltip.
			this.tooltipComponent.enabled = false;

			if ( mail.Type == MailType.INCOMING )
			{
				playerNameString = player != null ? player.Name : unknownPlayerName;
			}
			else if ( mail.ToPlayers != null && mail.ToPlayers.Count > 0 )
			{
				PlayerDetails playerDetails = friendCollection.GetFriendWithId( mail.ToPlayers[0] );
				playerNameString = playerDetails != null ? playerDetails.Name : unknownPlayerName;
				if ( mail.ToPlayers.Count > 1 )
				{
					playerNameString += ", ...";
					this.tooltipComponent.Text = this.DataObject.GetToPlayerNames();
					this.tooltipComponent.enabled = true;
				}
			}

			this.playerName.text = playerNameString;
			// The unread marker shows only for mail not yet read.
			this.unreadNotification.SetActive( !mail.AlreadyRead );

			this.subject.text = mail.Subject;
			this.playerName.text = playerNameString;
			string dateText = mail.GetDateString();
			this.date.text = dateText;
		}

		/// <summary>
		/// Remove is always offered. Block and report are offered for incoming mail, or for mail
		/// with exactly one recipient, because &amp;&amp; binds tighter than ||. Reply is offered
		/// only for incoming mail from a friend.
		/// </summary>
		public void OnRightClick()
		{
			var options = new System.Collections.Generic.List<ContextMenuEntryVO>();
			options.Add( new ContextMenuEntryVO( "common_remove", this.OnRemoveClicked ) );

			if ( this.DataObject.Type == MailType.INCOMING || this.DataObject.ToPlayers != null && this.DataObject.ToPlayers.Count == 1  )
			{
				options.Add( new ContextMenuEntryVO( "contextmenu_block_player", this.OnBlockClicked ) );
				options.Add( new ContextMenuEntryVO( "contextmenu_report_player", this.OnReportClicked  ) );
			}


			if ( this.DataObject.Type == MailType.INCOMING && CommonNetworking.Instance.LocalPlayer.Friends.IsFriendId( this.DataObject.From ) )
			{
				options.Add( new ContextMenuEntryVO( "mainmenu_message_answer", this.OnReplyMail ) );
			}

			MonoBehaviourSingleton<ContextMenuController>.Instance.ShowMenu( options );
		}

		void OnBlockClicked()
		{
			this.TrySend( this.BlockPlayerEvent );
		}

		void OnReportClicked()
		{
			this.TrySend( this.ReportPlayerEvent );
		}

		void OnReplyMail()
		{
			this.TrySend( this.ReplyMailEvent );
		}
		
		private void OnMailSelected( bool toggled )
		{
			// Any toggle change hides the unread marker, but the selection event fires only when
			// the toggle turns on.
			unreadNotification.SetActive( false );
			if ( this.MailSelectedEvent != null && toggled )
			{
				this.MailSelectedEvent( this.DataObject );
			}
		}

		private void OnRemoveClicked()
		{
			TrySend( this.RemoveMailEvent );
		}

		public void DestroyEntry()
		{
			GameObject.Destroy( this.gameObject );
		}

		private void TrySend( Action< Mail > action )
		{
			if ( action != null )
			{
				action( this.DataObject );
			}
		}

		/// <summary>
		/// Incoming mail passes the sender id. Otherwise the first recipient is passed; the menu
		/// offers block and report for outgoing mail only when exactly one recipient exists.
		/// </summary>
		private void TrySend( Action< string > action )
		{
			if ( action != null )
			{
				if ( this.DataObject.Type == MailType.INCOMING )
				{
					action( this.DataObject.From );
				}
				else
				{
					action( this.DataObject.ToPlayers[ 0 ] );
				}
			}
		}

		/// <summary>
		/// While not connected, selection and the right-click handler are both off.
		/// </summary>
		public void SetInteractable( bool connected )
		{
			if ( this.toggle != null )
			{
				this.toggle.interactable = connected;
			}
			if ( this.rightClickHandler != null )
			{
				this.rightClickHandler.enabled = connected;
			}
		}

		/// <summary>
		/// Explicit interface implementation that exposes the component's own GameObject.
		/// </summary>
		GameObject IEntry<Mail>.gameObject
		{
			get { return this.gameObject; }
		}
	}
}
