/*
 * Modal confirm overlay driven by an OverlaySetup. SetupOverlay stores the setup and re-renders if
 * the overlay is showing. Show finds the references, renders through UpdateScreen and hooks up the
 * buttons and back event, and Hide unhooks them. Button clicks forward to the setup's actions,
 * while HideAfterSeconds and the invoke methods only hide the overlay and then run a stored
 * callback once. A setup must be given before Show, because UpdateScreen reads it without a null
 * check.
 */
using System.Collections;
using UnityEngine;
using UnityGameBase.Core.Globalization;
using Common.Unity.Utilities;
using Common.Screens;
using Common.Screens.Overlay;
using System;

namespace GameHub.Screens
{
	public class CommonConfirmOverlayScreen: BaseMainMenuScreen, IOverlayScreen
	{
		private BaseOverlayReferences refs;
		private OverlaySetup overlaySetup;
		private bool isShowing = false;
		private Action onTriggerAfterTime;
		public void SetupOverlay (OverlaySetup setup)
		{
			// UpdateScreen registers OnCancelButtonClicked with the back button handler when the
			// setup enables it, so removing it here first keeps a repeated setup from registering
			// it twice.
			MonoBehaviourSingleton<BackButtonHandler>.Instance.RemoveListener (OnCancelButtonClicked);
			this.overlaySetup = setup;
			if (isShowing)
				UpdateScreen ();
		}
		IEnumerator WaitForSeconds (float time)
		{
			yield return new WaitForSeconds (time);
			Hide (delegate {
				if (onTriggerAfterTime!=null)
				{
					// The field is cleared before the call so the callback runs at most once, and
					// a callback that schedules another through HideAfterSeconds keeps its new
					// value.
					Action tmp = onTriggerAfterTime;
					onTriggerAfterTime = null;
					tmp();		
				}
			});
		}

		public void HideAfterSeconds (float time, Action onDone)
		{
			// This overwrites any callback stored earlier, and the coroutine hides the overlay
			// after the delay before running it.
			this.onTriggerAfterTime = onDone;
			StartCoroutine (WaitForSeconds(time));
		}

		protected bool HideAndFireOnDoneAction ()
		{
			// This cancels a pending timed hide so Hide does not run a second time when the delay
			// ends, and it stops every other coroutine on this component as well.
			StopAllCoroutines ();
			Hide (delegate {
				if (onTriggerAfterTime!=null)
				{
					Action tmp = onTriggerAfterTime;
					onTriggerAfterTime = null;
					tmp ();
				}
			});
			return true;
		}

		/// <summary>
		/// Neither invoke method runs the setup's ConfirmAction or CancelAction. Both only hide the
		/// overlay, fire the HideAfterSeconds callback and return true.
		/// </summary>
		public  bool InvokeConfirmButtonAction ()
		{
			return HideAndFireOnDoneAction ();
		}

		public bool InvokeCancelButtonAction ()
		{
			return HideAndFireOnDoneAction ();
		}

		public virtual void ResetAllButtonCallbacks ()
		{

		}

		private void OnConfirmButtonClicked ()
		{
			if (this.overlaySetup != null && overlaySetup.ConfirmAction != null)
				overlaySetup.ConfirmAction ();
		}

		private void OnCancelButtonClicked ()
		{
			if (this.overlaySetup != null && overlaySetup.CancelAction != null)
				overlaySetup.CancelAction ();
		}

		private void OnBackButtonClicked ()
		{
			// The back event acts only when the setup both enables the back button and supplies
			// BackbuttonAction. The back button handler registered in UpdateScreen calls the
			// cancel action instead.
			if (this.overlaySetup != null && overlaySetup.BackbuttonAction != null && overlaySetup.EnableBackbutton == true)
				overlaySetup.BackbuttonAction ();
		}

		private void OnSpecialButtonClicked ()
		{
			if (this.overlaySetup != null && overlaySetup.SpecialButtonAction != null)
				overlaySetup.SpecialButtonAction ();
		}

		public override void Show (Action onDone = null)
		{
			base.Show (onDone);
			this.isShowing = true;

			refs = screenInstance.GetComponentInChildren<BaseOverlayReferences> (true);
			UpdateScreen ();
			BackEvent += OnBackButtonClicked;
			refs.confirmButton.onClick.AddListener (OnConfirmButtonClicked);
			refs.cancelButton.onClick.AddListener (OnCancelButtonClicked);
			if (refs.specialButton != null)
			{
				refs.specialButton.onClick.AddListener (OnSpecialButtonClicked);
			}
		}

