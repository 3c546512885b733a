/*
 * Runs a registration form with email, username, password and repeated-password fields, and
 * enables the register button only when all four fields are non-empty and both terms texts have
 * been confirmed in sequence. Show wires the input listeners and Hide removes them. Touch-keyboard
 * events are used on mobile input and end-edit Enter checks otherwise. Setup relies on refs
 * assigned by Show and opens the terms panel that sets the read flag. Finishing each field moves
 * focus to the next one, and finishing the last raises RegisterClickedEvent with the four raw
 * strings. The subscriber reports problems back through ShowHint.
 */
using Common.Net;
using GameSparks.Core;
using GameHub.Misc;
using UnityEngine;

using UnityGameBase.Core.XUI;
using UnityGameBase.Core.Globalization;

using System;
using UnityEngine.Events;


namespace GameHub.Screens
{
	public class RegisterScreen : BaseMainMenuScreen
    {
        private RegisterReferences refs;
        /// <summary>
        /// Set only by OnTosRead after both panels were confirmed; cleared on every Show, Setup and
        /// cancel, so the register button stays disabled until the whole sequence runs again.
        /// </summary>
        private bool tosAndAgbRead;

		public override void Show(Action onDone = null)
		{
			base.Show(onDone);

            refs = screenInstance.GetComponentInChildren<RegisterReferences>();
            refs.registerButton.onClick.AddListener(OnRegisterButtonClicked);

            if (GameRoot.UsesMobileInput())
            {
                // Removing before adding keeps each handler attached at most once even if Show
                // runs again without a matching Hide.
                refs.inputEmail.TouchKeyboardInputFinishedEvent -= OnTouchKeyboardInputFinished_Email;
                refs.inputEmail.TouchKeyboardInputFinishedEvent += OnTouchKeyboardInputFinished_Email;

                refs.inputUsername.TouchKeyboardInputFinishedEvent -= OnTouchKeyboardInputFinished_UserName;
                refs.inputUsername.TouchKeyboardInputFinishedEvent += OnTouchKeyboardInputFinished_UserName;

                refs.inputPassword.TouchKeyboardInputFinishedEvent -= OnTouchKeyboardInputFinished_Password;
                refs.inputPassword.TouchKeyboardInputFinishedEvent += OnTouchKeyboardInputFinished_Password;

                refs.inputPasswordRepeat.TouchKeyboardInputFinishedEvent -= OnTouchKeyboardInputFinished_PasswordRepeat;
                refs.inputPasswordRepeat.TouchKeyboardInputFinishedEvent += OnTouchKeyboardInputFinished_PasswordRepeat;
            }
            else
            {
                refs.inputEmail.onEndEdit.AddListener(CheckPressEnterInputEmail);
                refs.inputUsername.onEndEdit.AddListener(CheckPressEnterInputUsername);
                refs.inputPassword.onEndEdit.AddListener(CheckPressEnterInputPassword);
                refs.inputPasswordRepeat.onEndEdit.AddListener(CheckPressEnterInputPasswordRepeat);

                // Only the non-touch path focuses the email field at once, so typing can start
                // without a click.
                refs.inputEmail.ActivateInputField();
            }

            // Set Listeners to reset error messages.
            refs.inputEmail.onValueChanged.AddListener(ResetHintInputEmail);
            refs.inputPassword.onValueChanged.AddListener(ResetHintInputPassword);
            refs.inputPasswordRepeat.onValueChanged.AddListener(ResetHintInputPasswordRepeat);
            refs.inputUsername.onValueChanged.AddListener(ResetHintInputUsername);

            // Prefills the username from the local player's details when they exist; the other
            // fields keep whatever text they hold.
            PlayerDetails playerDetails = CommonNetworking.Instance.LocalPlayer.Details;

            if (playerDetails != null)
            {
                refs.inputUsername.text = playerDetails.Name;
            }
            
            // The flag is reset after the inputs are filled so the following
            // SetRegisterButtonInteractable leaves the button disabled until the terms are
            // confirmed.
            this.tosAndAgbRead = false;
            ResetHints();
            SetRegisterButtonInteractable();
		}

