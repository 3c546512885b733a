/*
 * Builds a LogChallengeEventRequest for the ACCOUNT_SET_COLOR event, with a challenge instance id
 * and two numeric attributes. Each setter stores one field and returns this so the calls chain.
 */
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

namespace GameSparks.Api.Requests{
	public class LogChallengeEventRequest_ACCOUNT_SET_COLOR : GSTypedRequest<LogChallengeEventRequest_ACCOUNT_SET_COLOR, LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_ACCOUNT_SET_COLOR() : base("LogChallengeEventRequest"){
			request.AddString("eventKey", "ACCOUNT_SET_COLOR");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogChallengeEventResponse((GSData)response);
		}

		public LogChallengeEventRequest_ACCOUNT_SET_COLOR SetChallengeInstanceId(string challengeInstanceId)
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
		
		public LogChallengeEventRequest_ACCOUNT_SET_COLOR Set_COLOR_INDEX( long value )
		{
			// Stored with AddNumber rather than AddString, so the index is sent as a number. The
			// long parameter accepts any 64-bit value, and nothing here checks its range.
			request.AddNumber("COLOR_INDEX", value);
			return this;
		}
		
		public LogChallengeEventRequest_ACCOUNT_SET_COLOR Set_TIMESTAMP( long value )
		{
			request.AddNumber("TIMESTAMP", value);
			return this;
		}
		
	}
}
