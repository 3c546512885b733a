/*
 * Root hub state. Each time it starts, and on every authentication change during its lifetime, it
 * refreshes player details. It then routes either to email verification or login, or to the
 * welcome news. While active, a back-button listener offers the quit dialog.
 */
using System;
using Common.Net;
using Common.PlayerAccount;
using Common.Unity.Utilities;
using UnityEngine;

namespace GameHub.States
{
	public class MainState : CuBaseState
	{
		public MainState(string name) : base(name)
		{
			// Subscribed for the object's lifetime, so authentication changes can switch states
			// even when this state is not active.
			CommonNetworking.Instance.Authentication.AuthenticationChanged += OnAuthenticated;
		}

		public override void Start(Action onDone = null)
		{
			base.Start(onDone);
			SetupScreen();

			// Called directly so a session that is already authenticated is handled on start.
			OnAuthenticated();

			MonoBehaviourSingleton<BackButtonHandler>.Instance.AddListener(OnExitGame, true, new RectTransform[0]);
		}

		public override void End(Action onDone = null)
		{
			base.End(onDone);
			MonoBehaviourSingleton<BackButtonHandler>.Instance.RemoveListener(OnExitGame);
		}

		private void OnAuthenticated()
		{
			if (CommonNetworking.Instance.Authentication.AuthType != AuthenticationType.NONE)
			{
				CommonNetworking.Instance.LocalPlayer.UpdateDetailsFromServer(resp =>
				{
					if (CommonNetworking.Instance.Authentication.NeedsEmailVerification)
					{
						// If no email was recorded this session by a login or registration,
						// verification falls back to Login; otherwise it goes to RegisterStep2.
						if (string.IsNullOrEmpty(RegisterStep2State.CurrentEmail))
						{
							Statemachine.SetActiveState(GameHubMenuStates.Login.ToString());
						}
						else
						{
							Statemachine.SetActiveState(GameHubMenuStates.RegisterStep2.ToString());
						}
					}
					else if (!resp.HasError())
					{
						CommonNetworking.Instance.GameSparksSender.GetServerNews(OnNewsResultReceived);
					}
				});
			}
		}

		public override void Dispose()
		{
			CommonNetworking.Instance.Authentication.AuthenticationChanged -= OnAuthenticated;
		}

		private void OnNewsResultReceived(ServerNewsResponse response)
		{
			// The welcome state is shown only when the news loaded without error and the player
			// has not seen it.
			if (!response.HasError() && !response.SeenByPlayer)
			{
				var welcomeState = Statemachine.GetState(GameHubMenuStates.Welcome.ToString()) as ShowWelcomeScreenState;
				welcomeState.SetNewsData(response);
				
				Statemachine.SetActiveState(GameHubMenuStates.Welcome.ToString());
			}
		}

		private void OnExitGame()
		{
			QuitGame.ShowDialogue(this);
		}
	}
}
