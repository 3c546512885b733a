/*
 * Fills the player's details and sign-in flags from an account details answer, after the base
 * class has set the Error.
 */
using GameSparks.Api.Responses;
using GameSparks.Core;

namespace Common.Net
{
    /// <summary>
    /// The answer to an AccountDetailsRequest: the local player's details and what the sign-in still asks of him.
    /// </summary>
    public class PlayerDetailsResponse : NetworkResponse
    {
        public PlayerDetails PlayerDetails { get; private set; }

        public bool NeedsEmailVerification { get; private set; }

        public long LastSeenTOS { get; private set; }

        public long LastSeenAGB { get; private set; }

        public override void InitializeWithResponse(GSTypedResponse response)
        {
            base.InitializeWithResponse(response);
            AccountDetailsResponse details = response as AccountDetailsResponse;
            // On an error, or a response of another type, every property keeps its default:
            // PlayerDetails null, NeedsEmailVerification false, both dates 0.
            if (HasError() || details == null)
            {
                return;
            }
            PlayerDetails = PlayerDetails.CreateFromAccountDetails(details);
            GSData scriptData = details.ScriptData;
            // Missing keys fall back to false and 0; with LastSeenTOS 0, a TOSResponse whose Date
            // is 5 gives MustSee(0) true, since 0 < 5.
            if (scriptData != null)
            {
                NeedsEmailVerification = scriptData.GetBoolean("needsEmailVerification") ?? false;
                LastSeenTOS = scriptData.GetLong("lastSeenTOS") ?? 0L;
                LastSeenAGB = scriptData.GetLong("lastSeenAGB") ?? 0L;
            }
        }
    }
}
