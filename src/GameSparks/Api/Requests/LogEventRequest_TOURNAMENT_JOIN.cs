/*
 * Sends a "LogEventRequest" with eventKey TOURNAMENT_JOIN, carrying TOURNAMENT_ID and LANGUAGE
 * strings. It takes no challenge instance id. Chained setters fill the inherited request object,
 * and the reply is wrapped in LogEventResponse.
 */
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

namespace GameSparks.Api.Requests{
	public class LogEventRequest_TOURNAMENT_JOIN : GSTypedRequest<LogEventRequest_TOURNAMENT_JOIN, LogEventResponse>
	{
		public LogEventRequest_TOURNAMENT_JOIN() : base("LogEventRequest") 
		{
        	// Fixed event key, so callers only supply the tournament and language.
        	request.AddString("eventKey", "TOURNAMENT_JOIN");
		}

		public LogEventRequest_TOURNAMENT_JOIN Set_TOURNAMENT_ID( string value )
        {
            // The id is sent as a string under TOURNAMENT_ID, and the method returns this for
            // chaining.
            request.AddString( "TOURNAMENT_ID", value );
            return this;
        }
		public LogEventRequest_TOURNAMENT_JOIN Set_LANGUAGE( string value )
        {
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
