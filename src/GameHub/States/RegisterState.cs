/*
 * Runs the account registration form. It validates the input locally, sends the registration
 * request, and on success hands the email to the login and second registration step states before
 * switching to step two. Leaving towards the main state first starts a device login.
 */
using System;
using Common.Net;
using Common.Screens;
using Common.Unity.Utilities;
using GameHub.Screens;
using UnityEngine;

namespace GameHub.States
{
    public class RegisterState : BaseGameHubState<RegisterScreen>
    {
        #region Constructors and Destructors
        public RegisterState(string name)
            : base(name, "Register")
        { }
        #endregion

        #region Properties

        protected override GameHubMenuStates LastMainState
        {
            get { return GameHubMenuStates.Login; }
        }
        #endregion

        #region Fields
		/// <summary>
		/// Keeps the submitted email between the request and its asynchronous result.
		/// </summary>
		private string currentEmail;
		#endregion

		#region Private Methods
		/// <summary>
		/// The click handler is attached before the screen is shown and removed in CloseScreen.
		/// </summary>
		protected override void OpenScreen(Action onDone = null)
		{
			screen.RegisterClickedEvent += HandleOnRegisterClickedEvent;
			screen.Show(onDone);
            screen.Setup();
		}

		protected override void CloseScreen(Action onDone = null)
		{
			screen.RegisterClickedEvent -= HandleOnRegisterClickedEvent;
            screen.Hide(onDone);
		}

		/// <summary>
		/// Hints are cleared after local validation and before either outcome, so only the latest
		/// result is shown. When ErrorCode.None is returned, the email is stored and the server
		/// registration starts. Any other code is shown as a hint, and no request is sent.
		/// </summary>
		private void HandleOnRegisterClickedEvent(string email, string password, string passwordRepeat, string username)
		{
			ErrorCode validationResult = Validation.AccountPreValidation(email, password, passwordRepeat, username);
            screen.ResetHints();

			if(validationResult == ErrorCode.None)
			{
				currentEmail = email;
			    CommonNetworking.Instance.Authentication.RegisterWithCredentials(email, password, username, OnRegistrationDone);
			}
			else
			{
				Error error = new Error(validationResult);
				screen.ShowHint(error);
			}
		}

		/// <summary>
		/// On success the email is published to the two static fields before switching, because
		/// RegisterStep2State reads its CurrentEmail when activating or resending the code.
		/// </summary>
		private void OnRegistrationDone(NetworkResponseBase response)
		{
			if (!response.HasError())
			{
				LoginState.LastLoginEmail = currentEmail;
				RegisterStep2State.CurrentEmail = currentEmail;
				SetState(GameHubMenuStates.RegisterStep2);
				MonoBehaviourSingleton<TickerOverlayGenerator>.Instance.ShowOverlayWithLoca("registration_mail_sent", "registration_mail_sent_text", null, false, true);
			}
			else
			{
				screen.ShowHint(response.Error);
			}
		}

		public override void Update(){}

		public override void Dispose(){}
		#endregion

		protected override void BackToLastState()
		{
			base.BackToLastState();
		}

		/// <summary>
		/// Starts a device login before leaving for the main state.
		/// </summary>
		protected override void BackToMainState()
		{
		    CommonNetworking.Instance.Authentication.LoginWithDevice();
		    base.BackToMainState();
		}
	}
}
