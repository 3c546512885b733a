/*
 * Builds a LogChallengeEventRequest for the ALMANAC_GET_VERSION event. Apart from the fixed event
 * key, the only field a caller can set is the challenge instance id.
 */
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

namespace GameSparks.Api.Requests{
	public class LogChallengeEventRequest_ALMANAC_GET_VERSION : GSTypedRequest<LogChallengeEventRequest_ALMANAC_GET_VERSION, LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_ALMANAC_GET_VERSION() : base("LogChallengeEventRequest"){
			// Set at construction, this key is the only event data the request carries.
			request.AddString("eventKey", "ALMANAC_GET_VERSION");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogChallengeEventResponse((GSData)response);
		}

		public LogChallengeEventRequest_ALMANAC_GET_VERSION SetChallengeInstanceId(string challengeInstanceId)
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
		
	}
}
