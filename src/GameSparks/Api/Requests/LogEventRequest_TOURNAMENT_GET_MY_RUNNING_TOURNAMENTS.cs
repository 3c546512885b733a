/*
 * Sends a "LogEventRequest" with eventKey TOURNAMENT_GET_MY_RUNNING_TOURNAMENTS and a LANGUAGE
 * string, with no challenge instance id. The setter writes into the inherited request object, and
 * the reply is wrapped in LogEventResponse.
 */
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

namespace GameSparks.Api.Requests{
	public class LogEventRequest_TOURNAMENT_GET_MY_RUNNING_TOURNAMENTS : GSTypedRequest<LogEventRequest_TOURNAMENT_GET_MY_RUNNING_TOURNAMENTS, LogEventResponse>
	{
		public LogEventRequest_TOURNAMENT_GET_MY_RUNNING_TOURNAMENTS() : base("LogEventRequest") 
		{
        	// The event key is fixed here, so the class logs only this one event.
        	request.AddString("eventKey", "TOURNAMENT_GET_MY_RUNNING_TOURNAMENTS");
		}

		public LogEventRequest_TOURNAMENT_GET_MY_RUNNING_TOURNAMENTS Set_LANGUAGE( string value )
        {
            // LANGUAGE is the only attribute this request carries.
            request.AddString( "LANGUAGE", value );
            return this;
        }
		
		protected override GSTypedResponse BuildResponse (GSObject response)
		{
			// Uses the shared LogEventResponse, with no typed tournament fields.
			return new LogEventResponse(response as GSData);
		}
	}
}
