/*
 * Sends a "LogEventRequest" with eventKey TICKET_UNLOCK_EXPANSION and an EXPANSION string. Unlike
 * the challenge variant, it has no challenge instance id. The reply is wrapped in
 * LogEventResponse.
 */
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

namespace GameSparks.Api.Requests{
	public class LogEventRequest_TICKET_UNLOCK_EXPANSION : GSTypedRequest<LogEventRequest_TICKET_UNLOCK_EXPANSION, LogEventResponse>
	{
		public LogEventRequest_TICKET_UNLOCK_EXPANSION() : base("LogEventRequest") 
		{
        	// Fixed event key, so only EXPANSION is set by the caller.
        	request.AddString("eventKey", "TICKET_UNLOCK_EXPANSION");
		}

		public LogEventRequest_TICKET_UNLOCK_EXPANSION Set_EXPANSION( string value )
        {
            // Returns this so the setter can follow the constructor in one expression.
            request.AddString( "EXPANSION", value );
            return this;
        }
		
		protected override GSTypedResponse BuildResponse (GSObject response)
		{
			// The as cast yields null when the reply is not a GSData.
			return new LogEventResponse(response as GSData);
		}
	}
}
