/*
 * Builds a LogChallengeEventRequest for the BLACKLIST_GET_BLOCKED_PLAYERS event. Beyond the event
 * key set in the constructor, only the challenge instance id can be supplied.
 */
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

namespace GameSparks.Api.Requests{
	public class LogChallengeEventRequest_BLACKLIST_GET_BLOCKED_PLAYERS : GSTypedRequest<LogChallengeEventRequest_BLACKLIST_GET_BLOCKED_PLAYERS, LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_BLACKLIST_GET_BLOCKED_PLAYERS() : base("LogChallengeEventRequest"){
			request.AddString("eventKey", "BLACKLIST_GET_BLOCKED_PLAYERS");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			// Any data the reply holds is read through the returned LogChallengeEventResponse.
			return new LogChallengeEventResponse((GSData)response);
		}

		public LogChallengeEventRequest_BLACKLIST_GET_BLOCKED_PLAYERS SetChallengeInstanceId(string challengeInstanceId)
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
		
	}
}
