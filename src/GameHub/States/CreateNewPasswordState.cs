/*
 * Shows the screen where a reset code and a new password are entered. It checks the password
 * locally and then sends it to the server. If the account isn't signed in by username, it logs out
 * before the screen is shown. On success it shows a notice, logs out and switches to the login
 * state. On failure it shows the server's error next to the code field.
 */
using System;
using Common.Net;
using Common.Screens;
using Common.Unity.Utilities;

namespace GameHub.States
{
    public class CreateNewPasswordState : BaseGameHubState<Screens.CreateNewPasswordScreen>
    {
        /// <summary>
        /// Static, so every instance shares it. It is the email sent along with the code and the
        /// new password.
        /// </summary>
        public static string Email { get; set; }

        public CreateNewPasswordState(string name) : base(name, "CreateNewPassword")
        {
        }

        protected override GameHubMenuStates LastMainState
        {
            get { return GameHubMenuStates.LostPassword; }
        }

        protected override void OpenScreen(Action onDone = null)
        {
            // Subscribed before the screen is shown, including the delayed show that comes after
            // logout.
            screen.SendSetPasswordEvent += HandleOnSetPasswordClickedEvent;

            if (CommonNetworking.Instance.Authentication.AuthType != AuthenticationType.Username)
            {
                // The screen, and so onDone, waits for the logout callback, whatever its response
                // is.
                CommonNetworking.Instance.Authentication.Logout(resp =>
                {
                    screen.Show(onDone);
                }
                );
            }
            else
            {
                screen.Show(onDone);
            }
        }

        protected override void CloseScreen(Action onDone = null)
        {
            screen.SendSetPasswordEvent -= HandleOnSetPasswordClickedEvent;
            screen.Hide(onDone);
        }

        private void HandleOnSetPasswordClickedEvent(string code, string password, string repeatedPassword)
        {
            screen.ResetHints();
            // The match check comes first and the first failure returns. For example, "abc"
            // against "abd" shows only the repeat hint, and ValidatePassword is not run.
            Error e = Validation.PasswordMatch(password, repeatedPassword);
            if (e != null)
            {
                screen.ShowRepeatedPasswordHint(e.Description);
                return;
            }

            e = Validation.ValidatePassword(password);
            if (e != null)
            {
                screen.ShowPasswordHint(e.Description);
                return;
            }

            CommonNetworking.Instance.Authentication.SendNewPassword(Email, code, password, OnPasswordSetDone);
        }

        private void OnPasswordSetDone(ErrorCode error)
        {
            if (error == ErrorCode.OK)
            {
                MonoBehaviourSingleton<TickerOverlayGenerator>.Instance.ShowOverlayWithLoca("mainmenu_btn_create_new_password", "lost_password_was_reset");

                // After the reset, any session is closed so the user signs in again with the new
                // password on the login screen.
                CommonNetworking.Instance.Authentication.Logout(null);
                Statemachine.SetActiveState(GameHubMenuStates.Login.ToString());
            }
            else
            {
                // Any code other than OK is shown as a hint at the code field, and the state stays
                // open.
                screen.ShowCodeHint(new Error(error).Description);
            }
        }

        public override void Update()
        {
        }

        public override void Dispose()
        {
        }
    }
}
