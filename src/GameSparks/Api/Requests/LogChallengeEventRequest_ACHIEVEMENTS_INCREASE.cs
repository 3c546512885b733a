/*
 * Builds a LogChallengeEventRequest for the ACHIEVEMENTS_INCREASE event inside a challenge
 * instance, with a single ACHIEVEMENT_ID string attribute.
 */
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

namespace GameSparks.Api.Requests{
	public class LogChallengeEventRequest_ACHIEVEMENTS_INCREASE : GSTypedRequest<LogChallengeEventRequest_ACHIEVEMENTS_INCREASE, LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_ACHIEVEMENTS_INCREASE() : base("LogChallengeEventRequest"){
			request.AddString("eventKey", "ACHIEVEMENTS_INCREASE");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogChallengeEventResponse((GSData)response);
		}

		public LogChallengeEventRequest_ACHIEVEMENTS_INCREASE SetChallengeInstanceId(string challengeInstanceId)
		{
			// Stored as a request field of its own next to eventKey, while the Set_ methods add
			// the event attributes.
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
		
		public LogChallengeEventRequest_ACHIEVEMENTS_INCREASE Set_ACHIEVEMENT_ID( string value )
		{
			request.AddString("ACHIEVEMENT_ID", value);
			return this;
		}
		
	}
}
