/*
 * Sends a "LogEventRequest" with eventKey TOURNAMENT_GET_LIST and an optional LANGUAGE string,
 * with no challenge instance id. The reply is wrapped in LogEventResponse.
 */
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

namespace GameSparks.Api.Requests{
	public class LogEventRequest_TOURNAMENT_GET_LIST : GSTypedRequest<LogEventRequest_TOURNAMENT_GET_LIST, LogEventResponse>
	{
		public LogEventRequest_TOURNAMENT_GET_LIST() : base("LogEventRequest") 
		{
        	// Fixed event key, so LANGUAGE is the only value a caller sets.
        	request.AddString("eventKey", "TOURNAMENT_GET_LIST");
		}

		public LogEventRequest_TOURNAMENT_GET_LIST Set_LANGUAGE( string value )
        {
            // Stored under the LANGUAGE attribute key, and returns this for chaining.
            request.AddString( "LANGUAGE", value );
            return this;
        }
		
		protected override GSTypedResponse BuildResponse (GSObject response)
		{
			// The as cast yields null when the reply is not a GSData.
			return new LogEventResponse(response as GSData);
		}
	}
}