        public override void Hide(Action onDone = null)
        {
            refs.registerButton.onClick.RemoveListener(OnRegisterButtonClicked);

            if (GameRoot.UsesMobileInput())
            {
                refs.inputEmail.TouchKeyboardInputFinishedEvent -= OnTouchKeyboardInputFinished_Email;

                refs.inputUsername.TouchKeyboardInputFinishedEvent -= OnTouchKeyboardInputFinished_UserName;

                refs.inputPassword.TouchKeyboardInputFinishedEvent -= OnTouchKeyboardInputFinished_Password;

                refs.inputPasswordRepeat.TouchKeyboardInputFinishedEvent -= OnTouchKeyboardInputFinished_PasswordRepeat;
            }
            else
            {
                refs.inputEmail.onEndEdit.RemoveListener(CheckPressEnterInputEmail);
                refs.inputUsername.onEndEdit.RemoveListener(CheckPressEnterInputUsername);
                refs.inputPassword.onEndEdit.RemoveListener(CheckPressEnterInputPassword);
                refs.inputPasswordRepeat.onEndEdit.RemoveListener(CheckPressEnterInputPasswordRepeat);
            }

            // Remove Listeners to reset error messages.
            refs.inputEmail.onValueChanged.RemoveListener(ResetHintInputEmail);
            refs.inputUsername.onValueChanged.RemoveListener(ResetHintInputUsername);
            refs.inputPassword.onValueChanged.RemoveListener(ResetHintInputPassword);
            refs.inputPasswordRepeat.onValueChanged.RemoveListener(ResetHintInputPasswordRepeat);

            // Drops the cancel handler added in Setup so a later Setup does not leave an extra
            // subscription behind.
            refs.tosPanel.OnCancelledEvent -= OnAgbTosCancelled;
            refs.tosPanel.Hide();

            base.Hide(onDone);
        }

        // ---------------------------------------------------------------------
        public event Action<string, string, string, string> RegisterClickedEvent;

        // ---------------------------------------------------------------------

        public void Setup()
        {
            // Starts a two-step chain on the same panel: the AGB text is shown first, its
            // confirmation calls OnAgbRead, which reloads the panel with the TOS text, and only
            // that confirmation reaches OnTosRead.
            tosAndAgbRead = false;

            //Show the AGB
            refs.tosPanel.Show();
            refs.tosPanel.Setup((string)new LString("agb_headline"), (string)new LString("AGB_Content"), OnAgbRead);
            refs.tosPanel.OnCancelledEvent += this.OnAgbTosCancelled;

            this.SetRegisterButtonInteractable();
        }

        private void UnregisterAllTosPanelEvents()
        {
            refs.tosPanel.OnCancelledEvent -= this.OnAgbTosCancelled;
        }

        /// <summary>
        /// Cancelling at either step clears the flag and leaves the screen through the base back
        /// handling.
        /// </summary>
        private void OnAgbTosCancelled()
        {
            this.tosAndAgbRead = false;
            this.OnBackEvent();
        }

        private void OnAgbRead()
        {
            // Reuses the open panel instead of showing a new one, passing OnTosRead as the next
            // confirmation callback.
            refs.tosPanel.Setup((string)new LString("tos_headline"), (string)new LString("TOS_Content"), OnTosRead);
        }

        private void OnTosRead()
        {
            tosAndAgbRead = true;

            //Hide the AGB
            refs.tosPanel.Hide();
            SetRegisterButtonInteractable();
        }

        /// <summary>
        /// Each reset handler hides only its own field's alert but clears the shared hint text,
        /// then recomputes the button because the field content just changed.
        /// </summary>
        private void ResetHintInputEmail(string arg0)
        {
            refs.hintEmailAlert.SetActive(false);
            refs.hintText.text = string.Empty;

            SetRegisterButtonInteractable();
        }

        private void ResetHintInputPassword(string arg0)
        {
            refs.hintPasswordAlert.SetActive(false);
            refs.hintText.text = string.Empty;

            SetRegisterButtonInteractable();
        }

        private void ResetHintInputUsername(string arg0)
        {
            refs.hintUsernameAlert.SetActive(false);
            refs.hintText.text = string.Empty;

            SetRegisterButtonInteractable();
        }

        private void ResetHintInputPasswordRepeat(string arg0)
        {
            refs.hintPasswordRepeatAlert.SetActive(false);
            refs.hintText.text = string.Empty;

            SetRegisterButtonInteractable();
        }

        private void OnRegisterButtonClicked()
        {
            // With no subscriber the click does nothing; the password and its repeat are both
            // forwarded so the receiver can compare them.
            if (RegisterClickedEvent != null)
            {
                string email = refs.inputEmail.text;
                string pw = refs.inputPassword.text;
                string pwRepeat = refs.inputPasswordRepeat.text;
                string usr = refs.inputUsername.text;

                RegisterClickedEvent(email, pw, pwRepeat, usr);
            }
        }

