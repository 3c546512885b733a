/*
 * Drives the login menu: while it is open it listens to the screen's login, register, device-login
 * and lost-password clicks and routes each one to a networking call or a state change. Credential
 * logins, connected device logins and authentication-change notices all end in OnLoginDone.
 * OnLoginDone sends an analytics event and then either shows an AGB or TOS dialog or moves to the
 * main state. The static IsWaitingForLogin flag and the PlayerPrefs-backed LastLoginEmail carry
 * over between openings, so the screen can prefill the email and show a loader. While a terms
 * dialog is up, isShowingTos blocks transitions and turns back navigation into the quit dialog.
 */
using System;
using Common.Net;
using Common.PlayerAccount.Blacklist;
using Common.Screens;
using Common.Screens.Overlay;
using Common.Unity.Utilities;
using GameHub.Screens;
using GameSparks.Core;
using UnityEngine;
using UnityEngine.Analytics;
using UnityGameBase.Core.Globalization;
using UnityGameBase.Core.Utils;
using UnityGameBase.Core.XUI;

	namespace GameHub.States
	{
		/// <summary>
		/// Login menu that supports login of existing players and providing a link for new players to their registration screen.
		/// </summary>
		public class LoginState : BaseGameHubState<LoginScreen>
		{
			/// <summary>
			/// Set when a terms dialog is shown and cleared only in that dialog's confirm callback.
			/// IsTransitionAllowed and both back handlers read it, so the player cannot leave
			/// before accepting.
			/// </summary>
			private bool isShowingTos;

			public LoginState(string name)
				: base(name, "Login")
			{
				// This subscription lives as long as the state object, not just while the screen
				// is open; Dispose removes it from the same screen.
				var mainMenu = ScreenManager.Instance.GetScreen<PlayerMainScreen>("PlayerMainScreen");
				mainMenu.LogInOutClickEvent += HandleLogInOutClickEvent;
				IsWaitingForLogin = false;
			}

			/// <summary>
			/// A single shared dictionary is reused for every analytics event. SendAnalyticsLogin
			/// clears it first, so each event carries only the registeredUser key.
			/// </summary>
			private static readonly System.Collections.Generic.Dictionary<string, object> analyticsDict
				= new System.Collections.Generic.Dictionary<string, object>();

			/// <summary>
			/// Static and publicly settable, so it can be set from outside this state. OpenScreen
			/// reads it once to decide on the loader and then resets it, and CloseScreen resets it
			/// as well.
			/// </summary>
			public static bool IsWaitingForLogin
			{
				get;
				set;
			}

			protected override GameHubMenuStates LastMainState
			{
				get { return GameHubMenuStates.PlayerMain; }
			}

			/// <summary>
			/// Requests authentication data from the local user.
			/// </summary>
			/// <param name="onDone">Is called if the events are registered.</param>
			protected override void OpenScreen(Action onDone = null)
			{
				screen.OnLoginClickEvent += HandleLoginClickEvent;
				screen.OnRegisterClickEvent += HandleOnRegisterClickEvent;
				screen.OnDeviceLoginClickEvent += HandleDeviceLoginClickEvent;
				screen.OnLostPasswordClickEvent += HandleLostPasswordClickEvent;

				screen.Show(() =>
					{
						// The subscription is made only after Show completes. If the player is
						// already logged in with credentials, HandleAuthenticated runs at once and
						// the state moves on without any login attempt.
						CommonNetworking.Instance.Authentication.AuthenticationChanged += HandleAuthenticated;
						if (CommonNetworking.Instance.Authentication.AuthType == AuthenticationType.Credentials)
						{
							HandleAuthenticated();
						}
						if (onDone != null)
						{
							onDone();
						}
					});

			    screen.SetLoginEmail(LastLoginEmail);
			    // The loader appears only when a login was pending and an email is stored. For
			    // example, IsWaitingForLogin true with an empty LastLoginEmail gives no loader.
			    screen.EnableLoaderAnimation(IsWaitingForLogin && !string.IsNullOrEmpty(LastLoginEmail));
			    IsWaitingForLogin = false;
			}

		/// <summary>
		/// Removes all registered events from this Menu.
		/// </summary>
		protected override void CloseScreen(Action onDone = null)
		{
				IsWaitingForLogin = false;
				screen.OnLoginClickEvent -= HandleLoginClickEvent;
				screen.OnRegisterClickEvent -= HandleOnRegisterClickEvent;
				screen.OnDeviceLoginClickEvent -= HandleDeviceLoginClickEvent;
				screen.OnLostPasswordClickEvent -= HandleLostPasswordClickEvent;
				CommonNetworking.Instance.Authentication.AuthenticationChanged -= HandleAuthenticated;
				screen.Hide(onDone);
			}

			public override void Dispose()
			{
				var mainMenu = ScreenManager.Instance.GetScreen<PlayerMainScreen>("PlayerMainScreen");
				mainMenu.LogInOutClickEvent -= HandleLogInOutClickEvent;
			}

			public override bool IsTransitionAllowed(BaseState target)
			{
				// While a terms dialog is showing, every transition is refused, whatever the base
				// class would allow.
				return !isShowingTos && base.IsTransitionAllowed(target);
			}

			protected override void BackToLastState()
			{
				// Back navigation either offers quitting during a terms dialog, or falls back to a
				// device login, so leaving this screen still logs the player in.
				if (isShowingTos)
				{
					QuitGame.ShowDialogue(this);
				}
				else
				{
					HandleDeviceLoginClickEvent();
				}
			}

			protected override void BackToMainState()
			{

				if (isShowingTos)
				{
					QuitGame.ShowDialogue(this);
				}
				else
				{
					HandleDeviceLoginClickEvent();
				}
			}

			private void HandleLogInOutClickEvent()
			{
				// Log-in/out clicks are ignored while offline.
				if (!CommonNetworking.Instance.IsConnected)
				{
					return;
				}

				// Credential users must confirm the logout in an overlay first; anyone else is
				// logged out at once. Both overlay buttons hide the window overlays owned by this
				// state.
				if (CommonNetworking.Instance.Authentication.AuthType == AuthenticationType.Credentials)
				{
					LString textStr = new LString("mainmenu_wanna_really_logout");
					LString confirmCancelStr = new LString("mainmenu_logout_btn");
					OverlaySetup logOutConfirmation = OverlaySetup.CreateSimpleWithConfirmCancel(
						OverlayType.MAINMENU,
						textStr,
						confirmCancelStr,
						() =>
						{
							OverlayGenerator.Instance.HideOverlays(OverlayLayer.WINDOW, this);
							LogoutAndSetThisState();
						},
						() =>
						{
							OverlayGenerator.Instance.HideOverlays(OverlayLayer.WINDOW, this);
						});
					OverlayGenerator.Instance.EnqueueOverlay(OverlayLayer.WINDOW, this, logOutConfirmation, false);
				}
				else
				{
					LogoutAndSetThisState();
				}
			}

			private void LogoutAndSetThisState()
			{
				// SetState(Login) runs in the logout callback, so the switch waits for the
				// response. The tile animation change below runs immediately.
				CommonNetworking.Instance.Authentication.Logout(resp =>
				{
					SetState(GameHubMenuStates.Login);
				});	
				if (MonoBehaviourSingleton<MainMenu>.Instance.Animations.CurrentlyShowingContainer != ExpansionsEnum.CyrevioBaseGame)
				{
					MonoBehaviourSingleton<MainMenu>.Instance.Animations.ShowTileAnimation(ExpansionsEnum.CyrevioBaseGame);
				}
			}

			private void HandleLostPasswordClickEvent()
			{
				SetState(GameHubMenuStates.LostPassword);
			}

			private void HandleDeviceLoginClickEvent()
			{
				// Unsubscribing first means the result is handled only through the login callback,
				// not a second time by HandleAuthenticated.
				CommonNetworking.Instance.Authentication.AuthenticationChanged -= HandleAuthenticated;
				if (CommonNetworking.Instance.IsConnected)
				{
					CommonNetworking.Instance.Authentication.LoginWithDevice(OnLoginDone);
				}
				else
				{
					// When offline, the device login is still attempted, but only an analytics
					// event (registeredUser false) waits on its response. The state switches to
					// Main immediately.
					CommonNetworking.Instance.Authentication.LoginWithDevice(resp => { SendAnalyticsLogin(false); });
					SetState(GameHubMenuStates.Main);
				}
			}

			private void HandleAuthenticated()
			{
				screen.EnableLoaderAnimation(false);
				// Any authentication type other than NONE counts as a finished login. A change
				// that reports NONE only hides the loader.
				if (CommonNetworking.Instance.Authentication.AuthType != AuthenticationType.NONE)
				{
					IsWaitingForLogin = false;
					OnLoginDone(null);
				}
			}

			private void HandleOnRegisterClickEvent()
			{
				CommonNetworking.Instance.Authentication.AuthenticationChanged -= HandleAuthenticated;
				SetState(GameHubMenuStates.Register);
			}

			private void HandleLoginClickEvent(string email, string password)
			{
				screen.ResetHints();

				screen.EnableLoaderAnimation(true);
				// MainState reads CurrentEmail to choose between Login and RegisterStep2 when
				// email verification is needed.
				RegisterStep2State.CurrentEmail = email;
				CommonNetworking.Instance.Authentication.AuthenticationChanged -= HandleAuthenticated;
				CommonNetworking.Instance.Authentication.LoginWithCredentials(
						email, password, OnLoginDone);
			    // The email is saved right after the request is sent, before its result arrives,
			    // so even a failed attempt's email is prefilled next time.
			    LastLoginEmail = email;
			}

			/// <summary>
			/// A null response counts as success. Each terms dialog calls this again with null,
			/// which repeats the checks and the analytics event. This way a TOS dialog can follow
			/// an AGB dialog before Main is reached.
			/// </summary>
			private void OnLoginDone(PlayerDetailsResponse response)
			{
				screen.EnableLoaderAnimation(false);
				if (response == null || !response.HasError())
				{
					SendAnalyticsLogin(CommonNetworking.Instance.Authentication.AuthType == AuthenticationType.Credentials);

					if (CommonNetworking.Instance.Authentication.MustSeeAGB)
					{
						isShowingTos = true;
						screen.ShowTos(new LString("agb_headline"), new LString("AGB_Content"), () =>
						{
							isShowingTos = false;
							CommonNetworking.Instance.Authentication.MarkAGBSeen(null);
							OnLoginDone(null);
						});
					}
					else if (CommonNetworking.Instance.Authentication.MustSeeTOS)
					{
						isShowingTos = true;
						screen.ShowTos(new LString("tos_headline"), new LString("TOS_Content"),
							() =>
							{
								isShowingTos = false;
								CommonNetworking.Instance.Authentication.MarkTOSSeen(null);
								OnLoginDone(null);
							});
					}
					else
					{
						SetState(GameHubMenuStates.Main);
					}
				}
				else
				{
					// On failure the error is shown as a hint and the state stays on the login
					// screen.
					screen.ShowHint(response.Error);
				}
			}

			private void SendAnalyticsLogin(bool registeredUser)
			{
				analyticsDict.Clear();
				analyticsDict.Add("registeredUser", registeredUser);
				Analytics.CustomEvent("login", analyticsDict);
			}

		    /// <summary>
		    /// Stored under the "lastEmail" key and returns an empty string when nothing was ever
		    /// set. The setter calls PlayerPrefs.Save so the value is written immediately.
		    /// </summary>
		    public static string LastLoginEmail
		    {
		        get
		        {
                    var email = PlayerPrefs.GetString("lastEmail", string.Empty);
                    return email;
		        }
		        set
		        {
		            PlayerPrefs.SetString("lastEmail", value);
		            PlayerPrefs.Save();
		        }
		    }
		}
	}
