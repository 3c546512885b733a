/*
 * Runs the compose form for mail to one or more players. Show stores the recipients, shows their
 * names, clears both fields and attaches the listeners, and Hide removes them again. IsShowing
 * makes a repeated Show a no-op. The send button is enabled only when both subject and message
 * have text. It is rechecked on each keystroke on desktop and at end of edit on mobile. Send
 * raises SendMailEvent with both texts and the stored recipients, and cancel hides the panel and
 * raises CancelMailClickEvent.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using Common.Unity.Utilities;

using Common.Net;
using GameHub.Misc.ScreenAnimation;
using GameHub.Misc;

using UnityGameBase.Core.XUI;
using UnityGameBase.Core.Globalization;

namespace GameHub.Screens
{
	public class MailPanel : MonoBehaviour
	{
		public bool IsShowing { get; private set; }

		[SerializeField]
		private InputField inputSubject;

		[SerializeField]
		private InputField inputMail;

		[SerializeField]
		private Button sendButton;

		[SerializeField]
		private Button[] cancelButtons;

		/// <summary>
		/// These are public delegate fields, so assigning to them replaces earlier handlers rather
		/// than adding to them.
		/// </summary>
		public Action< string, string, List<PlayerDetails> > SendMailEvent;
		public Action CancelMailClickEvent;

		[SerializeField]
		private LocalizedTextComponent nameText;

		[SerializeField]
		private ScreenElementsAnimationController elementsAnimationController;

		/// <summary>
		/// Set only while ClearMailPanel empties the fields, so the edit callbacks skip their
		/// updates.
		/// </summary>
		private bool disableEvents = false;

		protected List< PlayerDetails > playerDetails = new List<PlayerDetails>();

		public void Show( List<PlayerDetails> details )
		{
			if ( this.IsShowing )
			{
				return;
			}

			this.IsShowing = true;
			this.gameObject.SetActive( true );
			this.playerDetails = details;

			// A null or empty list shows the unknown label. More than one recipient shows the
			// first name followed by ", ...".
			if ( details != null && details.Count > 0 )
			{
				this.nameText.text = details[ 0 ].Name;
				if ( details.Count > 1 )
				{
					this.nameText.text += ", ...";
				}
			}
			else
			{
				this.nameText.text = new LString( "mail_unknown" ).ToString();
			}
			this.inputSubject.text = string.Empty;
			this.inputMail.text = string.Empty;
			this.sendButton.onClick.AddListener( this.OnSendMailButtonClicked );
			foreach ( UnityGameBase.Core.XUI.Button btn in this.cancelButtons )
			{
				btn.onClick.AddListener( this.OnCancelMailButtonClicked );
			}

			if ( !GameRoot.UsesMobileInput() )
			{
				this.inputSubject.onValueChanged.AddListener( this.OnSubjectEdited );
				this.inputMail.onValueChanged.AddListener( this.OnMessageEdited );
			}
			else
			{
				this.inputSubject.onEndEdit.AddListener( this.OnSubjectEdited );
				this.inputMail.onEndEdit.AddListener( this.OnMessageEdited );
			}

			this.UpdateSendButton();
			this.elementsAnimationController.Show();
		}

		public void Hide( bool instantly = false )
		{
			// When shown and not instant, the object is deactivated in the animation controller's
			// completion callback. Otherwise it is deactivated at once.
			if ( this.IsShowing && !instantly )
			{
				this.elementsAnimationController.Show( () =>
					{
						this.gameObject.SetActive( false );
					} );
			}
			else
			{
				this.gameObject.SetActive( false );
			}
			this.IsShowing = false;

			this.sendButton.onClick.RemoveListener( this.OnSendMailButtonClicked );
			foreach ( UnityGameBase.Core.XUI.Button btn in this.cancelButtons )
			{
				btn.onClick.RemoveListener( this.OnCancelMailButtonClicked );
			}

			// Both listener sets are removed without a platform check; removing a listener that
			// was never added to a UnityEvent does nothing.
			this.inputSubject.onValueChanged.RemoveListener( this.OnSubjectEdited );
			this.inputMail.onValueChanged.RemoveListener( this.OnMessageEdited );

			this.inputSubject.onEndEdit.RemoveListener( this.OnSubjectEdited );
			this.inputMail.onEndEdit.RemoveListener( this.OnMessageEdited );
		}

		public void SetInteractable( bool connected )
		{
			this.inputMail.interactable = connected;
			this.inputSubject.interactable = connected;
			// The send button is recomputed from the field contents.
			this.UpdateSendButton();
		}

		protected void UpdateSendButton()
		{
			string subject = this.inputSubject.text;
			string message = this.inputMail.text;
			// For example, subject "Hi" with an empty message leaves send disabled.
			bool canSend = !string.IsNullOrEmpty( subject ) && !string.IsNullOrEmpty( message );
			this.sendButton.interactable = canSend;
		}

		#region Buttons Callbacks
		protected virtual void OnCancelMailButtonClicked()
		{
			// Restores the desktop layout before hiding the panel.
			ScreenBackgroundPanel.ShowSmallCenteredPanelOnDesktop( false );
			MonoBehaviourSingleton<MainMenu>.Instance.ShowGamesPanelOnDesktop();
			this.Hide();
			if ( this.CancelMailClickEvent != null )
			{
				this.CancelMailClickEvent();
			}
		}

		protected virtual void OnSendMailButtonClicked()
		{
			ScreenBackgroundPanel.ShowSmallCenteredPanelOnDesktop( false );
			MonoBehaviourSingleton<MainMenu>.Instance.ShowGamesPanelOnDesktop();

			if ( this.SendMailEvent != null )
			{
				string subject =  this.inputSubject.text;
				string message = this.inputMail.text;
				this.SendMailEvent( subject, message, this.playerDetails );
			}
		}
		#endregion

		public void ClearMailPanel()
		{
			// Clears the recipients and, with events suppressed, the fields, leaving the send
			// button state unchanged.
			this.playerDetails = null;
			this.disableEvents = true;
			this.inputSubject.text = string.Empty;
			this.inputMail.text = string.Empty;
			this.disableEvents = false;
		}

		public void GotoSubjectField()
		{
			// Skipped on mobile platforms.
			if ( !Application.isMobilePlatform )
			{
				this.inputSubject.ActivateInputField();
			}
		}

		public void GotoMessageField()
		{
			if ( !Application.isMobilePlatform )
			{
				this.inputMail.ActivateInputField();
			}
		}

		#region Input Callbacks
		private void OnMessageEdited( string arg0 )
		{
			if ( !this.disableEvents )
			{
				this.UpdateSendButton();
			}
		}

		private void OnSubjectEdited( string arg0 )
		{
			if ( !this.disableEvents )
			{
				this.UpdateSendButton();
			}
		}
		#endregion Input Callbacks
	}
}
