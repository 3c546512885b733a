/*
 * Strategy used while no account is logged in. It keeps the base's invalid type, reconnects
 * through a GameSparks device login, and forwards password-reset submissions.
 */
using System;
using Common.Net;

namespace Common.Net
{
    public class AuthenticationNone : AuthenticationBase
    {
        public void SetupConnection(Action<PlayerDetailsResponse> onDone = null)
        {
            // Called by Authentication.Logout so that, after GameSparks is reset, a device session
            // is set up again.
            CommonNetworking.Instance.GameSparksSender.LoginWithDevice((resp) => { SetupAccountFromGameSparks(onDone, resp); });
        }

        public void SendNewPassword(string email, string code, string password, Action<ErrorCode> onFinished)
        {
            CommonNetworking.Instance.GameSparksSender.SendNewPassword(email, code, password, onFinished);
        }
    }
}
