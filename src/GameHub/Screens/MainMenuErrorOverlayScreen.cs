/*
 * Shows an error or notice overlay built from an OverlaySetup that must be passed to SetupOverlay
 * before Show. The header, description, optional sub-header and link text come from that setup.
 * The confirm button appears only when a ConfirmAction exists, and that action runs after the
 * overlay has hidden. HideAfterSeconds can close the overlay on a timer and then run a callback.
 * Hide clears the button listeners so a later Show does not stack them.
 */
#pragma warning disable 414
using System;
using System.Collections;
using System.Collections.Generic;
using Common.Net;
using Common.Screens;
using Common.Unity.Utilities;
using UnityEngine;
using UnityGameBase.Core.Globalization;
using UnityGameBase.Core.XUI;

namespace GameHub.Screens
{
    public class MainMenuErrorOverlayScreen : BaseMainMenuScreen, IOverlayScreen
    {
        private const string KEY_HEADLINE_ERROR = "error_header";
        private const string KEY_HEADLINE_NOTICE = "error_header_notice";
        
        private BaseOverlayReferences refs;
        private Common.Screens.Overlay.OverlaySetup overlaySetup;

        private Action onTriggerAfterTime;

        private string uri = string.Empty;

        /// <summary>
        /// After the delay the overlay hides. The stored callback is cleared before it is called,
        /// so it runs at most once.
        /// </summary>
        private IEnumerator WaitForSeconds(float time)
        {
            yield return new WaitForSeconds(time);

            this.Hide(() =>
            {
                if (this.onTriggerAfterTime != null)
                {
                    Action temp = onTriggerAfterTime;
                    this.onTriggerAfterTime = null;
                    temp();
                }
            });
        }

        public void HideAfterSeconds(float time, Action onDone)
        {
            this.onTriggerAfterTime = onDone;
            StartCoroutine(WaitForSeconds(time));
        }

        private void OnConfirmButtonClicked()
        {
            this.Hide(() =>
                {
                    if (this.overlaySetup.ConfirmAction != null)
                    {
                        this.overlaySetup.ConfirmAction();
                    }
                });
        }

        private void OnUriButtonClicked()
        {
            UrlWrapper.Open(this.uri);
        }

		private void OnBackButtonClicked()
		{
			if (this.overlaySetup.BackbuttonAction != null)
			{
				this.overlaySetup.BackbuttonAction();
			}
		}

        public void SetupOverlay(Common.Screens.Overlay.OverlaySetup setup)
		{
			this.overlaySetup = setup;
		}

        public override void Show(Action onDone = null)
        {
            this.uri = this.overlaySetup.Error.Uri;

            base.Show(onDone);

            this.refs = this.screenInstance.GetComponentInChildren<BaseOverlayReferences>(true);

            SetActive(this.refs.helpButton, false);

            // Maintenance mode gets the notice header, and any other error code gets the error
            // header.
            this.refs.header.Key = this.overlaySetup.Error.Code != ErrorCode.MaintainanceModeActive ? KEY_HEADLINE_ERROR : KEY_HEADLINE_NOTICE;

            this.refs.notification.text = this.overlaySetup.Error.Description;

            if (this.refs.notificationWrapText != null)
            {
                this.refs.notificationWrapText.Wrap();
            }

            if (this.refs.subHeader != null)
            {
                this.refs.subHeader.text = this.overlaySetup.SubHeader;
                // The sub-header is hidden when the setup gives none.
                this.refs.subHeader.gameObject.SetActive(this.overlaySetup.SubHeader != null);
            }

            SetActive(this.refs.uriText, true);
            this.refs.uriText.text = this.uri;
            this.refs.uriButton.onClick.AddListener(OnUriButtonClicked);

            this.refs.confirmButton.onClick.AddListener(OnConfirmButtonClicked);
            this.refs.confirmButton.gameObject.SetActive(this.overlaySetup.ConfirmAction != null);
            this.refs.specialButton.gameObject.SetActive(false);
            this.refs.cancelButton.gameObject.SetActive(false);

            this.refs.confirmText.text = (string)new LString("common_ok_button");

            BackEvent += OnBackButtonClicked;
        }

        public override void Hide(Action onDone = null)
        {
            ResetAllButtonCallbacks();
            BackEvent -= OnBackButtonClicked;

            base.Hide(onDone);
        }

        /// <summary>
        /// Both always return false without invoking anything.
        /// </summary>
        public bool InvokeConfirmButtonAction()
        {
            return false;
        }

        public bool InvokeCancelButtonAction()
        {
            return false;
        }

        /// <summary>
        /// Removes all listeners from these two buttons, including any added outside this class.
        /// </summary>
        public void ResetAllButtonCallbacks()
        {
            this.refs.confirmButton.onClick.RemoveAllListeners();
            this.refs.uriButton.onClick.RemoveAllListeners();
        }
    }
}
