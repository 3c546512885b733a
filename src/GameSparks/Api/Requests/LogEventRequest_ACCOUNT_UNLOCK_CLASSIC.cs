/*
 * Builds a LogEventRequest for the ACCOUNT_UNLOCK_CLASSIC event outside any challenge, carrying
 * LOGIN and PASSWORD string attributes set by chaining setters.
 */
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

namespace GameSparks.Api.Requests{
	public class LogEventRequest_ACCOUNT_UNLOCK_CLASSIC : GSTypedRequest<LogEventRequest_ACCOUNT_UNLOCK_CLASSIC, LogEventResponse>
	{
		public LogEventRequest_ACCOUNT_UNLOCK_CLASSIC() : base("LogEventRequest"){
			request.AddString("eventKey", "ACCOUNT_UNLOCK_CLASSIC");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse((GSData)response);
		}

		public LogEventRequest_ACCOUNT_UNLOCK_CLASSIC Set_LOGIN( string value )
		{
			request.AddString("LOGIN", value);
			return this;
		}
		
		public LogEventRequest_ACCOUNT_UNLOCK_CLASSIC Set_PASSWORD( string value )
		{
			// Like LOGIN, the value is stored exactly as passed.
			request.AddString("PASSWORD", value);
			return this;
		}
		
	}
}
