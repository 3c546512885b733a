/*
 * Login strategy for email and password. It keeps the email so GetBaseDetails can include it, and
 * sends GameSparks login or registration, passing the result through the shared account setup.
 */
using System;
using Common.Net;

namespace Common.Net
{
    public class AuthenticationCredentials : AuthenticationBase
    {
        public override AuthenticationType AuthType { get { return AuthenticationType.Credentials; } }

        private string email;

        public AuthenticationCredentials(string emailAddress)
        {
            this.email = emailAddress;
        }

        public override AuthenticationDetails GetBaseDetails()
        {
            AuthenticationDetails authDetails = base.GetBaseDetails();
            authDetails.Email = email;
            return authDetails;
        }

        public void Login(string emailAddress, string password, Action<PlayerDetailsResponse> onDone)
        {
            // Login overwrites the stored email, while Register uses its parameter and leaves the
            // email given to the constructor.
            this.email = emailAddress;
            CommonNetworking.Instance.GameSparksSender.LoginWithCredentials(email, password, (resp) => { SetupAccountFromGameSparks(onDone, resp); });
        }

        public void Register(string email, string password, string username, Action<PlayerDetailsResponse> onDone)
        {
            CommonNetworking.Instance.GameSparksSender.RegisterWithCredentials(email, password, username, (resp) => { SetupAccountFromGameSparks(onDone, resp); });
        }
    }
}
