/*
 * Builds a LogChallengeEventRequest for the ACCOUNT_EMAIL_VERIFY event, tied to one challenge
 * instance. Each setter writes one field into the inherited request data and returns this, so the
 * calls chain before the request is sent.
 */
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

namespace GameSparks.Api.Requests{
	public class LogChallengeEventRequest_ACCOUNT_EMAIL_VERIFY : GSTypedRequest<LogChallengeEventRequest_ACCOUNT_EMAIL_VERIFY, LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_ACCOUNT_EMAIL_VERIFY() : base("LogChallengeEventRequest"){
			// Written at construction, so every instance names this event even when no setter is
			// called.
			request.AddString("eventKey", "ACCOUNT_EMAIL_VERIFY");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogChallengeEventResponse((GSData)response);
		}

		public LogChallengeEventRequest_ACCOUNT_EMAIL_VERIFY SetChallengeInstanceId(string challengeInstanceId)
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
		
		public LogChallengeEventRequest_ACCOUNT_EMAIL_VERIFY Set_code( string value )
		{
			request.AddString("code", value);
			return this;
		}
		
		public LogChallengeEventRequest_ACCOUNT_EMAIL_VERIFY Set_email( string value )
		{
			request.AddString("email", value);
			return this;
		}
		
	}
}
