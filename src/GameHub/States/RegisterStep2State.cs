/*
 * Second registration step: the player enters the activation code sent to the email that
 * RegisterState stored in CurrentEmail, or asks for it to be sent again. A successful activation
 * goes to the main state. If the screen closes without activation, a device login is started
 * instead, and Back to the login state logs out first.
 */
using System;
using Common.Net;
using Common.Screens;
using Common.Unity.Utilities;
using GameHub.Screens;
using UnityEngine;

namespace GameHub.States
{
	public class RegisterStep2State : BaseGameHubState<RegisterStep2Screen>
	{
	    #region Constructors and Destructors

		public RegisterStep2State(string name)
			: base(name, "RegisterStep2")
		{}

		protected override GameHubMenuStates LastMainState
		{
			get { return GameHubMenuStates.Login; }
		}

		#endregion

		#region Fields

		/// <summary>
		/// Set only by a successful activation. CloseScreen checks it to decide whether to start a
		/// device login.
		/// </summary>
		private bool hasActivated = false;

		#endregion

		#region Public Properties

		/// <summary>
		/// Static so that RegisterState can fill it before switching here. Cleared whenever the
		/// screen closes.
		/// </summary>
		public static string CurrentEmail
		{
			get;
			set;
		}

		#endregion

		#region Private Methods

		protected override void OpenScreen(Action onDone = null)
		{
			screen.ActivateClickEvent += HandleOnActivation;
			screen.ResendActivationClickEvent += HandleOnResendActivation;
			screen.Show(onDone);
		    screen.ResetHints();
		}

		protected override void CloseScreen(Action onDone = null)
		{
			// The email is cleared on every close, so entering this state again needs
			// RegisterState to set it anew.
			CurrentEmail = null;
			screen.ActivateClickEvent -= HandleOnActivation;
			screen.ResendActivationClickEvent -= HandleOnResendActivation;
			if(!hasActivated)
			{
			    CommonNetworking.Instance.Authentication.LoginWithDevice();
			}
            screen.Hide(onDone);
		}

		/// <summary>
		/// Clears old hints and sends the code together with CurrentEmail. An error response is
		/// shown as a hint. On success, hasActivated is set before SetState(Main), so CloseScreen
		/// sees it if the switch closes this screen.
		/// </summary>
		private void HandleOnActivation(string code)
		{
            screen.ResetHints();
			CommonNetworking.Instance.Authentication.SendRegisterCode(CurrentEmail, code, (response) => {
				if(response.HasError())
				{
					screen.ShowHint(response.Error.Description);
				}else{
					hasActivated = true;
					SetState(GameHubMenuStates.Main);
					MonoBehaviourSingleton<TickerOverlayGenerator>.Instance.ShowOverlayWithLoca("registration_account_activated_header", "registration_account_activated_text", null, false, false);
				}
			});
		}

		/// <summary>
		/// Asks for the code to be sent again to CurrentEmail. The only confirmation is a ticker
		/// message, and an error is shown as a hint.
		/// </summary>
		private void HandleOnResendActivation()
		{
            screen.ResetHints();
		    CommonNetworking.Instance.Authentication.ResendRegisterCode(CurrentEmail, (response) => {
				if(response.HasError())
				{
					screen.ShowHint(response.Error.Description);
				}
				else
				{
					MonoBehaviourSingleton<TickerOverlayGenerator>.Instance.ShowOverlayWithLoca("registration_mail_sent", "registration_mail_resent_text", null, false, true);
				}
			});
		}

		/// <summary>
		/// Logs out before returning to the login state.
		/// </summary>
		protected override void BackToLastState()
		{
		    CommonNetworking.Instance.Authentication.Logout();
		    base.BackToLastState();
		}

		protected override void BackToMainState()
		{
		    CommonNetworking.Instance.Authentication.LoginWithDevice();
		    base.BackToMainState();
		}

		public override void Update(){}
		public override void Dispose(){}

		#endregion
	}
}
