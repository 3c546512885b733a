/*
 * Builds a LogChallengeEventRequest for the ERROR_AI_CRASH event within a challenge instance. It
 * mixes numeric attributes (PLAYER_INDEX, UNIQUE_ID), stored with AddNumber, and string attributes
 * (CHALLENGE_ID, DESCRIPTION), stored with AddString. Each setter returns this, so the calls chain
 * in any order.
 */
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

namespace GameSparks.Api.Requests{
	public class LogChallengeEventRequest_ERROR_AI_CRASH : GSTypedRequest<LogChallengeEventRequest_ERROR_AI_CRASH, LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_ERROR_AI_CRASH() : base("LogChallengeEventRequest"){
			request.AddString("eventKey", "ERROR_AI_CRASH");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogChallengeEventResponse((GSData)response);
		}

		public LogChallengeEventRequest_ERROR_AI_CRASH SetChallengeInstanceId(string challengeInstanceId)
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
		
		public LogChallengeEventRequest_ERROR_AI_CRASH Set_PLAYER_INDEX( long value )
		{
			request.AddNumber("PLAYER_INDEX", value);
			return this;
		}
		
		public LogChallengeEventRequest_ERROR_AI_CRASH Set_CHALLENGE_ID( string value )
		{
			// Kept apart from the challengeInstanceId field: both can be set, and they are stored
			// under different keys.
			request.AddString("CHALLENGE_ID", value);
			return this;
		}
		
		public LogChallengeEventRequest_ERROR_AI_CRASH Set_UNIQUE_ID( long value )
		{
			request.AddNumber("UNIQUE_ID", value);
			return this;
		}
		
		public LogChallengeEventRequest_ERROR_AI_CRASH Set_DESCRIPTION( string value )
		{
			request.AddString("DESCRIPTION", value);
			return this;
		}
		
	}
}
