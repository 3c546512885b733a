/*
 * Builds a LogEventRequest for the ACCOUNT_SET_SEX event, not tied to any challenge, with a SEX
 * string and a numeric TIMESTAMP set through chaining setters.
 */
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

namespace GameSparks.Api.Requests{
	public class LogEventRequest_ACCOUNT_SET_SEX : GSTypedRequest<LogEventRequest_ACCOUNT_SET_SEX, LogEventResponse>
	{
		public LogEventRequest_ACCOUNT_SET_SEX() : base("LogEventRequest"){
			request.AddString("eventKey", "ACCOUNT_SET_SEX");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse((GSData)response);
		}

		public LogEventRequest_ACCOUNT_SET_SEX Set_SEX( string value )
		{
			request.AddString("SEX", value);
			return this;
		}
		
		public LogEventRequest_ACCOUNT_SET_SEX Set_TIMESTAMP( long value )
		{
			// Stored as a number; this code does not fix its unit.
			request.AddNumber("TIMESTAMP", value);
			return this;
		}
		
	}
}
