/*
 * Builds a LogChallengeEventRequest for the BLACKLIST_BLOCK_PLAYER event within a challenge
 * instance, naming the target through a PLAYER_ID string attribute.
 */
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

namespace GameSparks.Api.Requests{
	public class LogChallengeEventRequest_BLACKLIST_BLOCK_PLAYER : GSTypedRequest<LogChallengeEventRequest_BLACKLIST_BLOCK_PLAYER, LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_BLACKLIST_BLOCK_PLAYER() : base("LogChallengeEventRequest"){
			request.AddString("eventKey", "BLACKLIST_BLOCK_PLAYER");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogChallengeEventResponse((GSData)response);
		}

		public LogChallengeEventRequest_BLACKLIST_BLOCK_PLAYER SetChallengeInstanceId(string challengeInstanceId)
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
		
		public LogChallengeEventRequest_BLACKLIST_BLOCK_PLAYER Set_PLAYER_ID( string value )
		{
			// Returns this, so it can be chained with SetChallengeInstanceId in either order.
			request.AddString("PLAYER_ID", value);
			return this;
		}
		
	}
}
