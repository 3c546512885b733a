/*
 * Base for the login strategies: it reports the invalid type by default, reaches shared networking
 * objects through CommonNetworking.Instance, and turns a GameSparks login response into
 * LocalPlayer details. Subclasses pass their login responses to SetupAccountFromGameSparks.
 */
using System;
using Common.Net;

namespace Common.Net
{
    public class AuthenticationBase
    {
        public virtual AuthenticationType AuthType { get { return AuthenticationType.invalid; } }

        protected Authentication Authentication { get { return CommonNetworking.Instance.Authentication; } }

        public LocalPlayer LocalPlayer { get { return CommonNetworking.Instance.LocalPlayer; } }

        public virtual AuthenticationDetails GetBaseDetails()
        {
            return new AuthenticationDetails() { AuthType = AuthType };
        }

        /// <summary>
        /// On success it fetches account details and passes them to SetupPlayer. On error it wraps
        /// the raw response in a PlayerDetailsResponse so the caller sees the error; with no
        /// callback an error is dropped.
        /// </summary>
        protected void SetupAccountFromGameSparks(Action<PlayerDetailsResponse> action, NetworkResponse resp)
        {
            if (resp.HasError() == false)
            {
                CommonNetworking.Instance.GameSparksSender.SendGetAccountDetails((detailsResponse) => { this.SetupPlayer(detailsResponse, action); });
            }
            else if (action != null)
            {
                var details = new PlayerDetailsResponse();
                details.InitializeWithResponse(resp);
                action(details);
            }
        }

        /// <summary>
        /// NotLoggedIn, TimeOut or missing details reset LocalPlayer to empty details; the callback
        /// gets the response either way and decides success itself.
        /// </summary>
        private void SetupPlayer(PlayerDetailsResponse details, Action<PlayerDetailsResponse> onSetupDone)
        {
            if (details.IsError(ErrorCode.NotLoggedIn) ||
                details.IsError(ErrorCode.TimeOut) ||
                details.PlayerDetails == null)
            {
                this.LocalPlayer.UpdatePlayerDetails(PlayerDetails.CreateEmpty());
            }
            else
            {
                this.LocalPlayer.UpdatePlayerDetails(details.PlayerDetails);
            }
            if (onSetupDone != null)
            {
                onSetupDone(details);
            }
        }
    }
}
