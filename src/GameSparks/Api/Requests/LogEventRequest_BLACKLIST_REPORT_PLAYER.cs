/*
 * Builds a LogEventRequest for the BLACKLIST_REPORT_PLAYER event outside any challenge. Chaining
 * setters add the reported player, challenge id, game log, chat, description and a numeric reason.
 * Each setter writes one field into the inherited request data and returns this.
 */
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

namespace GameSparks.Api.Requests{
	public class LogEventRequest_BLACKLIST_REPORT_PLAYER : GSTypedRequest<LogEventRequest_BLACKLIST_REPORT_PLAYER, LogEventResponse>
	{
		public LogEventRequest_BLACKLIST_REPORT_PLAYER() : base("LogEventRequest"){
			request.AddString("eventKey", "BLACKLIST_REPORT_PLAYER");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse((GSData)response);
		}

		public LogEventRequest_BLACKLIST_REPORT_PLAYER Set_PLAYER_ID( string value )
		{
			request.AddString("PLAYER_ID", value);
			return this;
		}
		
		public LogEventRequest_BLACKLIST_REPORT_PLAYER Set_CHALLENGE_ID( string value )
		{
			request.AddString("CHALLENGE_ID", value);
			return this;
		}
		
		/// <summary>
		/// The log and the chat each travel as a single string value, so any structure inside them
		/// must already be encoded by the caller.
		/// </summary>
		public LogEventRequest_BLACKLIST_REPORT_PLAYER Set_GAMELOG( string value )
		{
			request.AddString("GAMELOG", value);
			return this;
		}
		
		public LogEventRequest_BLACKLIST_REPORT_PLAYER Set_GAMECHAT( string value )
		{
			request.AddString("GAMECHAT", value);
			return this;
		}
		
		public LogEventRequest_BLACKLIST_REPORT_PLAYER Set_DESCRIPTION( string value )
		{
			request.AddString("DESCRIPTION", value);
			return this;
		}
		
		public LogEventRequest_BLACKLIST_REPORT_PLAYER Set_REASON( long value )
		{
			// This is the only attribute of this event sent through AddNumber.
			request.AddNumber("REASON", value);
			return this;
		}
		
	}
}
