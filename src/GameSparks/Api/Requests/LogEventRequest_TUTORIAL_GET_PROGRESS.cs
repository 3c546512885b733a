/*
 * Sends a "LogEventRequest" with eventKey TUTORIAL_GET_PROGRESS and an EXPANSIONS object, with no
 * challenge instance id. The reply is wrapped in LogEventResponse.
 */
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

namespace GameSparks.Api.Requests{
	public class LogEventRequest_TUTORIAL_GET_PROGRESS : GSTypedRequest<LogEventRequest_TUTORIAL_GET_PROGRESS, LogEventResponse>
	{
		public LogEventRequest_TUTORIAL_GET_PROGRESS() : base("LogEventRequest") 
		{
        	// Fixed event key, so EXPANSIONS is the only caller-supplied value.
        	request.AddString("eventKey", "TUTORIAL_GET_PROGRESS");
		}

		public LogEventRequest_TUTORIAL_GET_PROGRESS Set_EXPANSIONS( GSData value )
        {
            // Nests the whole GSData object under EXPANSIONS and returns this for chaining.
            request.AddObject( "EXPANSIONS", value );
            return this;
        }
		
		protected override GSTypedResponse BuildResponse (GSObject response)
		{
			// Uses the shared LogEventResponse, with no typed progress fields.
			return new LogEventResponse(response as GSData);
		}
	}
}
