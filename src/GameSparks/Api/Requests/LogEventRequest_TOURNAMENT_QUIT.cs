/*
 * Sends a "LogEventRequest" with eventKey TOURNAMENT_QUIT, carrying TOURNAMENT_ID and LANGUAGE
 * strings. It takes no challenge instance id. Chained setters fill the inherited request object,
 * and the reply is wrapped in LogEventResponse.
 */
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

namespace GameSparks.Api.Requests{
	public class LogEventRequest_TOURNAMENT_QUIT : GSTypedRequest<LogEventRequest_TOURNAMENT_QUIT, LogEventResponse>
	{
		public LogEventRequest_TOURNAMENT_QUIT() : base("LogEventRequest") 
		{
        	// Set once, so this class can only log a quit event.
        	request.AddString("eventKey", "TOURNAMENT_QUIT");
		}

		public LogEventRequest_TOURNAMENT_QUIT Set_TOURNAMENT_ID( string value )
        {
            // Uses the same TOURNAMENT_ID key as the join event, sent as a string.
            request.AddString( "TOURNAMENT_ID", value );
            return this;
        }
		public LogEventRequest_TOURNAMENT_QUIT Set_LANGUAGE( string value )
        {
            request.AddString( "LANGUAGE", value );
            return this;
        }
		
		protected override GSTypedResponse BuildResponse (GSObject response)
		{
			// Uses the general LogEventResponse, so the outcome is read from the untyped reply.
			return new LogEventResponse(response as GSData);
		}
	}
}
