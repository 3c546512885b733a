/*
 * Builds a LogEventRequest for the CHAT_GET_PLAYER_ID event outside any challenge, with one
 * PLAYER_NAME string attribute. The reply is wrapped as a LogEventResponse.
 */
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

namespace GameSparks.Api.Requests{
	public class LogEventRequest_CHAT_GET_PLAYER_ID : GSTypedRequest<LogEventRequest_CHAT_GET_PLAYER_ID, LogEventResponse>
	{
		public LogEventRequest_CHAT_GET_PLAYER_ID() : base("LogEventRequest"){
			request.AddString("eventKey", "CHAT_GET_PLAYER_ID");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse((GSData)response);
		}

		public LogEventRequest_CHAT_GET_PLAYER_ID Set_PLAYER_NAME( string value )
		{
			// The name is passed through unchanged.
			request.AddString("PLAYER_NAME", value);
			return this;
		}
		
	}
}
