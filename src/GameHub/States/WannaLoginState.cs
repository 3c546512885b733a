/*
 * Asks a user who is not logged in whether they want to log in, and keeps the main menu's login
 * button highlighted until they log in with credentials. The constructor subscribes to
 * authentication changes and to finished state changes, and both refresh the highlight; Dispose
 * removes both subscriptions. Start shows a yes/no dialogue and holds its completion callback
 * until a button is pressed.
 */
using System;


using Common.Net;
using UnityEngine;
using UnityGameBase.Core;

using UnityGameBase.Core.Globalization;
using UnityGameBase.Core.Utils;

using Common.Screens;
using Common.Screens.Overlay;
using Overlay = Common.Screens.Overlay;

namespace GameHub.States
{
	public class WannaLoginState : BaseGameHubState<MainMenuScreen>
	{
		private System.Action afterDialogueAction = null;

		public WannaLoginState (string name)
			: base (name, "MainMenu")
		{
			CommonNetworking.Instance.Authentication.AuthenticationChanged += OnAuthenticated;
			(UnityGameBase.Game.Instance as GameRoot).ScreenStateMachineStateChangeFinishedEvent += OnStateChangeFinished;
		}

		void OnAuthenticated ()
		{
			EnableDisableFlashligh ();
		}
		void OnStateChangeFinished (BaseState obj)
		{
			EnableDisableFlashligh ();
		}
		void EnableDisableFlashligh ()
        {
		    // The highlight is on for every authentication type except Credentials; with no
		    // screen, an error is logged instead.
		    bool enableFlashlight = (CommonNetworking.Instance.Authentication.AuthType != AuthenticationType.Credentials);
		    if (screen != null)
		    {
		        screen.EnableFlashlightForButton(MainMenuScreen.ButtonType.LOGIN, enableFlashlight);
		    }
		    else
		    {
		        Debug.LogError("CommonNetworking.SendAuthenticatedEvent is called ingame and there is no MainScreen");
		    }
		}
		public override void Start (Action onDone = null)
		{
			// onDone is stored rather than called, so this state's start completes only when the
			// dialogue is answered.
			this.afterDialogueAction = onDone;

			OverlaySetup overlay = OverlaySetup.CreateSimpleWithConfirmCancel(OverlayType.MAINMENU, new LString("mainmenu_error_not_logged_in_text"), new LString ("mainmenu_error_not_logged_in_header"), OnOkClicked, OnCancelClicked);
			overlay.ButtonNaming = ButtonNaming.YES_NO;
			OverlayGenerator.Instance.EnqueueOverlay (Overlay.OverlayLayer.WINDOW, this, overlay);
		}

		public override void End (Action onDone = null)
		{

			onDone.Invoke ();
		}

		public override void Dispose ()
		{
			CommonNetworking.Instance.Authentication.AuthenticationChanged -= OnAuthenticated;
			(UnityGameBase.Game.Instance as GameRoot).ScreenStateMachineStateChangeFinishedEvent -= OnStateChangeFinished;
		}

		private void FinishDialogue ()
		{
			// Runs the stored start callback, clears it, then hides this state's window overlays.
			this.afterDialogueAction.Invoke ();
			this.afterDialogueAction = null;
			OverlayGenerator.Instance.HideOverlays (Overlay.OverlayLayer.WINDOW, this);
		}

		private void OnCancelClicked ()
		{
			FinishDialogue ();
			SetState (GameHubMenuStates.Main);
		}

		private void OnOkClicked ()
		{
			FinishDialogue ();

            // Yes leads to the second registration step while email verification is still pending
            // and to login otherwise; No returns to the main menu.
            if (CommonNetworking.Instance.Authentication.NeedsEmailVerification)
            {
                // the user is not verified by email
                SetState(GameHubMenuStates.RegisterStep2);
            }
            else
            {
                SetState(GameHubMenuStates.Login);
            }
		}
	}
}
