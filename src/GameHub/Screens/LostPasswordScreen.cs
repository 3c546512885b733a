/*
 * Runs the password-reset request form. LostPasswordReferences holds the scene controls. The
 * screen clears the email field on Show, keeps the send button enabled only while the field has
 * text, and raises SendResetCodeEvent with that text when send is pressed.
 */
using System;
using UnityEngine;

using UnityGameBase.Core.XUI;

namespace GameHub.Screens
{
	public class LostPasswordReferences : BaseMainMenuReferences
	{
		public InputField inputEmail;
		public Button sendButton;
		public LocalizedTextComponent hintText;
		public GameObject hintAlert;
	}

	public class LostPasswordScreen : BaseMainMenuScreen
	{
		public event Action<string> SendResetCodeEvent;
		
		private LostPasswordReferences refs;
		/// <summary>
		/// Captured in Show as the just-cleared empty text, so any non-empty field text counts as
		/// changed and resets the hints.
		/// </summary>
		private string currentInput;
		
		public override void Show( Action onDone = null )
		{
			base.Show( onDone );

			this.refs = this.screenInstance.GetComponentInChildren<LostPasswordReferences>();

			this.refs.inputEmail.text = string.Empty;
			this.refs.inputEmail.onValueChanged.AddListener( this.CheckInput );
			this.refs.inputEmail.keyboardType = TouchScreenKeyboardType.EmailAddress;
			this.currentInput = this.refs.inputEmail.text;

			// Runs once so the send button starts disabled for the empty field.
			this.CheckInput( null );
			this.refs.sendButton.onClick.AddListener( this.OnSendButtonClicked );

			this.ResetHints();
		}
		
		public override void Hide( Action onDone = null )
		{
			this.refs.sendButton.onClick.RemoveListener( this.OnSendButtonClicked );
			this.refs.inputEmail.onValueChanged.RemoveListener( this.CheckInput );

			base.Hide( onDone );
		}

		#region Buttons Callbacks

		private void CheckInput( string input )
		{
			this.refs.sendButton.interactable = !string.IsNullOrEmpty( this.refs.inputEmail.text );

			if ( this.currentInput != this.refs.inputEmail.text )
			{
				this.ResetHints();
			}
		}

		private void OnSendButtonClicked()
		{
			if ( this.SendResetCodeEvent != null )
			{
				string email = this.refs.inputEmail.text;
				this.SendResetCodeEvent( email );
			}
		}
		#endregion
		
		#region Public Methods
		public void EnableInput( bool enable )
		{
			this.refs.inputEmail.interactable = enable;
			// Even when enable is true, send stays disabled while the field is empty.
			this.refs.sendButton.interactable = enable && !string.IsNullOrEmpty( this.refs.inputEmail.text );
		}

		public void ShowEmailHint( string hint )
		{
			this.refs.hintText.text = hint;
			// The alert is shown only for a non-empty hint.
			this.refs.hintAlert.SetActive( !string.IsNullOrEmpty( hint ) );
		}

		public void ResetHints()
		{
			this.refs.hintText.text = string.Empty;
			this.refs.hintAlert.SetActive( false );
		}
		#endregion
	}
}
