/*
 * Modal overlay with a header, sub-header, text, an optional image and an optional toggle. Its
 * confirm and cancel buttons run callbacks taken from an OverlaySetup. SetupOverlay stores the
 * setup and redraws straight away only if the screen is already active. Show finds
 * BaseOverlayReferences in the spawned screen instance, redraws, and wires both buttons and the
 * back-button handler, with the back button acting as cancel. Hide removes all of that before the
 * base class hides the screen.
 */
namespace GameHub.Screens
{
	using System;
	using Common.Unity.Utilities;
	using UnityEngine;
	using Common.Screens;
	using Common.Screens.Overlay;

	public class BlockingVerticalOverlayScreen : BaseOverlayScreen, IOverlayScreen
	{
		/// <summary>
		/// Assigned in Show. UpdateScreen dereferences it, so SetupOverlay redraws only when
		/// IsScreenActive is true, and the base class sets that only after its show completes.
		/// </summary>
		BaseOverlayReferences refs;

		private Action confirmAction;
		private Action<bool> toggleConfirmAction;
		private Action cancelAction;

		private string headlineText;
		private string notificationText;
		private string subHeadlineText;
		private string toggleText;
		private Sprite contextImage;

		public override void SetupOverlay(OverlaySetup setup)
		{
			this.toggleConfirmAction = setup.ToggleConfirmAction;
			this.confirmAction = setup.ConfirmAction;
			this.cancelAction = setup.CancelAction;
			this.notificationText = setup.Text;
			this.headlineText = setup.Header;
			this.subHeadlineText = setup.SubHeader;
			this.contextImage = setup.Sprite;
			this.toggleText = setup.ToggleText;

			if (this.IsScreenActive)
			{
				this.UpdateScreen();
			}
		}

		private void OnConfirmButtonClicked()
		{
			this.InvokeConfirmButtonAction();
		}

		private void OnCancelButtonClicked()
		{
			this.InvokeCancelButtonAction();
		}

		public override bool InvokeConfirmButtonAction()
		{
			return this.ConfirmButtonClicked();
		}

		public override bool InvokeCancelButtonAction()
		{
			return this.CancelButtonClicked();
		}

		private bool ConfirmButtonClicked()
		{
			if (this.IsScreenActive)
			{
				bool invokedAction = false;

				if (this.confirmAction != null)
				{
					this.confirmAction();
					invokedAction = true;
				}
				// Confirm can run both callbacks. The toggle callback receives the toggle's
				// current state, for example true if the player ticked it.
				if (this.toggleConfirmAction != null && this.refs.toggle != null)
				{
					this.toggleConfirmAction(this.refs.toggle.isOn);
					invokedAction = true;
				}
				
				return invokedAction;
			}

			return false;
		}

		private bool CancelButtonClicked()
		{
			if (this.IsScreenActive && this.cancelAction != null)
			{
				this.cancelAction();
				return true;
			}

			return false;
		}

		public override void Show(Action onDone = null)
		{
			base.Show(onDone);

			this.refs = this.screenInstance.GetComponentInChildren<BaseOverlayReferences>(true);

			this.UpdateScreen();

			this.refs.confirmButton.onClick.AddListener(this.OnConfirmButtonClicked);
			this.refs.cancelButton.onClick.AddListener(this.OnCancelButtonClicked);

			// The back-button listener is given the rect of the cancel button's canvas as its
			// bounds, the same way BaseMainMenuScreen passes its screenBounds.
			RectTransform bounds = this.refs.cancelButton.GetComponentInParent<Canvas>().GetComponent<RectTransform>();
			MonoBehaviourSingleton<BackButtonHandler>.Instance.AddListener(this.OnCancelButtonClicked, true, bounds);
		}

		private void UpdateScreen()
		{
			this.SetActive(this.refs.helpButton, false);
			this.SetActive(this.refs.uriText, false);
			
			this.SetText(this.refs.header, this.headlineText);
			this.SetText(this.refs.subHeader, this.subHeadlineText);
			this.SetText(this.refs.notification, this.notificationText);

			if (this.refs.specialButton != null)
			{
				this.refs.specialButton.gameObject.SetActive(false);
			}

			if (this.refs.notificationWrapText != null)
			{
				this.refs.notificationWrapText.Wrap();
			}

			this.SetImage(this.refs.image, this.contextImage);
			if (this.refs.imagePanel != null)
			{
				this.refs.imagePanel.SetActive(this.contextImage != null);
			}

			if (this.refs.toggleContainer != null)
			{
				this.refs.toggleContainer.SetActive(this.toggleConfirmAction != null);
				// Sets the toggle back to off on every redraw, so a choice made in an earlier
				// overlay does not carry over.
				this.refs.toggle.SetToggleIsOn(false, true);
				this.SetText(this.refs.toggleText, this.toggleText);
			}

			// Confirm is visible only when pressing it would run something: a plain confirm
			// action, or a toggle action with a toggle present. This matches the checks in
			// ConfirmButtonClicked.
			this.refs.confirmButton.gameObject.SetActive(this.confirmAction != null || (this.toggleConfirmAction != null && this.refs.toggle != null));
			this.refs.cancelButton.gameObject.SetActive(this.cancelAction != null);

			this.EnableScrollRectIfNeeded(this.refs.scrollrect);
		}

		public override void Hide(Action onDone = null)
		{
			// RemoveAllListeners clears every listener on these buttons, not only the ones Show
			// added.
			this.refs.cancelButton.onClick.RemoveAllListeners();
			this.refs.confirmButton.onClick.RemoveAllListeners();

			MonoBehaviourSingleton<BackButtonHandler>.Instance.RemoveListener(this.OnCancelButtonClicked);

			base.Hide(onDone);
		}
	}
}
