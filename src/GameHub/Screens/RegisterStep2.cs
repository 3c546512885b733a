/*
 * Runs the step where a code is typed in and sent for activation, using an input field, an
 * activate button, a resend button and a hint alert. Show finds the scene references, clears the
 * field and wires the handlers: a touch keyboard event on mobile input, or Enter detection and
 * field focus otherwise. Pressing the activate button, pressing Enter or finishing the touch
 * keyboard raises ActivateClickEvent with the field's text, and the resend button raises
 * ResendActivationClickEvent. Hide removes the same handlers, so it relies on refs having been set
 * by an earlier Show.
 */
using System;

using GameHub.Misc;

using UnityEngine;

using UnityGameBase.Core.XUI;


namespace GameHub.Screens
{
	public class RegisterStep2References : BaseMainMenuReferences
    {
        public InputField inputCode;
        public Button activateButton;
        public Button resendButton;
        public LocalizedTextComponent hintText;
        public GameObject hintAlert;
    }


    public class RegisterStep2Screen : BaseMainMenuScreen
    {
        private RegisterStep2References refs;

        // ---------------------------------------------------------------------

        public event Action<string> ActivateClickEvent;
        public event Action ResendActivationClickEvent;

        // ---------------------------------------------------------------------

        public override void Show(Action onDone = null)
        {
            base.Show(onDone);

            // refs is looked up again on every Show, and Hide dereferences it, so calling Hide
            // before any Show throws a NullReferenceException.
            refs = screenInstance.GetComponentInChildren<RegisterStep2References>();

            refs.activateButton.onClick.AddListener(OnActivateButton);
            refs.resendButton.onClick.AddListener(OnResendActivation);

            refs.inputCode.text = string.Empty;

            if (GameRoot.UsesMobileInput())
            {
                // Removing before adding keeps exactly one subscription even if Show runs twice
                // without a Hide, because removing an absent handler from a C# event does nothing.
                refs.inputCode.TouchKeyboardInputFinishedEvent -= OnTouchKeyboardInputFinished;
                refs.inputCode.TouchKeyboardInputFinishedEvent += OnTouchKeyboardInputFinished;
            }
            else
            {
                // onEndEdit also fires when the field just loses focus, so CheckPressEnter filters
                // for the Submit button.
                refs.inputCode.onEndEdit.AddListener(CheckPressEnter);

                refs.inputCode.ActivateInputField();
            }

            refs.inputCode.onValueChanged.AddListener(CheckInputChanged);

            // The argument is ignored, and the text was just cleared, so the activate button
            // starts out non-interactable.
            this.CheckInputChanged(null);

            ResetHints();
        }

        public override void Hide(Action onDone = null)
        {
            // Each removal mirrors a subscription in Show; without these, UnityEvent listeners
            // would pile up across Show calls and fire once per stacked copy.
            refs.activateButton.onClick.RemoveListener(OnActivateButton);
            refs.resendButton.onClick.RemoveListener(OnResendActivation);

            if (GameRoot.UsesMobileInput())
            {
                refs.inputCode.TouchKeyboardInputFinishedEvent -= OnTouchKeyboardInputFinished;
            }
            else
            {
                refs.inputCode.onEndEdit.RemoveListener(CheckPressEnter);
            }

            refs.inputCode.onValueChanged.RemoveListener(CheckInputChanged);

            base.Hide(onDone);
        }

        /// <summary>
        /// Any edit clears the shown hint and enables activation only for non-empty text: ""
        /// disables the button and " " enables it, since nothing is trimmed.
        /// </summary>
        private void CheckInputChanged(string arg0)
        {
            ResetHints();

            bool inputLengthIsValid = (refs.inputCode.text.Length > 0);

            refs.activateButton.interactable = inputLengthIsValid;
        }

        private void CheckPressEnter(string text)
        {
            if (Input.GetButtonDown("Submit"))
            {
                this.PressEnter();
            }
        }

        private void PressEnter()
        {
            // Dropping focus first means a hint shown by a handler of the event can reselect the
            // field through ShowHint.
            refs.inputCode.DeactivateInputField();
            this.OnVerifyButtonClicked();
        }

        /// <summary>
        /// Unlike the button, which is disabled for empty text, this path passes whatever the field
        /// holds, including an empty string.
        /// </summary>
        private void OnVerifyButtonClicked()
        {
            if(ActivateClickEvent != null)
            {
                string code = refs.inputCode.text;

                ActivateClickEvent(code);
            }
        }

        private void OnActivateButton()
        {
            if (ActivateClickEvent != null)
            {
                string code = refs.inputCode.text;

                ActivateClickEvent(code);
            }
        }

        private void OnResendActivation()
        {
            if (ResendActivationClickEvent != null)
            {
                ResendActivationClickEvent();
            }
        }

        /// <summary>
        /// An empty or null hint hides the alert; a non-empty one shows it and reselects the code
        /// field so the user can type again.
        /// </summary>
        public void ShowHint(string hint)
        {
            refs.hintText.useLocaFiles = true;
            refs.hintText.text = hint;

            refs.hintAlert.SetActive(!string.IsNullOrEmpty(hint));

            if (!string.IsNullOrEmpty(hint))
            {
                refs.inputCode.Select();
            }
        }

        public void ResetHints()
        {
            ShowHint(string.Empty);
        }

        /// <summary>
        /// A cancelled touch keyboard (success false) submits nothing.
        /// </summary>
        private void OnTouchKeyboardInputFinished(string message, bool success)
        {
            if (success)
            {
                this.PressEnter();
            }
        }
    }
}
