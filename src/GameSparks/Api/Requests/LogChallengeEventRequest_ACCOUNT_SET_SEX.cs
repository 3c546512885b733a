/*
 * Builds a LogChallengeEventRequest for the ACCOUNT_SET_SEX event within a challenge instance,
 * with one string and one numeric attribute set through chaining setters.
 */
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

namespace GameSparks.Api.Requests{
	public class LogChallengeEventRequest_ACCOUNT_SET_SEX : GSTypedRequest<LogChallengeEventRequest_ACCOUNT_SET_SEX, LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_ACCOUNT_SET_SEX() : base("LogChallengeEventRequest"){
			request.AddString("eventKey", "ACCOUNT_SET_SEX");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			// Wraps the raw reply in the challenge-event response type that the generic base names
			// as this request's response.
			return new LogChallengeEventResponse((GSData)response);
		}

		public LogChallengeEventRequest_ACCOUNT_SET_SEX SetChallengeInstanceId(string challengeInstanceId)
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
		
		public LogChallengeEventRequest_ACCOUNT_SET_SEX Set_SEX( string value )
		{
			request.AddString("SEX", value);
			return this;
		}
		
		public LogChallengeEventRequest_ACCOUNT_SET_SEX Set_TIMESTAMP( long value )
		{
			request.AddNumber("TIMESTAMP", value);
			return this;
		}
		
	}
}
