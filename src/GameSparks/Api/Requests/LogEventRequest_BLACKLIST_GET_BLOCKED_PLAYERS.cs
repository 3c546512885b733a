/*
 * Builds a LogEventRequest for the BLACKLIST_GET_BLOCKED_PLAYERS event with no attributes: the
 * constructor sets the event key, and BuildResponse wraps the reply as a LogEventResponse.
 */
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

namespace GameSparks.Api.Requests{
	public class LogEventRequest_BLACKLIST_GET_BLOCKED_PLAYERS : GSTypedRequest<LogEventRequest_BLACKLIST_GET_BLOCKED_PLAYERS, LogEventResponse>
	{
		public LogEventRequest_BLACKLIST_GET_BLOCKED_PLAYERS() : base("LogEventRequest"){
			request.AddString("eventKey", "BLACKLIST_GET_BLOCKED_PLAYERS");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse((GSData)response);
		}

	}
}
