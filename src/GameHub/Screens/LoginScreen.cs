/*
 * Runs the login form. Show finds the LoginReferences under the screen instance and attaches
 * button, input and terms-panel handlers, and Hide detaches the same set. Show must therefore run
 * before any member that uses refs, except SetLoginEmail. Each button click raises one of the
 * public events, with login carrying the current email and password text, and then clears the
 * hints. Completing the email field moves focus to the password field, and completing the password
 * submits the login. This happens from the touch keyboard on mobile and from the Submit button on
 * desktop.
 */
using Common.Net;
using GameHub.Screens;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace GameHub.Screens
{
	public class LoginScreen : BaseMainMenuScreen
	{
		public event Action OnDeviceLoginClickEvent; 

		public event Action<string, string> OnLoginClickEvent;

		public event Action OnRegisterClickEvent;

		public event Action OnLostPasswordClickEvent;

		public event Action OnTosCancelledEvent;

		/// <summary>
		/// True from Show until Hide.
		/// </summary>
		public bool isShowing = false;

		/// <summary>
		/// Assigned in Show; most members dereference it without a null check.
		/// </summary>
		private LoginReferences refs;

		public override void Show( Action onDone = null )
		{
			base.Show( onDone );

			isShowing = true;

			this.refs = this.screenInstance.GetComponentInChildren<LoginReferences>();
			this.refs.loginButton.onClick.AddListener( this.OnLoginButtonClicked );
			this.refs.registerButton.onClick.AddListener( this.OnRegisterButtonClicked );
			this.refs.deviceLoginButton.onClick.AddListener( this.OnDeviceLoginClicked );
			this.refs.lostPasswordButton.onClick.AddListener( this.OnPasswordLostClicked );
			// Typing in either field turns both highlights off, and CheckDisableHint then also
			// clears the hint text.
			this.refs.emailInput.onValueChanged.AddListener( this.DeactivateHighlights );
			this.refs.passwordInput.onValueChanged.AddListener( this.DeactivateHighlights );

			// Check whether game is running on mobile device
			if ( GameRoot.UsesMobileInput() )
			{
				this.refs.emailInput.keyboardType = TouchScreenKeyboardType.EmailAddress;
				this.refs.passwordInput.keyboardType = TouchScreenKeyboardType.Default;
				// Removing before adding keeps a single subscription if Show runs twice without
				// Hide, because removing an absent handler from a C# event does nothing.
				this.refs.emailInput.TouchKeyboardInputFinishedEvent -= this.OnTouchKeyboardInputFinished_Email;
				this.refs.emailInput.TouchKeyboardInputFinishedEvent += this.OnTouchKeyboardInputFinished_Email;
				this.refs.passwordInput.TouchKeyboardInputFinishedEvent -= this.OnTouchKeyboardInputFinished_Password;
				this.refs.passwordInput.TouchKeyboardInputFinishedEvent += this.OnTouchKeyboardInputFinished_Password;
			}
			else
			{
				// onEndEdit also fires when focus simply leaves the field, so these handlers act
				// only when the Submit button was pressed.
				this.refs.emailInput.onEndEdit.AddListener( this.CheckPressEnterEmailInputForDesktop );
				this.refs.passwordInput.onEndEdit.AddListener( this.CheckPressEnterPasswordInputForDesktop );

				this.refs.emailInput.ActivateInputField();
			}

			// The terms panel starts hidden, and its cancel is forwarded through
			// OnTosCancelledEvent.
			this.refs.tosPanel.Hide();
			this.refs.tosPanel.OnCancelledEvent += this.OnTosCancelled;

			this.ResetHints();
		}

		public override void Hide( Action onDone = null )
		{
			// Mirrors Show; the mobile check is repeated so that the same branch's listeners are
			// removed.
			this.refs.loginButton.onClick.RemoveListener( this.OnLoginButtonClicked );
			this.refs.registerButton.onClick.RemoveListener( this.OnRegisterButtonClicked );
			this.refs.deviceLoginButton.onClick.RemoveListener( this.OnDeviceLoginClicked );
			this.refs.lostPasswordButton.onClick.RemoveListener( this.OnPasswordLostClicked );

			// Check whether game is running on mobile device
			if ( GameRoot.UsesMobileInput() )
			{
				this.refs.emailInput.TouchKeyboardInputFinishedEvent -= this.OnTouchKeyboardInputFinished_Email;
				this.refs.passwordInput.TouchKeyboardInputFinishedEvent -= this.OnTouchKeyboardInputFinished_Password;
			}
			else
			{
				this.refs.emailInput.onEndEdit.RemoveListener( this.CheckPressEnterEmailInputForDesktop );
				this.refs.passwordInput.onEndEdit.RemoveListener( this.CheckPressEnterPasswordInputForDesktop );
			}

			this.refs.emailInput.onValueChanged.RemoveListener( this.DeactivateHighlights );
			this.refs.passwordInput.onValueChanged.RemoveListener( this.DeactivateHighlights );
			this.refs.tosPanel.OnCancelledEvent -= this.OnTosCancelled;
			this.isShowing = false;

			base.Hide( onDone );
		}

		public void EnableLoaderAnimation( bool enableLoader )
		{
			this.refs.loaderAnimation.SetActive( enableLoader );
		}

		/// <summary>
		/// The null guard lets this run before Show, but in that case the email is dropped.
		/// </summary>
		public void SetLoginEmail( string email )
		{
			if ( this.refs != null )
			{
				this.refs.emailInput.text = email;
			}
		}

		private void DeactivateHighlights( string arg0 )
		{
			this.refs.hintEmailHighlight.SetActive( false );
			this.refs.hintPasswordHighlight.SetActive( false );

			this.CheckDisableHint();
		}

		/// <summary>
		/// Called from DeactivateHighlights, both highlights are already off, so the check passes
		/// and the hint text is cleared as well.
		/// </summary>
		private void CheckDisableHint()
		{
			if ( !this.refs.hintEmailHighlight.activeSelf && !this.refs.hintPasswordHighlight.activeSelf )
			{
				this.ResetHints();
			}
		}

		private void OnTosCancelled()
		{
			if ( this.OnTosCancelledEvent != null )
			{
				this.OnTosCancelledEvent();
			}
		}

		private void OnLoginButtonClicked()
		{
			// The field text is read only if someone listens, but the hints are reset in every
			// case.
			if ( this.OnLoginClickEvent != null )
			{
				string email = this.refs.emailInput.text;
				string password = this.refs.passwordInput.text;
				this.OnLoginClickEvent( email, password );
			}

			this.ResetHints();
		}

		private void OnDeviceLoginClicked()
		{
			if ( this.OnDeviceLoginClickEvent != null )
			{
				this.OnDeviceLoginClickEvent();
			}

			this.ResetHints();
		}

		private void OnPasswordLostClicked()
		{
			if ( this.OnLostPasswordClickEvent != null )
			{
				this.OnLostPasswordClickEvent();
			}

			this.ResetHints();
		}

		private void OnRegisterButtonClicked()
		{
			if ( this.OnRegisterClickEvent != null )
			{
				this.OnRegisterClickEvent();
			}

			this.ResetHints();
		}

		public void ShowHint( Common.Net.Error error )
		{
			// AccountDoesntExistOrWrongPassword lights both the email and password highlights.
			// AccountNameIsNotAnEmail lights only the email one. Any other code lights neither,
			// but its description still shows.
			bool showEmailHint = error.Code == Common.Net.ErrorCode.AccountNameIsNotAnEmail || error.Code == Common.Net.ErrorCode.AccountDoesntExistOrWrongPassword 
				|| error.Code == Common.Net.ErrorCode.AccountNameIsNotAnEmail;
			this.refs.hintEmailHighlight.SetActive( showEmailHint );
			this.refs.hintPasswordHighlight.SetActive( error.Code == Common.Net.ErrorCode.AccountDoesntExistOrWrongPassword );
			this.refs.hintText.text = error.Description;

			// On desktop, focus returns to the email field so the user can correct it.
			if ( !GameRoot.UsesMobileInput() )
			{
				this.refs.emailInput.Select();
			}
		}

		public void ResetHints()
		{
			this.refs.hintText.text = string.Empty;
			this.refs.hintEmailHighlight.SetActive( false );
			this.refs.hintPasswordHighlight.SetActive( false );
		}

		/// <summary>
		/// Locks the form, hides the games panel, locks player and shop, and shows the small
		/// centered background. The callback given to the terms panel undoes each step and then
		/// calls onDone, which has no null check, so callers must pass one.
		/// </summary>
		public void ShowTos( string header, string content, Action onDone )
		{
			this.ActivateMainPanel( false );
			GameHub.MainMenu.Instance.ShowGamesPanelOnDesktop( false );
			GameHub.MainMenu.Instance.SetPlayerAndShopInteractable( false );
			GameHub.Misc.ScreenBackgroundPanel.ShowSmallCenteredPanelOnDesktop( true );
			this.refs.tosPanel.Show();
			this.refs.tosPanel.Setup( header, content, () =>
			{
				this.refs.tosPanel.Hide();
				GameHub.MainMenu.Instance.ShowGamesPanelOnDesktop();
				GameHub.Misc.ScreenBackgroundPanel.ShowSmallCenteredPanelOnDesktop( false );
				GameHub.MainMenu.Instance.SetPlayerAndShopInteractable( true );
				this.ActivateMainPanel();
				onDone();
			} );
		}

		//Enables or disables all the login panel
		private void ActivateMainPanel( bool activate = true )
		{
			// The parameter defaults to true, so the terms callback re-enables all six controls by
			// calling this with no argument.
			this.refs.emailInput.interactable = activate;
			this.refs.passwordInput.interactable = activate;
			this.refs.loginButton.interactable = activate;
			this.refs.lostPasswordButton.interactable = activate;
			this.refs.registerButton.interactable = activate;
			this.refs.deviceLoginButton.interactable = activate;
		}

		#region Input Callbacks
		private void OnTouchKeyboardInputFinished_Email( string message, bool success )
		{
			// A keyboard closed without success does nothing, and the message argument is unused.
			if ( success )
			{
				this.TouchInputFinishedNextStep( false );
			}
		}

		private void OnTouchKeyboardInputFinished_Password( string message, bool success )
		{
			if ( success )
			{
				this.TouchInputFinishedNextStep( true );
			}
		}

		private void CheckPressEnterEmailInputForDesktop( string text )
		{
			if ( Input.GetButtonDown( "Submit" ) )
			{
				this.refs.passwordInput.ActivateInputField();
			}
		}

		private void CheckPressEnterPasswordInputForDesktop( string text )
		{
			if ( Input.GetButtonDown( "Submit" ) )
			{
				this.SubmitPassword();
			}
		}

		/// <summary>
		/// An empty email stops both steps. From the password field, an empty password also stops
		/// the step. For example, email filled and password empty does nothing; with both filled,
		/// the login is submitted.
		/// </summary>
		private void TouchInputFinishedNextStep( bool fromPassword )
		{
			if ( string.IsNullOrEmpty( this.refs.emailInput.text ) )
			{
				return;
			}

			if ( fromPassword )
			{
				if ( string.IsNullOrEmpty( this.refs.passwordInput.text ) )
				{
					return;
				}

				this.SubmitPassword();
			}
			else
			{
				this.refs.passwordInput.ActivateInputField();
			}
		}

		private void SubmitPassword()
		{
			// The password field loses focus before the login event fires.
			this.refs.passwordInput.DeactivateInputField();
			this.OnLoginButtonClicked();
		}
		#endregion
	}
}
