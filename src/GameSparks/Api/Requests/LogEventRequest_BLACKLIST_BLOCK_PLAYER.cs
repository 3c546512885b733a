/*
 * Builds a LogEventRequest for the BLACKLIST_BLOCK_PLAYER event outside any challenge, naming the
 * player through one PLAYER_ID string attribute.
 */
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

namespace GameSparks.Api.Requests{
	public class LogEventRequest_BLACKLIST_BLOCK_PLAYER : GSTypedRequest<LogEventRequest_BLACKLIST_BLOCK_PLAYER, LogEventResponse>
	{
		public LogEventRequest_BLACKLIST_BLOCK_PLAYER() : base("LogEventRequest"){
			request.AddString("eventKey", "BLACKLIST_BLOCK_PLAYER");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse((GSData)response);
		}

		public LogEventRequest_BLACKLIST_BLOCK_PLAYER Set_PLAYER_ID( string value )
		{
			// The id is stored as given, and nothing here checks that it is non-empty.
			request.AddString("PLAYER_ID", value);
			return this;
		}
		
	}
}
