/*
 * Runs the player main screen: the main menu's avatar click switches into this state, and opening
 * shows the screen, listens for the quit button and sets up its buttons. The button setup is
 * repeated on every connection change, so the buttons follow the current connection and
 * authentication type.
 */
using System;
using Common.Net;
using Common.Screens;
using Common.Screens.Overlay;
using GameHub.Screens;
using UnityEngine;
using UnityGameBase.Core;
using UnityGameBase.Core.Globalization;
using UnityGameBase.Core.XUI;

namespace GameHub.States
{
	public class PlayerMainState : BaseGameHubState<PlayerMainScreen>
    {
        #region Constructors and Destructors

        public PlayerMainState(string name)
	        : base(name, "PlayerMainScreen")
        {
			MainMenuScreen mainMenuScreen = ScreenManager.Instance.GetScreen<MainMenuScreen>("MainMenu");
			mainMenuScreen.AvatarClickEvent += StartPlayerMainState;
		}

        #endregion

        #region Private Methods

        private void StartPlayerMainState()
        {
            SetState(GameHubMenuStates.PlayerMain);
        }

        protected override void OpenScreen(Action onDone = null)
        {
	        screen.Show(onDone);
	        screen.QuitClickEvent += OnShowQuitGame;

			UpdateOfflineState();
		}

		private void OnShowQuitGame()
		{
			QuitGame.ShowDialogue(this);
		}

		protected override void CloseScreen(Action onDone = null)
        {
	        screen.Hide(onDone);
			screen.QuitClickEvent -= OnShowQuitGame;
		}

	    protected override void OnConnectionChanged(bool connected)
	    {
		    base.OnConnectionChanged(connected);
			
		    UpdateOfflineState();
	    }

	    /// <summary>
	    /// Offline means disconnected with a valid authentication type. For example, a lost
	    /// connection with a device login counts as offline, but a lost connection with
	    /// AuthenticationType.invalid does not.
	    /// </summary>
	    private void UpdateOfflineState()
	    {
			bool isOffline = !CommonNetworking.Instance.Connection.IsConnected && 
		                     !(CommonNetworking.Instance.Authentication.AuthType == AuthenticationType.invalid);

			AuthenticationType authType = CommonNetworking.Instance.Authentication.AuthType;
		    
		    screen.SetupButtons(authType, isOffline);
	    }

	    /// <summary>
	    /// The main menu screen is checked for null before unsubscribing. The quit handler is
	    /// removed here as well as in CloseScreen, so it does not outlive the state.
	    /// </summary>
	    public override void Dispose()
	    {
		    MainMenuScreen mainMenuScreen = ScreenManager.Instance.GetScreen<MainMenuScreen>("MainMenu");
		    if (mainMenuScreen != null)
		    {
			    mainMenuScreen.AvatarClickEvent -= StartPlayerMainState;
		    }
			
		    screen.QuitClickEvent -= OnShowQuitGame;
	    }

	    #endregion
    }
}
