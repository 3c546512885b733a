/*
 * Shows one received or sent mail. Setup fills the name, date, subject and body and refreshes the
 * reply button. Show and Hide switch the desktop layout, attach and remove the reply listener, and
 * register and unregister OnCancelled with the back-button handler. The reply button is visible
 * only for incoming mail, and clickable only while connected and when the sender is a friend.
 */
using System;
using Common.Net;
using Common.Net.Friends;
using Common.Net.MailSystem;
using Common.Unity.Utilities;
using GameHub.Misc.ScreenAnimation;
using UnityEngine;

using UnityGameBase.Core.Globalization;
using UnityGameBase.Core.XUI;

using Common.Unity.UI.ToolTips;
using GameHub.Misc;

namespace GameHub.Screens
{
	public class MailReadPanel : BasePanel 
	{
		public Mail Mail { get; private set; }
		/// <summary>
		/// Set by SetInteractable and combined with the friend check in CheckReplyButton.
		/// </summary>
		private bool isInteractable = true;

		[SerializeField]
	    private LocalizedTextComponent playerName;

		[SerializeField]
	    private LocalizedTextComponent date;

		[SerializeField]
	    private LocalizedTextComponent subject;

		[SerializeField]
	    private LocalizedTextComponent text;

		[SerializeField]
	    private Button replyButton;

		[SerializeField]
		private ToolTipComponentUI tooltipComponent;

		public event Action<Mail> OnReplyClicked;

		public void Setup( Mail m )
		{
			this.Mail = m;

			FriendsCollection friendCollection = CommonNetworking.Instance.LocalPlayer.Friends;
			PlayerDetails player = friendCollection.GetFriendWithId( Mail.From );

			string unknownPlayerName = new LString( "mail_unknown" ).ToString();
			string playerNameString = unknownPlayerName;
			this.tooltipComponent.enabled = false;

			// Incoming mail names the sender. Outgoing mail names the first recipient, adding ",
			// ..." and a tooltip of all names when there are several.
			if ( Mail.Type == MailType.INCOMING )
			{
				playerNameString = player != null ? player.Name : unknownPlayerName;
			}
			else if ( Mail.ToPlayers != null && Mail.ToPlayers.Count > 0 )
			{
				PlayerDetails playerDetails = friendCollection.GetFriendWithId( Mail.ToPlayers[0] );
				playerNameString = playerDetails != null ? playerDetails.Name : unknownPlayerName;
				if ( Mail.ToPlayers.Count > 1 )
				{
					playerNameString += ", ...";
					this.tooltipComponent.Text = this.Mail.GetToPlayerNames();
					this.tooltipComponent.enabled = true;
				}
			}

			this.playerName.text = playerNameString;

	        // The date is stored as a DateTime binary value, and ToString uses the current
	        // culture's format.
	        var d = DateTime.FromBinary(Mail.Date);
			this.date.text = d.ToString();

	        subject.text = Mail.Subject;
	        text.text = Mail.Message;

	        this.CheckReplyButton();
		}

		private void CheckReplyButton()
		{
			FriendsCollection friendCollection = CommonNetworking.Instance.LocalPlayer.Friends;
			this.replyButton.gameObject.SetActive( Mail != null && Mail.Type == MailType.INCOMING );
			this.replyButton.interactable = isInteractable && ( Mail != null && Mail.Type == MailType.INCOMING && friendCollection.IsFriendId( Mail.From ) );
		}
		
		public override void Show( Action onDone = null )
		{
			GameHub.Misc.ScreenBackgroundPanel.ShowSmallCenteredPanelOnDesktop(true);
			GameHub.MainMenu.Instance.ShowGamesPanelOnDesktop(false);

			base.Show( onDone );

            // The lambda cannot be removed individually, so Hide clears all reply listeners.
            this.replyButton.onClick.AddListener(() =>
            {
                OnReplyClicked(this.Mail);
            });

			MonoBehaviourSingleton<BackButtonHandler>.Instance.AddListener( this.OnCancelled, true, this.GetComponent<RectTransform>() );
		}

		public override void Hide ( Action onDone = null, bool instantly = false )
		{
			this.replyButton.onClick.RemoveAllListeners();

			MonoBehaviourSingleton<BackButtonHandler>.Instance.RemoveListener( this.OnCancelled );

			base.Hide( onDone, instantly );
		}

		protected override void OnCancelled()
		{
			// Acts only while the back button is enabled, restoring the desktop layout before the
			// base cancel.
			if ( BackButtonHandler.IsBackButtonEnabled )
			{
				GameHub.Misc.ScreenBackgroundPanel.ShowSmallCenteredPanelOnDesktop(false);
				GameHub.MainMenu.Instance.ShowGamesPanelOnDesktop();
				base.OnCancelled();
			}
		}

		public void SetInteractable( bool connected )
		{
			this.isInteractable = connected;
			this.CheckReplyButton();
		}
	}
}
