/*
 * Builds a plain LogEventRequest for the ACCOUNT_EMAIL_VERIFY event, with code and email string
 * attributes. Unlike the challenge variant it has no challenge instance id, and its reply is a
 * LogEventResponse.
 */
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

namespace GameSparks.Api.Requests{
	public class LogEventRequest_ACCOUNT_EMAIL_VERIFY : GSTypedRequest<LogEventRequest_ACCOUNT_EMAIL_VERIFY, LogEventResponse>
	{
		public LogEventRequest_ACCOUNT_EMAIL_VERIFY() : base("LogEventRequest"){
			request.AddString("eventKey", "ACCOUNT_EMAIL_VERIFY");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse((GSData)response);
		}

		public LogEventRequest_ACCOUNT_EMAIL_VERIFY Set_code( string value )
		{
			request.AddString("code", value);
			return this;
		}
		
		public LogEventRequest_ACCOUNT_EMAIL_VERIFY Set_email( string value )
		{
			request.AddString("email", value);
			return this;
		}
		
	}
}
