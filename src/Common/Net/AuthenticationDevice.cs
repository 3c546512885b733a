/*
 * Login strategy of type Device: it asks GameSparks for a device login and passes the result
 * through the shared account setup.
 */
using System;
using Common.Net;

namespace Common.Net
{
    public class AuthenticationDevice : AuthenticationBase
    {
        public override AuthenticationType AuthType
        {
            get { return AuthenticationType.Device; }
        }

        public void Login(Action<PlayerDetailsResponse> onDone)
        {
            CommonNetworking.Instance.GameSparksSender.LoginWithDevice((resp) => { SetupAccountFromGameSparks(onDone, resp); });
        }

    }
}
