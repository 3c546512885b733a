/*
 * Drives the tutorial name-entry screen. Show wires the confirm and collapse buttons plus an input
 * listener, clears the field and validates it. Each input change reruns
 * Validation.ValidateUserName, which enables or disables the confirm button and shows or hides the
 * error hint. Confirming raises OnNameEntered only when the name is valid. refs is only assigned
 * in Show, so EnableUi and ShowError need Show to have run first.
 */
using System;
using Common.Net;
using GameHub.Screens;
using UnityEngine;

namespace Common.Screens
{
    public class MetaTutorialNamePlayerScreen : BaseMainMenuScreen
    {
        private MetaTutorialNamePlayerReferences refs;

        public event Action<string> OnNameEntered;
        public event Action OnCloseButton;

        public override void Show(Action onDone = null)
        {
            base.Show(onDone);
            refs = screenInstance.gameObject.GetComponentInChildren<MetaTutorialNamePlayerReferences>();
            refs.button.onClick.AddListener(OnClick);
            refs.collapseButton.onClick.AddListener(OnClose);
            // On mobile, validation runs when the touch keyboard finishes instead of on every
            // keystroke.
            if (GameRoot.UsesMobileInput())
            {
                refs.nameInput.keyboardType = TouchScreenKeyboardType.Default;
                refs.nameInput.TouchKeyboardInputFinishedEvent += OnEndEditForMobile;
            }
            else
            {
                refs.nameInput.onValueChanged.AddListener(OnEndEditForDesktop);
            }
            // Clearing the field and then validating sets the confirm button for an empty name.
            refs.nameInput.text = string.Empty;
            CheckOkAvailable();
            // This runs after CheckOkAvailable and hides any hint the empty-field check showed, so
            // the screen opens without an error even when confirm starts disabled.
            ShowError(ErrorCode.None);
        }

        public override void Hide(Action onDone = null)
        {
            refs.nameInput.onValueChanged.RemoveListener(OnEndEditForDesktop);
            refs.button.onClick.RemoveListener(OnClick);
            refs.collapseButton.onClick.RemoveListener(OnClose);
            base.Hide(onDone);
        }

        public void EnableUi(bool enabledUi)
        {
            refs.button.interactable = enabledUi;
            refs.nameInput.interactable = enabledUi;
        }

        public void ShowError(ErrorCode error)
        {
            refs.errorHighlight.SetActive(error != ErrorCode.None);
            refs.hintText.text = Error.GetErrorLocaString(error);
            refs.hintText.gameObject.SetActive(error != ErrorCode.None);
        }

        private void OnClose()
        {
            if (OnCloseButton != null)
            {
                OnCloseButton();
            }
        }

        private void OnClick()
        {
            TrySendOnNameEntered();
        }

        private void OnEndEditForMobile(string input, bool success)
        {
            CheckOkAvailable();
        }

        private void OnEndEditForDesktop(string input)
        {
            CheckOkAvailable();
            // Submit pressed in the same frame as a value change sends the name, giving desktop
            // users Enter-to-confirm.
            if (Input.GetButtonDown("Submit"))
            {
                TrySendOnNameEntered();
            }
        }

        private void TrySendOnNameEntered()
        {
            // Validates again instead of trusting the button state, because the Submit path in
            // OnEndEditForDesktop skips the button.
            ErrorCode result = Validation.ValidateUserName(refs.nameInput.text);
            if (result == ErrorCode.None && OnNameEntered != null)
            {
                OnNameEntered(refs.nameInput.text);
            }
        }

        private void CheckOkAvailable()
        {
            ErrorCode result = Validation.ValidateUserName(refs.nameInput.text);
            refs.button.interactable = result == ErrorCode.None;
            ShowError(result);
        }
    }
}
