/*
 * Displays an error or question overlay with a header, a message, an optional toggle and up to
 * three buttons. Which buttons are visible follows from which callbacks the setup supplies.
 * SetupOverlay stores the callbacks and texts, and Show finds the UI references, fills them
 * through UpdateScreen and attaches the button listeners. Hide runs TryHide as a coroutine that
 * waits for the show to finish, removes those listeners, runs the setup's hide callback and then
 * hides, so each Show needs a matching Hide to keep listeners from piling up on the buttons. A
 * scene starting to load also hides the overlay.
 */
using System;
using GameHub.Screens;
using Common.Screens.Overlay;
using UnityEngine.UI;
using System.Collections;
using UnityGameBase.Core.Globalization;

namespace Common.IngameMenu.Screens
{
	/// <summary>
	/// Ingame information screen.
	/// </summary>
	public class IngameErrorOverlayScreen : BaseOverlayScreen
	{
		private System.Action confirmAction;

		private System.Action<bool> toggleConfirmAction;

		private System.Action cancelAction;

		private System.Action helpAction;

		private System.Action hideAction;

		private string headlineText;

		private string notificationText;

		private string toggleText;

		private BaseOverlayReferences refs;

		private ButtonNaming buttonNaming;

		private bool isShowInProgress;

		private bool isShowing;

		public override void SetupOverlay(OverlaySetup setup)
		{
			toggleConfirmAction = setup.ToggleConfirmAction;
			confirmAction = setup.ConfirmAction;
			cancelAction = setup.CancelAction;
			helpAction = setup.HelpAction;
			hideAction = setup.OnHideAction;
			notificationText = setup.Text;
			headlineText = setup.Header;
			toggleText = setup.ToggleText;
			buttonNaming = setup.ButtonNaming;

			// Texts and button states are refreshed at once only while the overlay is up;
			// otherwise Show applies them.
			if (isShowing) {
				UpdateScreen();
			}
		}

		private void OnConfirmButtonClicked()
		{
			// Clicks are ignored once the screen is no longer active.
			if (IsScreenActive) {
				if (confirmAction != null) {
					confirmAction();
				}

				// Runs after confirmAction and passes the toggle's current state, so a setup that
				// supplies both callbacks gets both called.
				if (toggleConfirmAction != null && refs.toggle != null) {
					toggleConfirmAction(refs.toggle.isOn);
				}
			}
		}

		private void OnCancelButtonClicked()
		{
			if (IsScreenActive && cancelAction != null) {
				cancelAction();
			}
		}

		private void OnHelpButtonClicked()
		{
			if (IsScreenActive && helpAction != null) {
				helpAction();
			}
		}

		public override void Show(Action onDone = null)
		{
			isShowInProgress = true;
			base.Show(() =>
			{
				isShowInProgress = false;
				if (onDone != null) {
					onDone();
				}
			});
			isShowing = true;

			// refs must be set before UpdateScreen and the AddListener calls below, which both
			// dereference it.
			refs = screenInstance.GetComponentInChildren<BaseOverlayReferences>(true);

			UpdateScreen();
			refs.confirmButton.onClick.AddListener(OnConfirmButtonClicked);
			refs.cancelButton.onClick.AddListener(OnCancelButtonClicked);

			if (refs.helpButton != null) {
				refs.helpButton.onClick.AddListener(OnHelpButtonClicked);
			}

			UnityGameBase.Game.Instance.sceneTransition.SceneIsLoading += OnSceneChangeStarted;
		}

		private void UpdateScreen()
		{
			SetActive(refs.uriText, false);

			SetText(refs.header, headlineText);
			// The sub header is always cleared; this overlay never shows one.
			SetText(refs.subHeader, "");
			SetText(refs.notification, notificationText);

			if (refs.notificationWrapText != null) {
				refs.notificationWrapText.Wrap();
			}

			if (refs.toggleContainer != null) {
				// The toggle row appears only for setups with a toggle callback and is reset to
				// off on every refresh.
				refs.toggleContainer.SetActive(toggleConfirmAction != null);
				refs.toggle.SetToggleIsOn(false, true);
				SetText(refs.toggleText, toggleText);
			}

			// Confirm shows whenever a click would call something: for example, a setup with only
			// ToggleConfirmAction and a toggle in the prefab still gets a confirm button.
			refs.confirmButton.gameObject.SetActive(confirmAction != null || (toggleConfirmAction != null && refs.toggle != null));
			refs.cancelButton.gameObject.SetActive(cancelAction != null);
			if (refs.specialButton != null) {
				refs.specialButton.gameObject.SetActive(false);
			}

			if (refs.helpButton != null) {
				refs.helpButton.gameObject.SetActive(helpAction != null);
			}
	
			// Any naming other than OK_CANCEL or PLAY_EXIT falls back to yes/no labels.
			if (buttonNaming == ButtonNaming.OK_CANCEL) {
				SetText(refs.confirmText, new LString("common_ok_button"));
				SetText(refs.cancelText, new LString("quickmatch_cancel_button"));
			} else if (buttonNaming == ButtonNaming.PLAY_EXIT) {
				SetText(refs.confirmText, new LString("game_continue"));
				SetText(refs.cancelText, new LString("game_exit_game"));
			} else {
				SetText(refs.confirmText, new LString("common_yes_button"));
				SetText(refs.cancelText, new LString("common_no_button"));
			}

			EnableScrollRectIfNeeded(refs.scrollrect);
		}

		public void ShowDelayed(float v)
		{
			StartCoroutine(ShowAfterDelay(v));
		}

		private IEnumerator ShowAfterDelay(float v)
		{
			yield return new UnityEngine.WaitForSeconds(v);
			Show(null);
		}

		public override void Hide(Action onDone = null)
		{
			StartCoroutine(TryHide(onDone));
		}

		private IEnumerator TryHide(Action onDone = null)
		{
			while (isShowInProgress) {
				yield return true;
			}
			isShowing = false;

			// refs is null if Hide runs before any Show, and listener removal is skipped then.
			if (refs != null) {
				refs.confirmButton.onClick.RemoveAllListeners();

				if (refs.helpButton != null) {
					refs.helpButton.onClick.RemoveAllListeners();
				}

				refs.cancelButton.onClick.RemoveAllListeners();
			}

			// The hide callback runs before the base hide, whether or not the screen is still
			// active.
			if (hideAction != null) {
				hideAction();
			}

			// If the screen is already inactive, onDone is still invoked so callers waiting on it
			// get their callback.
			if (IsScreenActive) {
				base.Hide(onDone);
			} else {
				if (onDone != null) {
					onDone();
				}
			}

			UnityGameBase.Game.Instance.sceneTransition.SceneIsLoading -= OnSceneChangeStarted;
		}

		private void OnBackButtonClicked()
		{
			screenInstance.GetComponent<UnityEngine.Animator>().SetTrigger("shake");
		}

		private void OnSceneChangeStarted(UnityGameBase.Core.NextScene scene)
		{
			UnityGameBase.Game.Instance.sceneTransition.SceneIsLoading -= OnSceneChangeStarted;

			if (isShowing) {
				Hide(null);
			}
		}
	}
}