		void UpdateScreen ()
		{
			// The help button and link text are always hidden. The image and its panel show only
			// when the setup has a sprite, and each button shows only when its action is set.
			SetActive (refs.helpButton, false);
			SetActive (refs.uriText, false);
			if (refs.image != null)
			{
				refs.image.gameObject.SetActive (overlaySetup.Sprite != null);
				refs.image.sprite = overlaySetup.Sprite;
			}
			if (refs.imagePanel != null)
			{
				refs.imagePanel.SetActive (overlaySetup.Sprite != null);
			}

			SetText (refs.subHeader, overlaySetup.SubHeader);
			SetText (refs.header , overlaySetup.Header);
			SetText (refs.notification, overlaySetup.Text);
			if (refs.notificationWrapText!=null)
				refs.notificationWrapText.Wrap();
			refs.confirmButton.gameObject.SetActive (overlaySetup.ConfirmAction != null);
			refs.cancelButton.gameObject.SetActive (overlaySetup.CancelAction != null);
			if (refs.specialButton != null)
			{
				refs.specialButton.gameObject.SetActive(overlaySetup.SpecialButtonAction != null);
			}
			
			// Button captions follow the setup's naming mode, falling back to yes and no for any
			// unlisted mode, and only SHOP_CANCEL_TICKET also labels the special button.
			if (overlaySetup.ButtonNaming == Common.Screens.Overlay.ButtonNaming.OK_CANCEL)
			{
				SetText(refs.confirmText, new LString("common_ok_button"));
				SetText(refs.cancelText, new LString("quickmatch_cancel_button"));
			}
			else if (overlaySetup.ButtonNaming == ButtonNaming.SHOP_CANCEL_TICKET)
			{
				SetText(refs.confirmText, new LString("mainmenu_shop_title"));
				SetText(refs.cancelText, new LString("quickmatch_cancel_button"));
				if (refs.specialButton != null)
				{
					SetText (refs.specialButtonText, new LString ("shop_need_expansion_use_ticket"));
				}
			}
			else if (overlaySetup.ButtonNaming == ButtonNaming.PLAY_EXIT)
			{
				SetText(refs.confirmText, new LString("game_continue"));
				SetText(refs.cancelText, new LString("game_exit_game"));
			}
			else if (overlaySetup.ButtonNaming == ButtonNaming.CONTINUE_DEACTIVATE)
			{
				SetText(refs.confirmText, new LString("meta_tutorial_continue_button"));
				SetText(refs.cancelText, new LString("meta_tutorial_disable_button"));
			}
			else if (overlaySetup.ButtonNaming == ButtonNaming.CONTINUE_RESTART)
			{
				SetText(refs.confirmText, new LString("meta_tutorial_continue_button"));
				SetText(refs.cancelText, new LString("meta_tutorial_restart_button"));
			}
			else {
				SetText(refs.confirmText, new LString("common_yes_button"));
				SetText(refs.cancelText, new LString("common_no_button"));
			}

			if(overlaySetup.EnableBackbutton == true)
			{
				RectTransform alignment = this.refs.cancelButton.GetComponentInParent<Canvas>().GetComponent<RectTransform>();
				MonoBehaviourSingleton<BackButtonHandler>.Instance.AddListener(OnCancelButtonClicked, true, alignment);
			}
		}

		public override void Hide (Action onDone = null)
		{
			isShowing = false;
			// RemoveAllListeners drops every listener added from script to these buttons, not only
			// the ones Show added.
			refs.confirmButton.onClick.RemoveAllListeners ();
			refs.cancelButton.onClick.RemoveAllListeners ();
			if (refs.specialButton != null)
				refs.specialButton.onClick.RemoveAllListeners ();
			BackEvent -= OnBackButtonClicked;
			MonoBehaviourSingleton<BackButtonHandler>.Instance.RemoveListener(OnCancelButtonClicked);
			base.Hide (onDone);
		}

		void SetText(UnityGameBase.Core.XUI.LocalizedTextComponent label, string text)
		{
			if (label != null)
			{
				// A null label is skipped, and only an exactly empty string hides the label, so
				// null text leaves it enabled.
				if (text == string.Empty) {
					label.enabled = false;
				} else {
					label.enabled = true;
					label.text = text;
				}
			}
		}
	}
}
