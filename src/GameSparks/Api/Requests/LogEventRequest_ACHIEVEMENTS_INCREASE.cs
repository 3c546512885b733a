/*
 * Builds a LogEventRequest for the ACHIEVEMENTS_INCREASE event outside any challenge, with one
 * ACHIEVEMENT_ID string attribute. The reply is wrapped as a LogEventResponse.
 */
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

namespace GameSparks.Api.Requests{
	public class LogEventRequest_ACHIEVEMENTS_INCREASE : GSTypedRequest<LogEventRequest_ACHIEVEMENTS_INCREASE, LogEventResponse>
	{
		public LogEventRequest_ACHIEVEMENTS_INCREASE() : base("LogEventRequest"){
			// Set before any setter runs, so the key is present even if no attribute is added.
			request.AddString("eventKey", "ACHIEVEMENTS_INCREASE");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse((GSData)response);
		}

		public LogEventRequest_ACHIEVEMENTS_INCREASE Set_ACHIEVEMENT_ID( string value )
		{
			request.AddString("ACHIEVEMENT_ID", value);
			return this;
		}
		
	}
}
