/*
 * Builds a LogChallengeEventRequest for the ACCOUNT_SET_SKIN_COLOR event within a challenge
 * instance. Each setter writes one attribute into the inherited request and returns this.
 */
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

namespace GameSparks.Api.Requests{
	public class LogChallengeEventRequest_ACCOUNT_SET_SKIN_COLOR : GSTypedRequest<LogChallengeEventRequest_ACCOUNT_SET_SKIN_COLOR, LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_ACCOUNT_SET_SKIN_COLOR() : base("LogChallengeEventRequest"){
			request.AddString("eventKey", "ACCOUNT_SET_SKIN_COLOR");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogChallengeEventResponse((GSData)response);
		}

		public LogChallengeEventRequest_ACCOUNT_SET_SKIN_COLOR SetChallengeInstanceId(string challengeInstanceId)
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
		
		public LogChallengeEventRequest_ACCOUNT_SET_SKIN_COLOR Set_COLOR_ID( string value )
		{
			// This colour id is sent as a string, unlike the numeric COLOR_INDEX of the
			// ACCOUNT_SET_COLOR event.
			request.AddString("COLOR_ID", value);
			return this;
		}
		
		public LogChallengeEventRequest_ACCOUNT_SET_SKIN_COLOR Set_TIMESTAMP( long value )
		{
			// Sent as a number, and nothing here limits its range.
			request.AddNumber("TIMESTAMP", value);
			return this;
		}
		
	}
}