        /// <summary>
        /// Picks the alert and field to highlight from the error code, falling back to email for
        /// any code not listed. For example, PasswordTooLong shows the password alert and selects
        /// the password field. AgbAndTosNotRead clears both, so only the description text is shown.
        /// </summary>
        public void ShowHint(Error error)
        {
            refs.hintText.text = error.Description;

            GameObject hintObject = refs.hintEmailAlert;
			InputField inputField = refs.inputEmail;

			switch (error.Code)
            {
				case ErrorCode.AgbAndTosNotRead:
					hintObject = null;
					inputField = null;
					break;
				case ErrorCode.PasswordTooShort:
				case ErrorCode.PasswordTooLong:
                    hintObject = refs.hintPasswordAlert;
					inputField = refs.inputPassword;
					break;
				case ErrorCode.RepeatedPasswordNotCorrect:
					hintObject = refs.hintPasswordRepeatAlert;
					inputField = refs.inputPasswordRepeat;
					break;
                case ErrorCode.PlayerNameAlreadyExists:
				case ErrorCode.UsernameTooShort:
				case ErrorCode.UsernameTooLong:
					hintObject = refs.hintUsernameAlert;
					inputField = refs.inputUsername;
					break;
            }

			// Both targets are null-checked because the terms error deliberately has no field to
			// mark.
			if(hintObject != null)
            {
                hintObject.SetActive(true);
            }
			if(inputField != null)
            {
				inputField.Select();
			}
        }

		private void SetRegisterButtonInteractable()
		{
			// Empty checks only; length and format rules are left to whoever handles
			// RegisterClickedEvent and reports back through ShowHint.
			bool filled =
				!string.IsNullOrEmpty(refs.inputEmail.text) &&
				!string.IsNullOrEmpty(refs.inputPassword.text) &&
				!string.IsNullOrEmpty(refs.inputPasswordRepeat.text) &&
                !string.IsNullOrEmpty(refs.inputUsername.text);

			refs.registerButton.interactable = filled && tosAndAgbRead;
        }

        public void ResetHints()
        {
            refs.hintText.text = string.Empty;

            refs.hintPasswordAlert.SetActive(false);
            refs.hintPasswordRepeatAlert.SetActive(false);
            refs.hintEmailAlert.SetActive(false);
            refs.hintUsernameAlert.SetActive(false);
        }

        private void OnTouchKeyboardInputFinished_Email(string message, bool success)
        {
            // Advances only when the touch keyboard reports success and the field is non-empty, so
            // a dismissed or empty entry keeps focus where it is.
            if (success && !string.IsNullOrEmpty(refs.inputEmail.text))
            {
                this.EnterEmail();
            }
        }

        private void CheckPressEnterInputEmail(string text)
        {
            // onEndEdit also fires when the field merely loses focus; requiring the Submit button
            // this frame means only an explicit confirm moves to the next field.
            if (Input.GetButtonDown("Submit"))
            {
                this.EnterEmail();
            }
        }

        /// <summary>
        /// Focus chain is email, then username, then password, then the repeated password, with the
        /// button state refreshed at each step.
        /// </summary>
        private void EnterEmail()
        {
            this.SetRegisterButtonInteractable();
            refs.inputUsername.ActivateInputField();
        }

        private void OnTouchKeyboardInputFinished_UserName(string message, bool success)
        {
            if (success && !string.IsNullOrEmpty(refs.inputUsername.text))
            {
                this.EnterUserName();
            }
        }

        private void CheckPressEnterInputUsername(string text)
        {
            if (Input.GetButtonDown("Submit"))
            {
                this.EnterUserName();
            }
        }

        private void EnterUserName()
        {
            this.SetRegisterButtonInteractable();
            refs.inputPassword.ActivateInputField();
        }

        private void OnTouchKeyboardInputFinished_Password(string message, bool success)
        {
            if (success && !string.IsNullOrEmpty(refs.inputPassword.text))
            {
                this.EnterPassword();
            }
        }

        private void CheckPressEnterInputPassword(string text)
        {
            if (Input.GetButtonDown("Submit"))
            {
                this.EnterPassword();
            }
        }

        private void EnterPassword()
        {
            this.SetRegisterButtonInteractable();
            refs.inputPasswordRepeat.ActivateInputField();
        }

        private void OnTouchKeyboardInputFinished_PasswordRepeat(string message, bool success)
        {
            if (success && !string.IsNullOrEmpty(refs.inputPasswordRepeat.text))
            {
                this.EnterPasswordRepeat();
            }
        }

        private void CheckPressEnterInputPasswordRepeat(string text)
        {
            if (Input.GetButtonDown("Submit"))
            {
                this.EnterPasswordRepeat();
            }
        }

        private void EnterPasswordRepeat()
        {
            // The last field ends the chain: focus is released instead of passed on, and the form
            // is submitted directly.
            refs.inputPasswordRepeat.DeactivateInputField();

            this.SetRegisterButtonInteractable();
            // Submits only once the terms were confirmed; otherwise the terms hint is shown with
            // no field selected.
            if(this.tosAndAgbRead)
                this.OnRegisterButtonClicked();
            else
                ShowHint(new Error(ErrorCode.AgbAndTosNotRead));
        }
    }
}
