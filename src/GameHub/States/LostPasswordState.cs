/*
 * Lets the player request a password reset code by email. Opening it logs out any current session
 * before input is enabled. The entered address is validated locally, and on a successful send it
 * is stored for CreateNewPasswordState and the state moves there. Cancel logs out and returns to
 * Login.
 */
using System;
using Common.Net;
using Common.Screens;
using Common.Unity.Utilities;
using GameHub.Screens;

	namespace GameHub.States
	{
		public class LostPasswordState : BaseGameHubState<LostPasswordScreen>
		{
			public LostPasswordState(string name)
				: base(name, "LostPassword")
			{
			}

			protected override GameHubMenuStates LastMainState
			{
				get { return GameHubMenuStates.Login; }
			}

			protected override void OpenScreen(Action onDone = null)
			{
				screen.Show(() =>
				{
					// Events are subscribed inside the Show callback. Input stays disabled and
					// onDone is held back until any logout finishes, so the opening transition
					// waits for it.
					screen.SendResetCodeEvent += OnSendResetCodeClickedEvent;
					screen.BackEvent += OnCancelClickedEvent;

					screen.EnableInput(false);
					if (CommonNetworking.Instance.Authentication.AuthType != AuthenticationType.NONE)
					{
						CommonNetworking.Instance.Authentication.Logout(resp =>
						{
							screen.EnableInput(true);
							TrySend(onDone);
						});
					}
					else
					{
						screen.EnableInput(true);
						TrySend(onDone);
					}
				});
			}

			protected override void CloseScreen(Action onDone = null)
			{
				screen.SendResetCodeEvent -= OnSendResetCodeClickedEvent;
				screen.BackEvent -= OnCancelClickedEvent;
				screen.Hide(onDone);
			}

			private void OnSendResetCodeClickedEvent(string email)
			{
				// Validation runs before any request. A failing code is turned into its
				// description and shown under the email field without contacting the server.
				ErrorCode error = Validation.ValidateEmail(email);
				screen.ResetHints();
				if (error != ErrorCode.NONE)
				{
					var err = new Error(error);
					string hintText = err.Description;
					screen.ShowEmailHint(hintText);
				}
				else
				{
					// The email is stored before the request, so it is set even when sending
					// fails.
					CreateNewPasswordState.Email = email;
					CommonNetworking.Instance.Authentication.SendPasswordResetCode(
						email, OnCodeSent);
				}
			}

			private void OnCodeSent(ErrorCode error)
			{
				if (error == ErrorCode.NONE)
				{
					MonoBehaviourSingleton<TickerOverlayGenerator>.Instance.ShowOverlayWithLoca(
						"mainmenu_btn_create_new_password", "lost_password_text", null, false, true);
					SetState(GameHubMenuStates.CreateNewPassword);
				}
				else
				{
					var err = new Error(error);
					string hintText = err.Description;
					screen.ShowEmailHint(hintText);
				}
			}

			private void OnCancelClickedEvent()
			{
		    CommonNetworking.Instance.Authentication.Logout(null);
				SetState(GameHubMenuStates.Login);
			}

			public override void Update()
			{
			}

			public override void Dispose()
			{
			}

			/// <summary>
			/// Invokes onDone only when one was passed.
			/// </summary>
			private static void TrySend(Action onDone)
			{
				if (onDone != null)
				{
					onDone();
				}
			}
		}
	}
