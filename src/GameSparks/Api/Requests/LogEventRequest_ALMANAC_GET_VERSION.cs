/*
 * Builds a LogEventRequest for the ALMANAC_GET_VERSION event that has no settable fields: the
 * constructor fixes the event key, and the reply is wrapped as a LogEventResponse.
 */
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

namespace GameSparks.Api.Requests{
	public class LogEventRequest_ALMANAC_GET_VERSION : GSTypedRequest<LogEventRequest_ALMANAC_GET_VERSION, LogEventResponse>
	{
		public LogEventRequest_ALMANAC_GET_VERSION() : base("LogEventRequest"){
			request.AddString("eventKey", "ALMANAC_GET_VERSION");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse((GSData)response);
		}

	}
}
