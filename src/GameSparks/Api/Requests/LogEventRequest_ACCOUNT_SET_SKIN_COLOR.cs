/*
 * Builds a LogEventRequest for the ACCOUNT_SET_SKIN_COLOR event outside any challenge, with a
 * COLOR_ID string and a numeric TIMESTAMP. Each setter returns this for chaining.
 */
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

namespace GameSparks.Api.Requests{
	public class LogEventRequest_ACCOUNT_SET_SKIN_COLOR : GSTypedRequest<LogEventRequest_ACCOUNT_SET_SKIN_COLOR, LogEventResponse>
	{
		public LogEventRequest_ACCOUNT_SET_SKIN_COLOR() : base("LogEventRequest"){
			request.AddString("eventKey", "ACCOUNT_SET_SKIN_COLOR");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			// Wraps the raw reply as a LogEventResponse, the response type the generic base names
			// for this request.
			return new LogEventResponse((GSData)response);
		}

		public LogEventRequest_ACCOUNT_SET_SKIN_COLOR Set_COLOR_ID( string value )
		{
			request.AddString("COLOR_ID", value);
			return this;
		}
		
		public LogEventRequest_ACCOUNT_SET_SKIN_COLOR Set_TIMESTAMP( long value )
		{
			request.AddNumber("TIMESTAMP", value);
			return this;
		}
		
	}
}
