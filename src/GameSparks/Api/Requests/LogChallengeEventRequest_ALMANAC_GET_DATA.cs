/*
 * Builds a LogChallengeEventRequest for the ALMANAC_GET_DATA event inside a challenge instance,
 * with one LANGUAGE string attribute. The reply comes back as a LogChallengeEventResponse.
 */
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

namespace GameSparks.Api.Requests{
	public class LogChallengeEventRequest_ALMANAC_GET_DATA : GSTypedRequest<LogChallengeEventRequest_ALMANAC_GET_DATA, LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_ALMANAC_GET_DATA() : base("LogChallengeEventRequest"){
			request.AddString("eventKey", "ALMANAC_GET_DATA");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogChallengeEventResponse((GSData)response);
		}

		public LogChallengeEventRequest_ALMANAC_GET_DATA SetChallengeInstanceId(string challengeInstanceId)
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
		
		public LogChallengeEventRequest_ALMANAC_GET_DATA Set_LANGUAGE( string value )
		{
			// Passed through as given, and a null or empty language is not rejected here.
			request.AddString("LANGUAGE", value);
			return this;
		}
		
	}
}
