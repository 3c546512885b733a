/*
 * Builds a LogEventRequest for the ALMANAC_GET_DATA event outside any challenge, with one LANGUAGE
 * string attribute set through a chaining setter.
 */
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

namespace GameSparks.Api.Requests{
	public class LogEventRequest_ALMANAC_GET_DATA : GSTypedRequest<LogEventRequest_ALMANAC_GET_DATA, LogEventResponse>
	{
		public LogEventRequest_ALMANAC_GET_DATA() : base("LogEventRequest"){
			request.AddString("eventKey", "ALMANAC_GET_DATA");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			// The reply becomes a LogEventResponse, not the challenge response type that the
			// challenge variant uses.
			return new LogEventResponse((GSData)response);
		}

		public LogEventRequest_ALMANAC_GET_DATA Set_LANGUAGE( string value )
		{
			request.AddString("LANGUAGE", value);
			return this;
		}
		
	}
}
