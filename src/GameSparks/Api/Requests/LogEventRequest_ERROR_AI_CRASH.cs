/*
 * Builds a LogEventRequest for the ERROR_AI_CRASH event outside any challenge. PLAYER_INDEX and
 * UNIQUE_ID go in through AddNumber, and CHALLENGE_ID and DESCRIPTION through AddString. Each
 * setter returns this, so the calls chain in any order.
 */
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

namespace GameSparks.Api.Requests{
	public class LogEventRequest_ERROR_AI_CRASH : GSTypedRequest<LogEventRequest_ERROR_AI_CRASH, LogEventResponse>
	{
		public LogEventRequest_ERROR_AI_CRASH() : base("LogEventRequest"){
			request.AddString("eventKey", "ERROR_AI_CRASH");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse((GSData)response);
		}

		public LogEventRequest_ERROR_AI_CRASH Set_PLAYER_INDEX( long value )
		{
			request.AddNumber("PLAYER_INDEX", value);
			return this;
		}
		
		public LogEventRequest_ERROR_AI_CRASH Set_CHALLENGE_ID( string value )
		{
			// Sent as a plain string attribute, since this request has no challengeInstanceId
			// field of its own.
			request.AddString("CHALLENGE_ID", value);
			return this;
		}
		
		public LogEventRequest_ERROR_AI_CRASH Set_UNIQUE_ID( long value )
		{
			request.AddNumber("UNIQUE_ID", value);
			return this;
		}
		
		public LogEventRequest_ERROR_AI_CRASH Set_DESCRIPTION( string value )
		{
			request.AddString("DESCRIPTION", value);
			return this;
		}
		
	}
}
