/*
 * Shows a notification overlay while the network connection is lost. It hides again when the
 * connection returns, when any key is pressed, or when a scene starts loading. Show fetches the UI
 * references, writes the text and subscribes to the scene-loading and connection events. Hide runs
 * TryHide as a coroutine, which waits for the show to finish before hiding and then unsubscribes
 * both handlers. SetupOverlay may be called before or during display, since it refreshes the text
 * only when already showing.
 */
using System;
using System.Collections;
using Common.Net;
using UnityEngine;
using GameHub.Screens;
using Common.Screens.Overlay;

namespace Common.IngameMenu.Screens
{
	/// <summary>
	/// Ingame disconnect overlay screen.
	/// </summary>
	public class IngameDisconnectOverlayScreen : BaseOverlayScreen
	{
		private string notificationText;

		private string headerText;

		private BaseOverlayReferences refs;

		private bool isShowInProgress;

		private bool isShowing;

		private Action onCloseAction;

		private void Update()
		{
			// Polled every frame: a key press while shown closes the overlay and passes along the
			// confirm action from the setup.
			if (isShowing && Input.anyKeyDown) {
				Hide(onCloseAction);
			}
		}

		public override void SetupOverlay(OverlaySetup setup)
		{
			notificationText = setup.Text;
			headerText = setup.Header;
			onCloseAction = setup.ConfirmAction;

			if (isShowing) {
				UpdateScreen();
			}
		}

		public override void Show(Action onDone = null)
		{
			isShowInProgress = true;
			// The callback clears isShowInProgress once the base show completes, which is what
			// lets a pending TryHide proceed.
			base.Show(() =>
			{
				isShowInProgress = false;

				if (onDone != null) {
					onDone();
				}
			});
			this.isShowing = true;

			// Passing true also searches inactive children.
			refs = screenInstance.GetComponentInChildren<BaseOverlayReferences>(true);

			UpdateScreen();
			UnityGameBase.Game.Instance.sceneTransition.SceneIsLoading += OnSceneChangeStarted;
			CommonNetworking.Instance.Connection.OnConnectionChanged += Instance_AvailableEvent;
		}

		private void UpdateScreen()
		{
			// Only the notification text is written to the UI; the stored header is not used here.
			SetText(refs.notification, notificationText);
		}

		private void Instance_AvailableEvent(bool networkAvailable)
		{
			if (networkAvailable) {
				Hide(onCloseAction);
			}
		}

		public void ShowDelayed(float v)
		{
			StartCoroutine(ShowAfterDelay(v));
		}

		private IEnumerator ShowAfterDelay(float v)
		{
			yield return new WaitForSeconds(v);
			Show(null);
		}

		public override void Hide(Action onDone = null)
		{
			StartCoroutine(TryHide(onDone));
		}

		private IEnumerator TryHide(Action onDone = null)
		{
			// Yielding a plain value waits one frame, so a Hide requested mid-show is deferred
			// until the show callback has run.
			while (isShowInProgress) {
				yield return true;
			}
			isShowing = false;

			if (IsScreenActive) {
				base.Hide(onDone);
			} else {
				if (onDone != null) {
					onDone();
				}
			}

			UnityGameBase.Game.Instance.sceneTransition.SceneIsLoading -= OnSceneChangeStarted;
			CommonNetworking.Instance.Connection.OnConnectionChanged -= Instance_AvailableEvent;
		}

		private void OnSceneChangeStarted(UnityGameBase.Core.NextScene scene)
		{
			// Unsubscribed before hiding, so this handler acts at most once per Show.
			UnityGameBase.Game.Instance.sceneTransition.SceneIsLoading -= OnSceneChangeStarted;

			if (isShowing) {
				Hide(null);
			}
		}
	}
}
