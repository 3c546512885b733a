/*
 * Builds a LogChallengeEventRequest for the ACCOUNT_UNLOCK_CLASSIC event within a challenge
 * instance, with LOGIN and PASSWORD string attributes added by chaining setters.
 */
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

namespace GameSparks.Api.Requests{
	public class LogChallengeEventRequest_ACCOUNT_UNLOCK_CLASSIC : GSTypedRequest<LogChallengeEventRequest_ACCOUNT_UNLOCK_CLASSIC, LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_ACCOUNT_UNLOCK_CLASSIC() : base("LogChallengeEventRequest"){
			request.AddString("eventKey", "ACCOUNT_UNLOCK_CLASSIC");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			// Overrides the base hook so the raw reply comes back as a LogChallengeEventResponse
			// that wraps the same data.
			return new LogChallengeEventResponse((GSData)response);
		}

		public LogChallengeEventRequest_ACCOUNT_UNLOCK_CLASSIC SetChallengeInstanceId(string challengeInstanceId)
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
		
		public LogChallengeEventRequest_ACCOUNT_UNLOCK_CLASSIC Set_LOGIN( string value )
		{
			request.AddString("LOGIN", value);
			return this;
		}
		
		public LogChallengeEventRequest_ACCOUNT_UNLOCK_CLASSIC Set_PASSWORD( string value )
		{
			// The value is stored exactly as passed, and nothing here transforms it.
			request.AddString("PASSWORD", value);
			return this;
		}
		
	}
}
